/*
 * Collection of country elements that accepts add, remove and clear entries. Entries are keyed by
 * Name, not CountryId, so matching and removal go by country name.
 */
using System.Configuration;

namespace Spitfire.Configuration.Resources
{
	[ConfigurationCollection(typeof(CountryElement), CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
	public class CountryElementCollection : ConfigurationElementCollection
    {
		#region Overrides (2)

		protected override ConfigurationElement CreateNewElement()
        {
            return new CountryElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            var countryElement = (CountryElement)element;
            return countryElement.Name;
        }

		#endregion Overrides
	}
}
