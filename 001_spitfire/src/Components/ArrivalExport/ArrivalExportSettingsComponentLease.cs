/*
 * Adds no members; all behaviour comes from Default over IArrivalExportSettingsComponent.
 */
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

namespace Spitfire.Components.ArrivalExport
{
	public class ArrivalExportSettingsComponentLease : Default<IArrivalExportSettingsComponent>
	{
	}
}
