/*
 * Pairs a demographic setting's name with a flag that switches it on or off.
 */
namespace Spitfire.Domain
{
    public class DemographicSetting
    {
        public string Name { get; set; }

        public bool Enabled { get; set; }
    }
}
