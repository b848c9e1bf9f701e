/*
 * Supplies the current country to the storage layer. Get<TType> builds a CurrentCountry from the
 * id stored in the session under "CountryId". When there is no request or no session, it uses the
 * configured default instead. The CountryChanged handler writes that same session key, so later
 * Get calls in the session see the new choice. _locales must be set before Get runs.
 */
using System.Linq;
using Spitfire.Components.Resources;
using Spitfire.Domain;
using System.Web;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.Data.Contracts;

namespace Spitfire.Activators
{
	public class CurrentCountryActivator :
		IStorageActivator
	{
		#region Fields (2)

		[Locator]
		protected IResourceLocalesComponent _locales;

		private CurrentCountry _country;

		#endregion Fields

		#region Public Methods (1)

		/// <summary>
		/// Only CurrentCountry can be produced; any other type argument throws.
		/// </summary>
		public TType Get<TType>()
		{
            if (typeof(TType) == typeof(CurrentCountry))
            {
                int countryId = (HttpContext.Current != null && HttpContext.Current.Session != null) ? 
                                DataGuard.GetSafeValue(HttpContext.Current.Session["CountryId"], _locales.Get().DefaultCountryId) 
                                : _locales.Get().DefaultCountryId;

                if( HttpContext.Current != null)
                    HttpContext.Current.Trace.Write("Get country: " + countryId);

                // If no configured country has this id, FirstOrDefault leaves Country null.
                _country = new Domain.CurrentCountry
                {
                    Country = _locales.Get().Countries.Where(c => c.CountryId == countryId).FirstOrDefault()
                };

                // The cast goes through object because C# cannot convert a concrete type straight
                // to an unconstrained type parameter.
                return (TType)(object)_country;
            }
            else
            {
                throw new System.Exception(string.Format("Can't create type '{0}'.", typeof(TType)));
            }
		}

		#endregion Public Methods
		
		#region Private Methods (1)

		[Event("CountryChanged")]
		protected void OnCountryChanged(object sender, EventArgs<SelectCountryEventArgs> args)
		{
			if (HttpContext.Current != null)
			{
                HttpContext.Current.Trace.Write("Set country: " + args.Data.CountryId);
                HttpContext.Current.Session["CountryId"] = args.Data.CountryId;
			}
		}

		#endregion Private Methods
	}
}
