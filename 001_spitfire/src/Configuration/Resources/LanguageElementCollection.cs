/*
 * Defines an add/remove/clear configuration collection of LanguageElement entries, keyed by their
 * Name, so the configuration system can build and index language elements.
 */
using System.Configuration;

namespace Spitfire.Configuration.Resources
{
    [ConfigurationCollection(typeof(LanguageElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
    public class LanguageElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new LanguageElement();
        }

        /// <summary>
        /// The Name is the key that add, remove and clear entries are matched on.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            LanguageElement languageElement = (LanguageElement)element;
            return languageElement.Name;
        }
    }
}
