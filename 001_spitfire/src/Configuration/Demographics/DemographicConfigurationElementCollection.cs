/*
 * Defines a configuration collection of demographic elements that creates a new element for each
 * entry and keys entries by Name, so add, remove and clear act on entries by name.
 */
using System.Configuration;

namespace Spitfire.Configuration.Demographics
{
	[ConfigurationCollection(typeof(DemographicConfigurationElement),
 CollectionType = ConfigurationElementCollectionType.AddRemoveClearMap)]
	public class DemographicConfigurationElementCollection : ConfigurationElementCollection
	{
		protected override ConfigurationElement CreateNewElement()
		{
			return new DemographicConfigurationElement();
		}

		protected override object GetElementKey(ConfigurationElement element)
		{
			var demoConfig = (DemographicConfigurationElement)element;
			return demoConfig.Name;
		}
	}
}
