/*
 * Supplies the LocalizationProvider that ReligionMappingStrategy uses to turn resource keys into
 * text.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
namespace Spitfire.Components.Localization
{
    public interface ILocalizationComponent
    {
        global::Spitfire.Web.LocalizationProvider Get();
    }
}
