/*
 * Turns the "spitfire/locales" section into a ResourceLocales snapshot: the default ids plus
 * arrays of countries and their languages. It is built once in SetConfiguration, and every Get
 * returns that same object. Get returns null until configuration has run.
 */
using System.Data;
using System.Linq;
using Spitfire.Configuration.Resources;
using Spitfire.Domain;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel.Contracts;

namespace Spitfire.Components.Resources
{
	public class ResourceLocalesComponent :
		IResourceLocalesComponent,
		IComponentConfigurationConsumer
	{
		#region Fields (1)

		private ResourceLocales _locales;

		#endregion Fields

		#region Public Methods (1)

		public ResourceLocales Get()
		{
			return _locales;
		}
        #endregion

        public void SetConfiguration(IComponentConfiguration configuration)
        {
            LocalesSection localesSection = configuration.GetSection<LocalesSection>("spitfire/locales", true);

            // Cast is needed because the configuration collections are non-generic. Countries and
            // languages keep their configured order. ToArray runs both queries immediately, so the
            // snapshot never enumerates the configuration again.
            _locales = new ResourceLocales
            {
                DefaultCountryId = localesSection.DefaultCountryId,
                DefaultLanguageId = localesSection.DefaultLanguageId,
                Countries = (from c in localesSection.Countries.Cast<CountryElement>()
                             select new Country
                             {
                                 // Each country carries its own LanguageId alongside the full
                                 // Languages list built below.
                                 Name = c.Name,
                                 FlagClickedPath = c.FlagClickedPath,
                                 FlagPath = c.FlagPath,
                                 CountryId = c.CountryId,
                                 LanguageId = c.LanguageId,
                                 StyleSheet = c.StyleSheet,
                                 Languages = (from l in c.Languages.Cast<LanguageElement>()
                                              select new Language
                                              {
                                                  // Languages copy the same display fields as
                                                  // countries, without CountryId or a nested list.
                                                  Name = l.Name,
                                                  FlagClickedPath = l.FlagClickedPath,
                                                  FlagPath = l.FlagPath,
                                                  LanguageId = l.LanguageId,
                                                  StyleSheet = l.StyleSheet
                                              }).ToArray()
                             }).ToArray()
            };
        }
    }
}
