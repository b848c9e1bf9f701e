/*
 * Exposes the read-only type attribute of a configuration section as a string.
 */
using System.Configuration;

namespace Spitfire.Configuration
{
    public class ProviderSection : ConfigurationSection
    {
        [ConfigurationProperty("type")]
        public string Type
        {
            get { return ((string)base["type"]); }
        }
    }
}
