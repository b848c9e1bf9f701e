/*
 * Creates demographics settings components and gives each one the configuration this factory
 * holds. SetConfiguration has to run before Create; until then the stored configuration is null
 * and that null is passed on. Each Create returns a new instance, and every instance gets the same
 * configuration reference.
 */
namespace Spitfire.Components.Demographics
{
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.ComponentModel.Contracts;

    public class DemographicsSettingsComponentFactory : IComponentFactory<IDemographicsSettingsComponent>, IComponentConfigurationConsumer
    {
        #region Private Fields

        private IComponentConfiguration _configuration;

        #endregion

        #region IComponentFactory<IDemographicsSettingsComponent> Members

        public IDemographicsSettingsComponent Create()
        {
            IDemographicsSettingsComponent component = new DemographicsSettingsComponent();
            component.SetConfiguration(_configuration);
            return component;
        }

        #endregion

        #region IComponentConfigurationConsumer Members

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            _configuration = configuration;
        }

        #endregion
    }
}
