/*
 * Defines the localization contract: string lookup by key, and a full key-to-value table per
 * country and language. A static Current accessor builds one shared instance from the provider
 * type configured under "spitfire/providers/localization".
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Web.Caching;


namespace Spitfire.Web
{
    public abstract class LocalizationProvider
    {
        private static LocalizationProvider _instance = null;
        /// <summary>
        /// Obsolete - Use the LocalizationComponent instead
        /// </summary>
        [Obsolete("Use the LocalizationComponent instead")]
        public static LocalizationProvider Current
        {
            get
            {
                // The instance is created on first read and then reused; if the created object is
                // not a LocalizationProvider, the as cast gives null and the next read tries
                // again.
                if (_instance == null)
                {
                    _instance = TrueClarity.Extensibility.ComponentModel.TypeActivator.Create(Spitfire.Configuration.ConfigurationUtility.GetProviderType("spitfire/providers/localization")) as LocalizationProvider;
                }

                return _instance;
            }
        }
        protected LocalizationProvider() { }

        public abstract string GetString(string key);
        public abstract string GetString(string key, int countryId, int languageId);

        public abstract Hashtable GetResources(int countryId, int languageId);
    }
}
