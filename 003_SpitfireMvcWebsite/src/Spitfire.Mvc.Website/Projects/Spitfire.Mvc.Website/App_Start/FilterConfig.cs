/*
 * Registers a single global HandleErrorAttribute, applying MVC error handling to every action.
 */
using System.Web.Mvc;

namespace Spitfire.Mvc.Website
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            filters.Add(new HandleErrorAttribute());
        }
    }
}
