/*
 * Shows the appointments of the visit that authentication stored in session; with no visit the
 * user goes to Home, which starts authentication.
 */
using System;
using System.Web;
using System.Web.Mvc;
using Spitfire.Mvc.Website.Models;
using Spitfire.Mvc.Website.ViewModels;
using Spitfire.Services.Data;
using Spitfire.Wcf.Services;
using System.ServiceModel.Web;

namespace Spitfire.Mvc.Website.Controllers
{
    public class AppointmentsController : Controller
    {
        public ActionResult Index()
        {
            var visit = Session["Visit"] as Visit;

            if (visit != null)
            {
                return View(visit.Appointments);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }
    }
}
