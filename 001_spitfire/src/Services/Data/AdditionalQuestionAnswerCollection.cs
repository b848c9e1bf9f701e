/*
 * Holds additional question answers indexed by each answer's Key, so adding a second answer with
 * the same key throws ArgumentException.
 */
namespace Spitfire.Services.Data
{
    public class AdditionalQuestionAnswerCollection : System.Collections.ObjectModel.KeyedCollection<string, AdditionalQuestionAnswer>
    {
        protected override string GetKeyForItem(AdditionalQuestionAnswer item)
        {
            return item.Key;
        }
    }
}
