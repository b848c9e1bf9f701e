/*
 * Creates a new LocalizationComponent on each Create call; it accepts a configuration through
 * SetConfiguration but keeps none of it.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Localization
{
    public class LocalizationComponentFactory : IComponentFactory<ILocalizationComponent>, IComponentConfigurationConsumer
    {
        public ILocalizationComponent Create()
        {
            ILocalizationComponent component = new LocalizationComponent();
            return component;
        }

        /// <summary>
        /// The configuration is discarded here, so components from Create never receive it.
        /// </summary>
        public void SetConfiguration(IComponentConfiguration configuration)
        {
        }
    }
}
