/*
 * Declares a lease type for the demographics settings component that adds nothing to its Default
 * base.
 */
#region

using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

#endregion

namespace Spitfire.Components.Demographics
{
    public class DemographicsSettingsComponentLease : Default<IDemographicsSettingsComponent>
    {
    }
}
