/*
 * Builds an HttpContext for a test without a web server. It sets the application root to the test
 * output folder and wraps a SimpleWorkerRequest that maps paths under that folder and reports a
 * chosen user agent. It then attaches an in-process session and makes the context
 * HttpContext.Current. Begin restores the configuration system captured when the class was first
 * loaded.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.SessionState;

namespace Spitfire.Tests
{
    /// <summary>Gives the test a request of its own, with a session, as ASP.NET gives each page.</summary>
    public static class WebRequest
    {
        // Mono's System.Web swaps in its web configuration system once a context exists; the tests keep their own config file.
        private static readonly FieldInfo ConfigSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
        /// <summary>
        /// This is read once at type initialization, before any context exists, so it holds the
        /// test's own configuration system.
        /// </summary>
        private static readonly object TestConfigSystem = ConfigSystem.GetValue(null);

        public static HttpContext Begin(string userAgent = null)
        {
            // These are set before the context is built so that its physical root is the output
            // folder and its virtual root is "/".
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            var context = new HttpContext(new WorkerRequest(userAgent));
            // The session has id "test", a 20-minute timeout, is new, uses cookies, lives in
            // process and is writable.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer(
                "test", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true,
                HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            // This must come after the context and session are made, so the restore undoes any
            // swap they caused.
            ConfigSystem.SetValue(null, TestConfigSystem);
            return HttpContext.Current = context;
        }

        private class WorkerRequest : System.Web.Hosting.SimpleWorkerRequest
        {
            private readonly string _userAgent;

            public WorkerRequest(string userAgent) : base("/", AppDomain.CurrentDomain.BaseDirectory, "default.aspx", "", new StringWriter())
            {
                _userAgent = userAgent;
            }

            public override string MapPath(string virtualPath)
            {
                // The leading slash is trimmed so that Path.Combine keeps the base folder:
                // "/App_Data/x" maps under BaseDirectory.
                return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, virtualPath.TrimStart('/'));
            }

            public override string GetKnownRequestHeader(int index)
            {
                // Only the User-Agent header is overridden, and a null user agent is returned as
                // null.
                return index == HeaderUserAgent ? _userAgent : base.GetKnownRequestHeader(index);
            }
        }
    }
}
