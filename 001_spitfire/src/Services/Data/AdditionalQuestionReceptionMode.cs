/*
 * Three-valued answer in which None = 0 is the value of an unset field.
 */
namespace Spitfire.Services.Data
{
    public enum AdditionalQuestionReceptionMode
    {
        None = 0,
        Yes = 1,
        No = 2
    }
}
