using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Localization
{
    /// <summary>
    /// Provides a <see cref="ILocalizationComponent"/> object that is managed by a component locator lease.
    /// </summary>
    public class LocalizationComponentLease : TrueClarity.Extensibility.ComponentModel.ComponentLocatorLease.Default<ILocalizationComponent>
    {
        /// <summary>
        /// Notifies the implementer that the component is ready for consumption.
        /// </summary>
        protected override void Ready()
        {
            ((IComponentLease<ILocalizationComponent>)this).Get();
        }
    }
}
