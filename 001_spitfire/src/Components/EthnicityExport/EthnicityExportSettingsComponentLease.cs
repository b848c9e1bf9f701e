/*
 * Declares the lease type for the ethnicity-export settings component, with all behaviour
 * inherited from Default<IEthnicityExportSettingsComponent>.
 */
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;
using Spitfire.Configuration;
using Spitfire.Utilities;


namespace Spitfire.Components.EthnicityExport
{
    public class EthnicityExportSettingsComponentLease : Default<IEthnicityExportSettingsComponent>
    {
    }
}
