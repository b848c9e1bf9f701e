/*
 * Declares a lease type for the residency export settings component that adds nothing to the
 * generic Default base.
 */
namespace Spitfire.Components.ResidencyExport
{
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

    public class ResidencyExportSettingsComponentLease : Default<IResidencyExportSettingsComponent>
    {
    }
}
