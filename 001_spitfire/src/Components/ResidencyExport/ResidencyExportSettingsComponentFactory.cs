/*
 * Builds residency export settings components. The configuration saved by SetConfiguration is
 * passed to every new component that Create returns, so SetConfiguration must run first or the
 * component receives null. Each Create call yields a separate instance.
 */
using TrueClarity.Extensibility.ComponentModel.Contracts;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Components.ResidencyExport
{
	public class ResidencyExportSettingsComponentFactory :
		IComponentFactory<IResidencyExportSettingsComponent>,
		IComponentConfigurationConsumer
	{
		#region Fields (1)

		private IComponentConfiguration _configuration;

		#endregion Fields

		#region Public Methods (1)

		public IResidencyExportSettingsComponent Create()
		{
			var component = new ResidencyExportSettingsComponent();
			component.SetConfiguration(_configuration);
			return component;
		}
        #endregion

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            this._configuration = configuration;
        }
    }
}
