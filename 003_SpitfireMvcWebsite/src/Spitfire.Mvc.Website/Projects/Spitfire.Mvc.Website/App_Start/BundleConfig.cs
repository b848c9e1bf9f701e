/*
 * Registers one style bundle, ~/Content/css, which holds only the site's style sheet.
 */
using System.Web.Optimization;

namespace Spitfire.Mvc.Website
{
    public class BundleConfig
    {
        public static void RegisterBundles(BundleCollection bundles)
        {
            bundles.Add(new StyleBundle("~/Content/css").Include("~/Content/Site.css"));
        }
    }
}
