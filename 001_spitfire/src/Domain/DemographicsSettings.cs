/*
 * Holds an array of demographic settings in one settable property.
 */
namespace Spitfire.Domain
{
    public class DemographicsSettings
    {
        public DemographicSetting[] Demographics { get; set; }
    }
}
