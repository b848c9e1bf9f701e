using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Components.AdditionalQuestionsExporter
{
    public class AdditionalQuestionsExporterComponentLease : ComponentLocatorLease.Default<IAdditionalQuestionsExporterComponent>
    {

    }
}
