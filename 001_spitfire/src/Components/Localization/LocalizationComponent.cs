/*
 * Creates the localization provider on the first Get call, taking its type from the
 * "spitfire/providers/localization" section. Later calls return that same instance.
 */
namespace Spitfire.Components.Localization
{
    using Spitfire.Configuration;
    using Spitfire.Web;

    using TrueClarity.Extensibility.ComponentModel;

    public class LocalizationComponent : ILocalizationComponent
    {
        private LocalizationProvider _provider = null;

        public LocalizationProvider Get()
        {
            if (this._provider == null)
            {
                var providerType = ConfigurationUtility.GetProviderType("spitfire/providers/localization");
                this._provider = (LocalizationProvider)TypeActivator.Create(providerType);
            }

            return this._provider;
        }
    }
}
