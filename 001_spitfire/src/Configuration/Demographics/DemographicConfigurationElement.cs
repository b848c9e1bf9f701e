/*
 * A configuration element with a required name and a required enabled flag. The name is the
 * element's key within its collection, and both values are read back through the base indexer.
 */
using System.Configuration;

namespace Spitfire.Configuration.Demographics
{
	public class DemographicConfigurationElement : ConfigurationElement
	{
		#region Constants (2)

		private const string _nameName = "name";
		private const string _enabledName = "enabled";

		#endregion Constants

		#region Public Properties (2)

		[ConfigurationProperty(_nameName, IsRequired = true, IsKey = true)]
		public string Name
		{
			get{ return (string)base[_nameName]; }
		}

		[ConfigurationProperty(_enabledName, IsRequired = true)]
		public bool Enabled
		{
			get{ return (bool)base[_enabledName]; }
		}

		#endregion Public Properties
	}
}
