/*
 * Indexes additional questions by each question's Key, so two questions sharing a Key cannot both
 * be added.
 */
using System.Collections.ObjectModel;

namespace Spitfire.Services.Data
{
    public class AdditionalQuestionCollection : KeyedCollection<string, AdditionalQuestion>
    {
        protected override string GetKeyForItem(AdditionalQuestion item)
        {
            return item.Key;
        }
    }
}
