/*
 * Contract for a component that supplies the additional-questions export settings through a
 * parameterless Get.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.AdditionalQuestionsExporter
{
    public interface IAdditionalQuestionsExporterComponent : IComponentConfigurationConsumer
    {
        Spitfire.Domain.AdditionalQuestionsExportSettings Get();
    }
}
