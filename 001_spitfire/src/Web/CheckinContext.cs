/*
 * Keeps one kiosk context per web request, created on first access and stored in HttpContext.Items
 * under a private key object. The language and country ids live in session state and default to 1
 * when unset. The Country and Language objects are built from these ids on first read and then
 * cached for the rest of the request, so changing an id later in the same request does not change
 * objects already built. Every member reads HttpContext.Current, and the id properties also need
 * session state, so the class only works inside a request that has them.
 */
using System;
using System.Web;
using Spitfire.Services.Data;
using System.Configuration;
using TrueClarity.Data.Common;

namespace Spitfire.Web
{
    [Obsolete("Use the CurrentCountry, CurrentLanguage and CurrentKiosk Activators")]
    public class CheckinContext
    {
        #region Singleton

        /// <summary>
        /// A private object used as the Items key cannot match any key chosen by other code, so the
        /// entry cannot be overwritten by accident.
        /// </summary>
        private static object Key = new object();

        private CheckinContext() { }

        public static CheckinContext Current
        {
            get
            {
                // Items lasts for one request only, so each request builds its own context and
                // nothing carries over except session values.
                var context = HttpContext.Current.Items[Key] as CheckinContext;

                if (context == null)
                {
                    context = new CheckinContext();
                    HttpContext.Current.Items[Key] = context;
                }
                return context;
            }
        }

        #endregion Singleton

        private CountryData _country = null;
        private LanguageData _language = null;

        public CountryData Country
        {
            get
            {
                if (_country == null)
                {
                    _country = GetCountry();
                }
                return _country;
            }
        }

        public LanguageData Language
        {
            get
            {
                if (_language == null)
                {
                    // Reading Language also reads Country, so both become cached together on first
                    // use.
                    _language = new LanguageData
                    {
                        Country = Country,
                        LanguageID = LanguageId
                    };
                }
                return _language;
            }
        }

        public int LanguageId
        {
            get
            {
                object id = HttpContext.Current.Session["LanguageId"];
                // Unboxing with (int) throws InvalidCastException if the session holds a value of
                // another type under this key.
                return id != null ? (int)id : 1;
            }
            set
            {
                HttpContext.Current.Session["LanguageId"] = value;
            }
        }

        public int CountryId
        {
            get
            {
                object id = HttpContext.Current.Session["CountryId"];
                return id != null ? (int)id : 1;
            }
            set
            {
                HttpContext.Current.Session["CountryId"] = value;
            }
        }

        public bool IsSitekiosk
        {
            get
            {
                // When the ForceImpersonationOfSiteKiosk setting resolves to true, every request
                // counts as a SiteKiosk one whatever its user agent.
                if (DataGuard.GetSafeValue(ConfigurationManager.AppSettings["ForceImpersonationOfSiteKiosk"], false))
                {
                    return true;
                }
                else
                {
                    // A missing user agent becomes an empty string and so gives false;
                    // lower-casing makes the match ignore case, so "SiteKiosk" also matches.
                    return (HttpContext.Current.Request.UserAgent ?? string.Empty).ToLower().Contains("sitekiosk");
                }
            }
        }

        /// <summary>
        /// Only the country id is filled; no other country data is loaded here.
        /// </summary>
        private CountryData GetCountry()
        {
            return new CountryData() { CountryID = CountryId };
        }
    }
}
