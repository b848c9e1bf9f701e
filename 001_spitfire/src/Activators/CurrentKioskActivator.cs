namespace Spitfire.Activators
{
    #region Using Directives

    using System;
    using System.Net;
    using Spitfire.Domain;
    using Spitfire.Services;

    using TrueClarity.Extensibility.ComponentModel.Contracts;
    using TrueClarity.Extensibility.Data.Contracts;

    #endregion
    /// <summary>
    /// Activates an instance of Current kiosk object.
    /// </summary>
    public class CurrentKioskActivator : IStorageActivator
    {

        #region Constants and Fields

        /// <summary>
        ///   A field populated from the client context collection.
        /// </summary>
        [TrueClarity.Extensibility.Data.Storage]
        protected KioskSettings _settings;

        /// <summary>
        /// The current kiosk.
        /// </summary>
        private CurrentKiosk _kiosk;

        #endregion

        #region Interface Methods

        /// <summary>
        /// Activates the specified type.
        /// </summary>
        /// <typeparam name="TType">The type of the type.</typeparam>
        /// <returns>
        /// The specified object.
        /// </returns>
        public TType Get<TType>()
        {
            // Only CurrentKiosk can be produced. Any other type argument falls through to the
            // exception below.
            if (typeof(TType) == typeof(CurrentKiosk))
            {
                // The area is read once, so Area and HasArea always describe the same value.
                var area = this.GetArea();
                // Every call builds a new instance and replaces the previous one in _kiosk.
                _kiosk = new CurrentKiosk
                {
                    IsSiteKiosk = this.IsKiosk(),
                    Area = area,
                    HasArea = !string.IsNullOrEmpty(area), 
                    ForceHiVis = this.GetForceHiVis(),
                    FindKioskAreaInAppointment = this.IsKioskAreaInAppointment(),
                    KioskId = this.GetKioskId(),
                    ShowDisclaimerIfNoArea = _settings.ShowDisclaimerIfNoArea
                };

                // The cast goes through object because a CurrentKiosk cannot be cast straight to
                // an open type parameter.
                return (TType)(object)_kiosk;
            }

            throw new Exception(string.Format("Can't create type '{0}'.", typeof(TType)));
        }

        #endregion

        /// <summary>
        /// Determines whether [is kiosk area in appointment].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [is kiosk area in appointment]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsKioskAreaInAppointment()
        {
            return _settings.FindKioskAreaInAppointment;
        }

        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <returns></returns>
        private string GetArea()
        {
            // Configured impersonation takes precedence over anything the user agent carries.
            if (_settings.ImpersonateArea)
            {
                return _settings.Area;
            }
            // These helpers need a current web request. A missing user agent header is treated as
            // an empty string.
            var useragent = System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty;
            var areaIndex = useragent.IndexOf("Area=");

            if (areaIndex > -1)
            {
                try
                {
                    // Takes exactly the two characters after the first case-sensitive "Area=", so
                    // "...Area=B2;..." gives "B2". If fewer than two characters follow, the
                    // indexer throws and the catch returns an empty area.
                    return useragent[areaIndex + 5].ToString() + useragent[areaIndex + 6];
                }
                catch
                {
                    return string.Empty;
                }
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the kiosk Id.
        /// </summary>
        /// <returns></returns>
        private string GetKioskId()
        {
            if (_settings.ImpersonateKiosk)
            {
                return _settings.KioskId;
            }
            var useragent = System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty;
            var kioskIndex = useragent.IndexOf("KioskId=");
            if (kioskIndex > -1)
            {
                try
                {
                    // Offset 8 is the length of "KioskId=". As with the area, exactly two
                    // characters are taken.
                    return useragent[kioskIndex + 8].ToString() + useragent[kioskIndex + 9];
                }
                catch
                {
                    return string.Empty;
                }
            }
            // Without a KioskId marker, the client's remote address is resolved through DNS. The
            // DNS host name is returned, or an empty string if the lookup throws.
            var hostname = System.Web.HttpContext.Current.Request.ServerVariables["REMOTE_ADDR"];
            try
            {
                // Look up the actual Host entry from DNS.
                // (Capital "H" denotes the Host Name).
                var ihe = Dns.GetHostEntry(hostname);

                // Check if the host name is different because
                // we don't want to report what we're given.
                if (string.Compare(ihe.HostName, hostname) != 0)
                {
                    hostname = ihe.HostName;
                }
            }
            catch (Exception)
            {
                // Host name not defined in DNS.
                return string.Empty;
            }

            return hostname;
        }

        /// <summary>
        /// Gets a value indicating whether this device should be forced to use HighVis UI.
        /// </summary>
        private bool GetForceHiVis()
        {
            var useragent = System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty;
            // The user agent is matched case-insensitively. No setting is consulted.
            return useragent.ToLowerInvariant().IndexOf("forcehivis=true") > -1;
        }
        /// <summary>
        /// Gets a value indicating whether [is kiosk].
        /// </summary>
        /// <returns>
        /// <c>true</c> if [is kiosk]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsKiosk()
        {
            var isKiosk = false;
            // Impersonation makes every client count as a kiosk, whatever its user agent says.
            if (_settings.ImpersonateKiosk)
            {
                isKiosk = true;
            }
            else
            {
                isKiosk = (System.Web.HttpContext.Current.Request.UserAgent ?? string.Empty).ToLower().Contains("sitekiosk");
            }
            return isKiosk;
        }
    }
}
