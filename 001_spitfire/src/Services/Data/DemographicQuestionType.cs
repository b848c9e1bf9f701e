/*
 * Input kind of a demographic question: text, number, or a single- or multi-choice pick list.
 */
namespace Spitfire.Services.Data
{
    public enum DemographicQuestionType
    {
        Text = 0,
        Number = 1,
        Picklist = 2,
        MultiChoicePicklist = 3,
    }
}
