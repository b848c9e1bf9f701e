/*
 * Runs a step-by-step login wizard that gathers a visit reference, gender, month and day of birth
 * and postcode into an AuthenticationParameters object kept in
 * Session["AuthenticationParameters"], then calls the visit WCF service to authenticate. Each POST
 * action stores one answer and redirects to the next step. Authenticate either starts the wizard
 * or, once enough is known, calls the service and on success puts the Visit in Session["Visit"]. A
 * browser carrying the IntoAnywhereMobile cookie takes a shorter route: the protected reference is
 * read from the cookie and only the day of birth is asked. In extranet mode a successful login
 * writes that cookie.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Mvc;
using System.Web.Security;
using System.ServiceModel.Web;
using Spitfire.Wcf.Services;
using Spitfire.Services.Data;
using Spitfire.Mvc.Website.Models;
using System.Configuration;

namespace Spitfire.Mvc.Website.Controllers
{
    public class AuthenticationController : Controller
    {
        public ActionResult VisitReference()
        {
            return View();
        }

        public ActionResult Gender()
        {
            return View();
        }

        public ActionResult MonthOfBirth()
        {
            return View();
        }

        public ActionResult DayOfBirth()
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters != null)
            {
                // The cookie route never asks the month, so there the view model is built with 0.
                var viewModel = new ViewModels.DayOfMonth(0);

                if (parameters.MonthOfBirth.HasValue)
                {
                    viewModel = new ViewModels.DayOfMonth(parameters.MonthOfBirth.Value);
                }
                
                return View(viewModel);
            }
            else
            {
                // Renders the Gender view under the DayOfBirth URL instead of redirecting to it.
                return View("Gender");
            }
        }

        public ActionResult Postcode()
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                return View(parameters);
            }
        }

        /// <summary>
        /// With parameters in session it tries to authenticate. Otherwise it starts a new parameter
        /// set from the query visitReference, then from the cookie, and failing both sends the user
        /// to the VisitReference step.
        /// </summary>
        public ActionResult Authenticate(string visitReference)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;
            if (parameters != null)
            {
                //Check we've got all the data needed, if so call WCF service to try and authenticate
                Visit visit = null;
                if (!string.IsNullOrWhiteSpace(visitReference) || !string.IsNullOrWhiteSpace(parameters.VisitReference))
                {
                    // A reference already stored in the parameters wins over the one passed in.
                    if (!string.IsNullOrWhiteSpace(parameters.VisitReference))
                    {
                        visitReference = parameters.VisitReference;
                    }

                    using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                    {
                        var channel = factory.CreateChannel();

                        // The full check needs both month and day. A Gender without a value
                        // becomes an empty string through ToString on the nullable.
                        if (parameters.MonthOfBirth.HasValue && parameters.DayOfBirth.HasValue)
                        {
                            visit = channel.AuthenticateVisit(visitReference, parameters.Gender.ToString()
                                , (int)parameters.MonthOfBirth, (int)parameters.DayOfBirth, parameters.Postcode);
                        }
                        else if (parameters.CookieRoute && parameters.DayOfBirth.HasValue )
                        {
                            visit = channel.AuthenticateCookieVisit(visitReference, (int)parameters.DayOfBirth);
                        }
                    }
                }

                if (visit != null)
                {
                    GenerateCookie(visit);

                    Session["Visit"] = visit;

                    return RedirectToAction("Index", "Home");
                }
                else
                {
                    // Dropping the parameters makes the next Authenticate start over from the
                    // query string, the cookie or the VisitReference step.
                    Session["AuthenticationParameters"] = null;

                    return RedirectToAction("AuthenticationFailed");
                }
            }
            else if (!string.IsNullOrWhiteSpace(visitReference))
            {
                parameters = new AuthenticationParameters();

                parameters.VisitReference = visitReference;

                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("Gender");
            }
            else if (Request.Cookies["IntoAnywhereMobile"] != null)
            {
                parameters = new AuthenticationParameters();

                // A cookie value that cannot be unprotected yields no reference. After the day of
                // birth, Authenticate then has nothing to send, visit stays null and the user
                // lands on AuthenticationFailed, which clears the cookie.
                parameters.VisitReference = Server.HtmlEncode(CookieVisitReference(Request.Cookies["IntoAnywhereMobile"]["VisitId"]));

                parameters.CookieRoute = true;

                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("DayOfBirth", "Authentication");
            }
            else
            {
                return RedirectToAction("VisitReference");
            }
        }

        public ActionResult Logout()
        {
            // Removes the visit, the wizard parameters and both cached question sets, so Home
            // sends the user back through authentication. The cookie is left in place, so the next
            // login can take the cookie route.
            Session["Visit"] = null;
            Session["AuthenticationParameters"] = null;
            Session["DemographicQuestions"] = null;
            Session["AdditionalQuestions"] = null;

            return View();
        }

        public ActionResult AuthenticationFailed()
        {
            // Expiring the cookie stops a later Authenticate from taking the cookie route again
            // with the same reference.
            ClearCookie();

            return View();
        }

        [HttpPost]
        public ActionResult VisitReference(string visitReference)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                parameters = new AuthenticationParameters();
            }

            if (ModelState.IsValid)
            {
                parameters.VisitReference = visitReference;

                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("Gender");
            }
            else
            {
                return View(parameters);
            }
        }

        [HttpPost]
        public ActionResult Gender(FormCollection collection)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                // Whichever submit button was pressed names the gender. If neither key has a
                // value, Gender keeps its previous value.
                string male = collection["maleButton"];
                string female = collection["femaleButton"];

                if (!string.IsNullOrEmpty(male))
                {
                    parameters.Gender = AuthenticationParameters.GenderEnum.Male;
                }
                else if (!string.IsNullOrEmpty(female))
                {
                    parameters.Gender = AuthenticationParameters.GenderEnum.Female;
                }
                
                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("MonthOfBirth");
            }
        }

        [HttpPost]
        public ActionResult MonthOfBirth(FormCollection collection)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                // The first form field is read as the month; a missing or non-numeric value makes
                // int.Parse throw.
                int monthOfBirth = int.Parse(collection[0]);

                parameters.MonthOfBirth = monthOfBirth;

                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("DayOfBirth");
            }
        }

        [HttpPost]
        public ActionResult DayOfBirth(FormCollection collection)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else
            {
                // The first form field is read as the day, and int.Parse throws on a missing or
                // non-numeric value.
                int dayOfBirth = int.Parse(collection[0]);

                parameters.DayOfBirth = dayOfBirth;

                Session["AuthenticationParameters"] = parameters;

                // The cookie route skips the postcode step. Authenticate then uses
                // AuthenticateCookieVisit because MonthOfBirth was never set.
                if (parameters.CookieRoute)
                {
                    return RedirectToAction("Authenticate");
                }
                else
                {
                    return RedirectToAction("Postcode");
                }
            }
        }

        [HttpPost]
        public ActionResult Postcode(string postcode)
        {
            var parameters = Session["AuthenticationParameters"] as AuthenticationParameters;

            if (parameters == null)
            {
                return RedirectToAction("Index", "Home");
            }
            else if (ModelState.IsValid)
            {
                parameters.Postcode = postcode;

                Session["AuthenticationParameters"] = parameters;

                return RedirectToAction("Authenticate");
            }
            else
            {
                return View(parameters);
            }
        }
        
        /// <summary>
        /// Writes the cookie only when the Mode app setting is "extranet", compared
        /// case-insensitively; a missing Mode setting makes ToLower throw.
        /// </summary>
        protected void GenerateCookie(Visit visit)
        {
            if (ConfigurationManager.AppSettings["Mode"].ToLower() == "extranet")
            {
                var cookie = new HttpCookie("IntoAnywhereMobile");

                // Protected, so that no one can make the cookie of another visit.
                cookie.Values["VisitId"] = HttpServerUtility.UrlTokenEncode(MachineKey.Protect(Encoding.UTF8.GetBytes(visit.Reference), "IntoAnywhereMobile"));
                cookie.Values["VisitDate"] = visit.VisitDate.ToString();
                cookie.Values["LastVisit"] = DateTime.Now.ToString();
                cookie.HttpOnly = false;
                // Expiry counts from the visit date, not from now: with CookieExpires set to 30
                // and a visit on the 1st, the cookie lasts until the 31st.
                cookie.Expires = visit.VisitDate.AddDays(int.Parse(ConfigurationManager.AppSettings["CookieExpires"]));
                cookie.Domain = ConfigurationManager.AppSettings["Domain"];

                // ClearCookie runs first, so an expired cookie of the same name is queued before
                // the new one is appended.
                ClearCookie();

                Response.AppendCookie(cookie);
            }
        }

        /// <summary>
        /// Reverses the encoding in GenerateCookie: the value is URL-token decoded, unprotected
        /// with the same purpose string and read as UTF-8. Any failure, including a changed value
        /// or one protected under another purpose, returns null.
        /// </summary>
        protected string CookieVisitReference(string value)
        {
            try
            {
                return Encoding.UTF8.GetString(MachineKey.Unprotect(HttpServerUtility.UrlTokenDecode(value), "IntoAnywhereMobile"));
            }
            catch (Exception)
            {
                // Not a cookie this site made.
                return null;
            }
        }

        /// <summary>
        /// Expires the browser's cookie by sending one with the same name dated a day ago. Remove
        /// first drops any cookie of that name already queued in this response.
        /// </summary>
        protected void ClearCookie()
        {
            var cookie = new HttpCookie("IntoAnywhereMobile");
            cookie.Expires = DateTime.Now.AddDays(-1);
            Response.Cookies.Remove("IntoAnywhereMobile");
            Response.Cookies.Add(cookie);
        }
    }
}
