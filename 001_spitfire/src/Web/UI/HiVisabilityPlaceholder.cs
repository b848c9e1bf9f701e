/*
 * Shows or hides content by working out its visibility on every read of Visible, using the kiosk
 * settings, the current kiosk and the current high-visibility state, rather than using a stored
 * flag.
 */
namespace Spitfire.Web.UI
{
    using System.Web.UI;

    using Spitfire.Components.Kiosk;
    using Spitfire.Domain;
    using Spitfire.Web.UI.Dependency;

    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.Data;

    public class HiVisabilityPlaceholder : DependencyControl
    {
        #region Component Locators

        [Locator]
        protected IKioskSettingsComponent _kioskSettings;

        #endregion

        #region Storage

        [Storage]
        protected CurrentKiosk _kiosk;

        [Storage]
        protected CurrentHiVisability _hiVisibility;

        #endregion

        #region Public Properties

        /// <summary>
        /// Defaults to false, so high visibility disabled hides the placeholder unless a page sets
        /// this to true.
        /// </summary>
        private bool _showIfHiVisDisabled;
        /// <summary>
        /// Gets or sets whether to show if hi vis is disabled.
        /// </summary>
        public bool ShowIfHiVisDisabled
        {
            set
            {
                this._showIfHiVisDisabled = value;
            }
            get
            {
                return _showIfHiVisDisabled;
            }
        }

        /// <summary>
        /// Gets whether the control is visible.
        /// </summary>
        public override bool Visible
        {
            get
            {
                KioskSettings settings = this._kioskSettings.Get();
                // Disabled settings always hide the placeholder; otherwise any one of force,
                // ShowIfHiVisDisabled or the current Enabled flag shows it. For example, with
                // settings enabled, no force, ShowIfHiVisDisabled false and Enabled false, the
                // result is false.
                return (settings.HiVisabilityEnabled && ((_kiosk.ForceHiVis || ShowIfHiVisDisabled) || _hiVisibility.Enabled));
            }

            // The value is stored in base.Visible, but the getter above never reads it, so
            // assigning Visible doesn't change what Visible returns.
            set
            {
                base.Visible = value;
            }
        }

        #endregion
    }
}
