using System;
using System.Web;

namespace Spitfire.Wcf.Services
{
    /// <summary>
    /// Lets only a client on the service's own machine call ClearData, which deletes all data. The check is made here,
    /// where the request's client is known: Mono's WCF gives the operation of a GET request no client address.
    /// </summary>
    public class ClearDataModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.BeginRequest += (sender, e) =>
            {
                var context = ((HttpApplication)sender).Context;

                // Trimming lets "/Visit.svc/ClearData/" match too. Any path ending in that segment
                // matches, in any case. IsLocal holds for loopback requests.
                if (context.Request.Path.TrimEnd('/').EndsWith("/ClearData", StringComparison.OrdinalIgnoreCase) && !context.Request.IsLocal)
                {
                    context.Response.StatusCode = 403;
                    // Ends the request here, so the ClearData operation never runs and the 403 is
                    // sent.
                    context.ApplicationInstance.CompleteRequest();
                }
            };
        }

        public void Dispose()
        {
        }
    }
}
