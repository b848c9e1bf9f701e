/*
 * Lease type that resolves an IAdditionalQuestionsExporterComponent through the default component
 * locator.
 */
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Components.AdditionalQuestionsExporter
{
    public class AdditionalQuestionsExporterComponentLease : TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease.Default<IAdditionalQuestionsExporterComponent>
    {

    }
}
