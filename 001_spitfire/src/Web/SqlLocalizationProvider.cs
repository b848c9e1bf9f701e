/*
 * Loads every key-value resource for a country and language from the resources_GetAll procedure
 * into a Hashtable and caches it in the ASP.NET cache under one key per pair. GetString lowercases
 * the key, looks it up in the requested language, falls back to language 1 for the same country,
 * and finally returns a fixed placeholder. The one-argument GetString and any -1 id take their
 * values from the _currentCountry and _currentLanguage fields.
 */
using System;
using System.Data;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Spitfire.Domain;
using Spitfire.Sql;
using TrueClarity.Extensibility.Data;
using TrueClarity.Extensibility.ComponentModel;

using TrueClarity.Web.Common;
using Spitfire.Services.Contracts;
using Spitfire.Web;




namespace Spitfire.Web
{
    public class SqlLocalizationProvider : LocalizationProvider
    {
        public SqlLocalizationProvider()
        {
            // ensure our dependencies are wired up before reading current localization.
            var iContainer = TrueClarity.Extensibility.ComponentModel.ComponentLocator.Get();
            var iInjector = iContainer.Get<TrueClarity.Extensibility.ComponentModel.Contracts.IDependencyInjector>();
            iInjector.Decorate(this, GetType());
        }

        /// <summary>
        /// This class never assigns these fields itself, so they must be filled before the
        /// one-argument GetString or a -1 lookup runs, or those paths throw a
        /// NullReferenceException.
        /// </summary>
        [Storage(EventDependency="CountryChanged")] protected CurrentCountry _currentCountry;
        [Storage(EventDependency = "LanguageChanged")] protected CurrentLanguage _currentLanguage;


        public override string GetString(string key)
        {
            return GetString(key, _currentCountry.Country.CountryId, _currentLanguage.Language.LanguageId);
        }

        public override string GetString(string key, int countryId, int languageId)
        {
            // this is done to help trouble shoot potentially missing cache keys if the ordering in the cache isn't right.
            if (HttpContext.Current != null)
            {
                HttpContext.Current.Trace.Write("WriteString: " + countryId);
            }
            Hashtable resourceCache = GetResources(countryId, languageId);
            string resourceValue = string.Empty;

            // Matching ignores case only because both this key and every stored key (lowercased on
            // load) use ToLowerInvariant, so "Page.Title" and "page.title" find the same entry.
            key = key.ToLowerInvariant();

            // try to get local language value.
            if (resourceCache.ContainsKey(key))
            {
                resourceValue = resourceCache[key].ToString();
            }

            // if we don't have a value for this language then try to get the
            // value in the default language to display.
            if (string.IsNullOrEmpty(resourceValue))
            {
                // An empty value also counts as missing and falls back; for key "welcome", country
                // 44 and language 3, the lookup checks cache key LocalizationResources-C:44-L:3
                // first, then LocalizationResources-C:44-L:1.
                resourceCache = GetResources(true, countryId, languageId);

                if (resourceCache.ContainsKey(key))
                {
                    resourceValue = resourceCache[key].ToString();
                }
            }

            // if there is no value found return placeholder value.
            if (string.IsNullOrEmpty(resourceValue))
            {
                // Callers always get a string, but they cannot tell a missing key from a value
                // that is literally this text.
                resourceValue = "RESOURCE NOT FOUND";
            }

            if (HttpContext.Current != null && QueryStringGuard.Exists<bool>("ShowResources") && QueryStringGuard.GetSafeValue<bool>("ShowResources") == true)
            {
                // With ShowResources=true the output becomes, for example, "<font
                // color='Red'>welcome:</font> Hello".
                resourceValue = string.Format("<font color='Red'>{0}:</font> {1}", key, resourceValue);
            }

            return resourceValue;
        }

        private string GetResourceCacheKey(int countryId, int languageId)
        {
            // return the key used to cache to resources, should create one for each combination of country and language
            return string.Format("LocalizationResources-C:{0}-L:{1}", countryId, languageId);
        }

        private void ClearResourceCache(int countryId, int languageId)
        {
            // HttpRuntime.Cache is the same application cache reached through
            // HttpContext.Current.Cache, so the next lookup for this pair reloads from the
            // database.
            HttpRuntime.Cache.Remove(GetResourceCacheKey(countryId, languageId));
        }

        /// <summary>
        /// Both shorthand overloads pass -1, so they always resolve to the current country and
        /// language.
        /// </summary>
        private Hashtable GetResources(bool defaultLanguage)
        {
            return GetResources(defaultLanguage, -1, -1);
        }

        private Hashtable GetResources()
        {
            return GetResources(false, -1, -1);
        }

        private Hashtable GetResources(bool defaultLanguage, int country, int language)
        {
            // country and language == -1, use current country and chosen language
            if (country == -1 || language == -1)
            {
                // Either id being -1 replaces both; for example, (5, -1) becomes the current
                // country and current language, not country 5.
                country = _currentCountry.Country.CountryId;
                language = _currentLanguage.Language.LanguageId;
            }
            // default language == true, use default language for chosen country
            if (defaultLanguage == true)
            {
                ILanguageService iLanguages = TrueClarity.Extensibility.ComponentModel.ComponentLocator
                    .Get<TrueClarity.Extensibility.ComponentModel.Contracts.IServiceLocator>()
                    .Get<ILanguageService>();
                
                // the default language is hardcoded as language 1
                language = 1;
            }

            if (HttpContext.Current != null)
            {
                string cacheKey = GetResourceCacheKey(country, language);
                Cache cache = HttpContext.Current.Cache;
                if (cache[cacheKey] != null && cache[cacheKey] is Hashtable)
                {
                    return cache[cacheKey] as Hashtable;
                }
                else
                {
                    // Insert with only a key and a value sets no expiration, so the table stays
                    // until the cache evicts it or ClearResourceCache removes it.
                    var resources = GetResourcesFromDataBase(country, language);
                    // populate the cache with the resource.
                    cache.Insert(cacheKey, resources);

                    return resources;
                }
            }
            else
            {
                // Outside a web request there is no cache, so every call queries the database.
                return GetResourcesFromDataBase(country, language);
            }
        }

        public override Hashtable GetResources(int countryId, int languageId)
        {
            return GetResources(false, countryId, languageId);
        }

        
        private Hashtable GetResourcesFromDataBase(int countryId, int languageId)
        {
            SqlManager iManager = new SqlManager();
            SqlProcedure iProcedure = iManager.GetProcedure("resources_GetAll");
            iProcedure["@CountryId"] = countryId;
            iProcedure["@LanguageId"] = languageId;
            var dTbl = iProcedure.ExecuteTable();

            var iCols = from c in dTbl.AsEnumerable()
                        select new { ResourceKey = SqlGuard.GetSafeString(c["ResourceKey"]).ToLowerInvariant(), 
                            ResourceValue = SqlGuard.GetSafeString(c["ResourceValue"])};

            Hashtable iResources = new Hashtable();
            foreach (var iCol in iCols)
            {
                // Hashtable.Add throws ArgumentException on a duplicate key, so two rows whose
                // keys differ only by case, such as "Title" and "title", make the whole load fail.
                iResources.Add(iCol.ResourceKey, iCol.ResourceValue);
            }

            return iResources;

        }
    }
}
