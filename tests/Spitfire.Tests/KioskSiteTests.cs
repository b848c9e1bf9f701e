/*
 * Runs HTTP tests against the kiosk example site. They check the rendered Default.aspx markup and
 * the scripts it links, switching language through an image-button postback, and a barcode scan
 * that checks a patient in and logs it. Get and Post share one CookieContainer per test-class
 * instance, and xUnit creates an instance per test, so cookies carry between requests only within
 * one test. Post builds a postback from the hidden inputs of a page fetched earlier plus the
 * fields given.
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
    /// <summary>The kiosk example site (001_spitfire/Example) as the test command serves it.</summary>
    public class KioskSiteTests
    {
        /// <summary>
        /// The site keeps its trailing slash, so the paths joined to it carry none.
        /// </summary>
        private const string Site = "http://127.0.0.1:8083/";

        /// <summary>
        /// Shared by Get and Post, so a postback is sent with the cookies the earlier GET received.
        /// </summary>
        private readonly CookieContainer _session = new CookieContainer();

        [Fact]
        public void ThePageRendersEachControlWithItsScripts()
        {
            // Get sends "Mozilla/5.0" as the user agent unless the caller passes another.
            var page = Get("Default.aspx");

            Assert.Contains("href=\"/Styles/Kiosk.css\"", page);
            Assert.Contains("href=\"/Styles/English.css\"", page);
            // HiVis.css is absent with the plain user agent. The last assertion shows it appears
            // when the user agent is "Mozilla/5.0 forcehivis=true".
            Assert.DoesNotContain("HiVis.css", page);
            Assert.Contains("<script type=\"text/javascript\" src=\"/Scripts/jquery.cycle.all.js\"></script>", page);
            Assert.Contains("$.fn.cycle = function", Get("Scripts/jquery.cycle.all.js"));
            Assert.Contains("<input type=\"image\" name=\"welsh\" id=\"welsh\" src=\"Images/welsh.png\" alt=\"Cymraeg\" />", page);
            Assert.Contains("$create(Spitfire.Web.UI.ImageSwappingButton, {\"hoverImageUrl\":\"/Images/welsh-clicked.png\",\"swapEventName\":\"mousedown\"}", page);
            Assert.Contains("<img src=\"/Images/Rotator/slide1.png\"", page);
            Assert.Contains("$('.slideshow').cycle({fx: 'fade'})", page);
            Assert.Contains("<div id=\"flashcontent\"", page);
            Assert.Contains("new SWFObject(\"/Flash/welcome.swf", page);
            Assert.Contains("<input type=\"hidden\" name=\"scanner_value\" id=\"scanner_value\" value=\"\" />", page);
            Assert.Contains("$create(Spitfire.Web.UI.BarcodeScanner, {\"uniqueId\":\"scanner\"}", page);
            Assert.Contains("<span id=\"result\" class=\"largeFont\"></span>", page);
            Assert.Contains("Is your ethnic group correct?", page);
            Assert.DoesNotContain("Is your religion correct?", page);
            Assert.Contains("HiVis.css", Get("Default.aspx", "Mozilla/5.0 forcehivis=true"));

            // The regex takes every src pointing at /ScriptResource.axd or /WebResource.axd. The
            // attribute is HTML-encoded, so it is decoded and its leading slash trimmed before
            // fetching relative to Site. All the bodies are then joined into one string for the
            // assertions below.
            var scripts = string.Concat(Regex.Matches(page, "src=\"(/(?:Script|Web)Resource\\.axd[^\"]+)\"").Cast<Match>()
                .Select(m => Get(WebUtility.HtmlDecode(m.Groups[1].Value).TrimStart('/'))));
            Assert.Contains("jQuery v1.12.4", scripts);
            Assert.Contains("var SWFObject = function", scripts);
            Assert.Contains("Spitfire.Web.UI.ImageSwappingButton.registerClass", scripts);
            Assert.Contains("Spitfire.Web.UI.BarcodeScanner.registerClass", scripts);
        }

        [Fact]
        public void AFlagShowsThePageInItsLanguage()
        {
            try
            {
                // An image input posts its name with .x and .y coordinates, so these fields make
                // the postback look like a click on the welsh button.
                var page = Post(Get("Default.aspx"), "welsh.x", "10", "welsh.y", "10");

                Assert.Contains("<h1>Croeso</h1>", page);
                Assert.Contains("href=\"/Styles/Welsh.css\"", page);
            }
            finally
            {
                // The finally block posts the English flag whatever the assertions did, so the
                // test ends with English selected.
                Post(Get("Default.aspx"), "english.x", "10", "english.y", "10");
            }
        }

        [Fact]
        public void ScanningALetterChecksThePatientInAndLogsIt()
        {
            var patientId = Data.AddDueAppointment();
            var barcode = "L" + patientId;
            var due = Data.Today(10);
            // The barcode is "L" + patientId. The appointment is moved to Data.Today(10), ten
            // minutes ahead in the morning or ten minutes back in the afternoon.
            Data.Scalar("UPDATE BpOutPat SET Barcode = @p0, AppDate = @p2, AppDateTime = @p3, Apptime = @p4 WHERE PatientID = @p1",
                barcode, patientId, due.Date, due, due.ToString("HH:mm"));

            // __EVENTTARGET names the scanner control, so the postback is raised for it, and
            // scanner_value carries the scanned text.
            var page = Post(Get("Default.aspx"), "__EVENTTARGET", "scanner", "scanner_value", barcode);

            // The regex accepts any text without "<" before ", Ann.", so the name ahead of the
            // first name is not fixed.
            Assert.Matches("<span id=\"result\" class=\"largeFont\">[^<]+, Ann\\.</span>", page);
            Assert.Equal(1, Convert.ToInt32(Data.Scalar("SELECT AttendStatusClinic FROM BpOutPat WHERE PatientID = @p0", patientId)));
            Assert.Equal(1L, Data.Scalar("SELECT COUNT(*) FROM OutPatRec WHERE PatientID = @p0", patientId));
            // The logging row is found by the barcode stored as its DataInput.
            Assert.Equal("9 7 K1 A1 CLINIC1", Data.Scalar(
                "SELECT CONCAT_WS(' ', CurrentState, Action, KioskCode, AreaCode, ClinicCode) FROM CheckinLogging WHERE DataInput = @p0", barcode));
        }

        private string Get(string path, string userAgent = null)
        {
            var request = (HttpWebRequest)System.Net.WebRequest.Create(Site + path);
            request.CookieContainer = _session;
            request.UserAgent = userAgent ?? "Mozilla/5.0";
            return Read(request);
        }

        /// <summary>Posts the page's form back with its hidden fields and the given name/value pairs.</summary>
        private string Post(string page, params string[] fields)
        {
            // The pattern requires each hidden input to be written as type, name, id and value, in
            // that order. Values are HTML-decoded before being posted back, and ToDictionary
            // throws if two inputs share a name.
            var form = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]+\" value=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            // fields holds name/value pairs. An odd count would fail on fields[i + 1], and a name
            // already in the form overwrites the hidden value.
            for (var i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            // Values are escaped with Uri.EscapeDataString, but names are joined as they are.
            var body = Encoding.UTF8.GetBytes(string.Join("&", form.Select(f => f.Key + "=" + Uri.EscapeDataString(f.Value))));

            // Every post goes to Default.aspx, whichever page's hidden fields were passed in.
            var request = (HttpWebRequest)System.Net.WebRequest.Create(Site + "Default.aspx");
            request.CookieContainer = _session;
            request.UserAgent = "Mozilla/5.0";
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            using (var stream = request.GetRequestStream())
            {
                stream.Write(body, 0, body.Length);
            }
            return Read(request);
        }

        private static string Read(HttpWebRequest request)
        {
            // GetResponse throws a WebException on an error status, and Read does not catch it.
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
