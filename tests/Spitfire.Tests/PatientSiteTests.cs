/*
 * Drives the patient web site through a small client that keeps cookies. DueVisit.Import inserts
 * an appointment for a female patient born 15 March 1980 at SW1A 1AA, then calls the visit
 * service's ManualImport. It reads back the visit reference and the appointment's row id. SignIn
 * posts the five authentication steps in order. Browser sends each request with its own
 * CookieContainer and reports the final path after any redirects. Reopened copies only the cookies
 * that carry an expiry. Options and Id pull form values out of the returned HTML.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Spitfire.Tests
{
    /// <summary>
    /// The patient web site's jobs (JOBS.md A1-A7), as a browser does them against the site the test command serves,
    /// for a visit that the visit service's ManualImport makes from a due appointment.
    /// </summary>
    public class PatientSiteTests
    {
        /// <summary>
        /// There is no trailing slash, so each path passed to Browser starts with "/".
        /// </summary>
        private const string Site = "http://127.0.0.1:8082";
        /// <summary>
        /// ManualImport is called under this address with a plain GET.
        /// </summary>
        private const string VisitService = "http://127.0.0.1:8081/VisitWcfService.svc";

        [Fact]
        public void SignInStepByStepReachesTheHomePage()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();

            // Page.Url is the path after redirects, so an anonymous request for "/" ends on the
            // visit reference step.
            Assert.Equal("/Authentication/VisitReference", browser.Get("/").Url);
            Assert.Equal("/Authentication/Gender", browser.Post("/Authentication/VisitReference", "visitReference", visit.Reference).Url);
            Assert.Equal("/Authentication/MonthOfBirth", browser.Post("/Authentication/Gender", "femaleButton", "Female").Url);
            Assert.Equal("/Authentication/DayOfBirth", browser.Post("/Authentication/MonthOfBirth", "monthOfBirth", "3").Url);
            Assert.Equal("/Authentication/Postcode", browser.Post("/Authentication/DayOfBirth", "dayOfBirth", "15").Url);
            // The first visit goes to the demographics review once, then home.
            Assert.Equal("/Demographics", browser.Post("/Authentication/Postcode", "postcode", "sw1a 1aa").Url);
            Assert.Contains("Your visit " + visit.Reference, browser.Get("/").Html);
        }

        [Fact]
        public void WrongPostcodeEndsOnAuthenticationFailed()
        {
            var visit = DueVisit.Import();

            // Every step but the last matches the stored patient, so the postcode alone causes the
            // failure.
            Assert.Equal("/Authentication/AuthenticationFailed", SignIn(new Browser(), visit, "SW1A 2AA").Url);
        }

        [Fact]
        public void TheCookieSignsInAgainWithTheDayOfBirth()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            SignIn(browser, visit);

            // Reopened drops the session cookies. What is left is expected to lead straight to the
            // day-of-birth step and not to the start.
            var returning = browser.Reopened();

            Assert.Equal("/Authentication/DayOfBirth", returning.Get("/").Url);
            returning.Post("/Authentication/DayOfBirth", "dayOfBirth", "15");
            Assert.Contains("Your visit " + visit.Reference, returning.Get("/").Html);

            // A cookie made by hand with the visit's reference signs nobody in.
            var made = new Browser();
            // The cookie's name and text match the visit, but it was set by hand, and the same day
            // of birth then fails.
            made.AddCookie("IntoAnywhereMobile", "VisitId=" + visit.Reference);
            Assert.Equal("/Authentication/DayOfBirth", made.Get("/").Url);
            Assert.Equal("/Authentication/AuthenticationFailed", made.Post("/Authentication/DayOfBirth", "dayOfBirth", "15").Url);
        }

        [Fact]
        public void TheVisitsAppointmentsAreListed()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            SignIn(browser, visit);

            Assert.Contains(visit.Consultant, browser.Get("/Appointments").Html);
        }

        [Fact]
        public void DemographicAnswersAreSavedAndShown()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            var questions = SignIn(browser, visit);
            // Every edit link on the review page is fetched. Picklist questions end on an
            // EditPicklist URL after redirects, and that is how the two kinds are told apart.
            var edits = Regex.Matches(questions.Html, "/Demographics/Edit/\\d+").Cast<Match>().Select(m => browser.Get(m.Value)).ToList();
            var text = edits.First(p => p.Url.StartsWith("/Demographics/Edit/"));
            var picklist = edits.First(p => p.Url.StartsWith("/Demographics/EditPicklist/"));
            // A random four-digit suffix from 1000 to 9999, for example "07700901234", makes the
            // saved value differ from earlier runs.
            var newText = "0770090" + new Random().Next(1000, 9999);
            // The first option not currently selected is chosen, so the post really changes the
            // answer.
            var newKey = Options(picklist.Html).First(o => !o.Selected).Value;

            Assert.Contains(newText, browser.Post(text.Url, "QuestionId", Id(text.Url), "FieldChangedTo", newText).Html);
            browser.Post(picklist.Url, "QuestionId", Id(picklist.Url), "MappingKey", newKey);

            // A fresh Browser has no cookies. The page shown after signing in must come from
            // stored data.
            var again = new Browser();
            Assert.Contains(newText, SignIn(again, visit).Html);
            Assert.Equal(newKey, Options(again.Get(picklist.Url).Html).Single(o => o.Selected).Value);
        }

        [Fact]
        public void ConfirmingTheDemographicsIsKept()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            SignIn(browser, visit);

            // Confirming the review is expected to lead on to the additional questions.
            Assert.Equal("/AdditionalQuestions", browser.Get("/Demographics/Confirm").Url);

            // Signed in again, the checked visit goes straight home.
            var home = SignIn(new Browser(), visit);
            // With the review confirmed, sign-in ends on the home page.
            Assert.Equal("/", home.Url);
            Assert.Contains("(confirmed)", home.Html);
        }

        [Fact]
        public void AnAdditionalQuestionIsAnsweredAndFinishPreArrivesTheAppointments()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            SignIn(browser, visit);
            var questions = browser.Get("/Demographics/Confirm");
            // The first additional-question picklist link on the page reached after confirming is
            // opened.
            var question = browser.Get(Regex.Match(questions.Html, "/AdditionalQuestions/EditPicklist/\\d+").Value);
            var answer = Options(question.Html).First();

            Assert.Contains(answer.Text, browser.Post(question.Url, "QuestionId", Id(question.Url), "MappingKey", answer.Value).Html);
            Assert.Contains("Pre-arrived", browser.Get("/AdditionalQuestions/Finish").Html);
            // ActivityAction reads the event row with Event_ID -1 for this appointment.
            Assert.Equal("PreArrival", visit.ActivityAction());
        }

        [Fact]
        public void LoggingOutEndsTheSignIn()
        {
            var visit = DueVisit.Import();
            var browser = new Browser();
            SignIn(browser, visit);

            Assert.Contains("signed out", browser.Get("/Authentication/Logout").Html);
            // After logout a protected page asks only for the day of birth again, as with a
            // returning cookie.
            Assert.Equal("/Authentication/DayOfBirth", browser.Get("/Appointments").Url);
        }

        /// <summary>
        /// The default postcode matches the one DueVisit.Import stores. The gender, month 3 and day
        /// 15 match it too.
        /// </summary>
        private static Page SignIn(Browser browser, DueVisit visit, string postcode = "SW1A 1AA")
        {
            browser.Post("/Authentication/VisitReference", "visitReference", visit.Reference);
            browser.Post("/Authentication/Gender", "femaleButton", "Female");
            browser.Post("/Authentication/MonthOfBirth", "monthOfBirth", "3");
            browser.Post("/Authentication/DayOfBirth", "dayOfBirth", "15");
            return browser.Post("/Authentication/Postcode", "postcode", postcode);
        }

        private static string Id(string url)
        {
            // This returns the last path segment, so "/Demographics/Edit/7" gives "7".
            return url.Substring(url.LastIndexOf('/') + 1);
        }

        private static Option[] Options(string html)
        {
            // The pattern requires selected to come before value and the option text to contain no
            // "<". Group 1 succeeding marks the selected option.
            return Regex.Matches(html, "<option( selected=\"selected\")? value=\"([^\"]*)\">([^<]*)</option>").Cast<Match>()
                .Select(m => new Option { Selected = m.Groups[1].Success, Value = m.Groups[2].Value, Text = m.Groups[3].Value }).ToArray();
        }

        private class Option
        {
            public bool Selected;
            public string Value;
            public string Text;
        }

        private class Page
        {
            public string Url;
            public string Html;
        }

        /// <summary>Follows redirects and keeps cookies, as a browser does.</summary>
        private class Browser
        {
            private readonly CookieContainer _cookies = new CookieContainer();

            public Page Get(string path)
            {
                return Send(Create(path));
            }

            public Page Post(string path, params string[] namesAndValues)
            {
                var request = Create(path);
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                var form = Encoding.UTF8.GetBytes(string.Join("&", Enumerable.Range(0, namesAndValues.Length / 2)
                    .Select(i => namesAndValues[2 * i] + "=" + Uri.EscapeDataString(namesAndValues[2 * i + 1]))));
                using (var body = request.GetRequestStream())
                {
                    body.Write(form, 0, form.Length);
                }
                return Send(request);
            }

            public void AddCookie(string name, string value)
            {
                // The cookie is set for path "/" on the host of Site.
                _cookies.Add(new Cookie(name, value, "/", new Uri(Site).Host));
            }

            /// <summary>The browser closed and opened again: only the cookies that outlive the session are left.</summary>
            public Browser Reopened()
            {
                var reopened = new Browser();
                foreach (Cookie cookie in _cookies.GetCookies(new Uri(Site)))
                {
                    // A session cookie has Expires equal to DateTime.MinValue, so only cookies
                    // with an expiry survive the reopening.
                    if (cookie.Expires != DateTime.MinValue)
                    {
                        reopened._cookies.Add(cookie);
                    }
                }
                return reopened;
            }

            private HttpWebRequest Create(string path)
            {
                var request = (HttpWebRequest)System.Net.WebRequest.Create(Site + path);
                request.CookieContainer = _cookies;
                return request;
            }

            private static Page Send(HttpWebRequest request)
            {
                try
                {
                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        // ResponseUri is the address after any redirects, and its path is what the
                        // tests compare.
                        return new Page { Url = response.ResponseUri.AbsolutePath, Html = reader.ReadToEnd() };
                    }
                }
                catch (WebException e) when (e.Response != null)
                {
                    // The error response's body is added to the exception message, so a failing
                    // page's output shows in the test result.
                    using (var reader = new StreamReader(e.Response.GetResponseStream()))
                    {
                        throw new Exception(request.RequestUri + ": " + e.Message + "\n" + reader.ReadToEnd(), e);
                    }
                }
            }
        }

        /// <summary>An appointment (female, born 15 March, SW1A 1AA) made a visit by the visit service's ManualImport.</summary>
        private class DueVisit
        {
            public string Reference;
            public int BpOutPatId;
            public string Consultant;

            public static DueVisit Import()
            {
                var patientId = Data.AddDueAppointment("19800315", "F", "SW1A 1AA");
                // The consultant name embeds the patient id, so the appointments test can find
                // this visit's own row.
                var visit = new DueVisit { Consultant = "Dr " + patientId };
                Data.Scalar("UPDATE BpOutPat SET consultant = @p0 WHERE PatientID = @p1", visit.Consultant, patientId);
                using (var client = new WebClient())
                {
                    // The response body is ignored. The visit is looked up in the database
                    // afterwards.
                    client.DownloadString(VisitService + "/ManualImport");
                }
                visit.Reference = Data.VisitReference(patientId);
                Assert.True(visit.Reference != null, "ManualImport made no visit for patient " + patientId);
                // The cast requires the Id column to come back as an Int32.
                visit.BpOutPatId = (int)Data.Scalar("SELECT Id FROM BpOutPat WHERE PatientID = @p0", patientId);
                return visit;
            }

            /// <summary>The action the Activity database holds for the appointment's arrival event.</summary>
            public string ActivityAction()
            {
                // With as, a missing row or a non-string value gives null rather than throwing.
                return Data.Scalar("SELECT Action FROM activity.AppointmentEvent WHERE Appointment_ID = @p0 AND Event_ID = -1", BpOutPatId) as string;
            }
        }
    }
}
