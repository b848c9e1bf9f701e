/*
 * Adds no members; all behaviour comes from Default over IDemographicExporterComponent.
 */
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease;

namespace Spitfire.Components.DemographicsExporter
{
	public class DemographicExporterComponentLease : Default<IDemographicExporterComponent>
	{
	}
}
