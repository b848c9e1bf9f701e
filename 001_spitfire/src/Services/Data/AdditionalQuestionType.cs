/*
 * Ways an additional question is answered: one or several list items, free text, or a 1 to 10
 * rating.
 */
namespace Spitfire.Services.Data
{
    public enum AdditionalQuestionType
    {
        SelectOneFromList = 0,
        SelectMultipleFromList = 1,
        EnterFreeText = 2,
        Rate1To10 = 3
    }
}
