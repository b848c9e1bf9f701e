/*
 * Acts as the site's entry point. Without a visit in session it starts authentication and passes
 * on any visitReference. With a visit it shows the visit, but unless demographics were already
 * checked it first sends the user to the demographics list, once per session.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Spitfire.Services.Data;
using Spitfire.Mvc.Website.Models;

namespace Spitfire.Mvc.Website.Controllers
{
    public class HomeController : Controller
    {
        public ActionResult Index(string visitReference)
        {
            var visit = Session["Visit"] as Visit;

            if (visit != null)
            {
                if (visit.DemographicsChecked.HasValue || Session["DemographicsViewedOnce"] != null)
                {
                    return View(visit);
                }
                else
                {
                    Session["DemographicsViewedOnce"] = true;

                    return RedirectToAction("Index", "Demographics");
                }
            }
            else
            {
                return RedirectToAction("Authenticate", "Authentication", new { visitReference = visitReference });
            }
        }

    }
}
