/*
 * Builds the CurrentHiVisability object for storage, deciding whether high visibility is on from
 * the kiosk settings and the web session. Get reads the settings fresh on every call. If high
 * visibility is disabled the result is off, if it is forced the result is on, and otherwise the
 * session flag "HiVisiblity" decides. The HiVisablityChanged handler writes that same session key,
 * so it changes what the next Get returns only while high visibility is enabled and not forced.
 */
namespace Spitfire.Activators
{
    using System;
    using System.Web;

    using Spitfire.Components.Kiosk;
    using Spitfire.Components.Localization;
    using Spitfire.Domain;

    using TrueClarity.Data.Common;
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.Data.Contracts;

    /// <summary>
    /// Provides an implementation of IStorageActivator that configures the CurrentHiVisability object.
    /// </summary>
    public class CurrentHiVisabilityActivator : IStorageActivator
    {
        #region Component Locators

        [Locator]
        protected IKioskSettingsComponent _settings;

        #endregion

        #region Private Fields

        private CurrentHiVisability _hiVisablity;

        #endregion

        #region IStorageActivator Members

        /// <summary>
        /// Gets an instance of the requested type.
        /// </summary>
        /// <typeparam name="TType">The type of object to return.</typeparam>
        /// <returns>The requested type.</returns>
        public TType Get<TType>()
        {
            // Only CurrentHiVisability is served; any other requested type falls through to the
            // exception below.
            if (typeof(TType) == typeof(CurrentHiVisability))
            {
                KioskSettings settings = _settings.Get();

                // The enabled check comes first, so ForceHiVisability has no effect while
                // HiVisabilityEnabled is false.
                if (!settings.HiVisabilityEnabled)
                {
                    _hiVisablity = new CurrentHiVisability()
                    {
                        Enabled = false
                    };
                }
                else if (settings.ForceHiVisability)
                {
                    _hiVisablity = new CurrentHiVisability()
                    {
                        Enabled = true
                    };
                }
                else
                {
                    // With no current request the value is false; otherwise the session value is
                    // read with false passed as the fallback value to DataGuard.GetSafeValue.
                    bool enabled = HttpContext.Current != null ? DataGuard.GetSafeValue<bool>(HttpContext.Current.Session["HiVisiblity"], false) : false;
                    _hiVisablity = new CurrentHiVisability()
                    {
                        Enabled = enabled
                    };
                }

                // The cast goes through object because CurrentHiVisability can't be converted
                // straight to an open TType; the typeof check above makes it succeed.
                return (TType)(object)_hiVisablity;
            }

            throw new Exception(string.Format("Can't create type '{0}'.", typeof(TType)));
        }

        [Event("HiVisablityChanged")]
        protected void OnHiVisablityChanged(object sender, EventArgs<bool> args)
        {
            // Writes the key that Get reads, so the next Get in this session returns the event's
            // value; unlike Get, this line does not check HttpContext.Current first.
            HttpContext.Current.Session["HiVisiblity"] = args.Data;
        }

        #endregion
    }
}
