/*
 * Yes/no answer in which Unanswered = 0 is the value of an unset field.
 */
namespace Spitfire.Services.Data
{
    public enum DemographicQuestionAnswer
    {
        Unanswered = 0,
        Yes = 1,
        No = 2
    }
}
