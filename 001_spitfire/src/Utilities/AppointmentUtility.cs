/*
 * Decides whether an appointment can be checked in now, and converts fourteen-character timestamp
 * strings into DateTime values. IsTimeValid parses the appointment time and reads the kiosk
 * settings and current kiosk from IStorage. It then asks the two private helpers for the allowed
 * minutes before and after the appointment. Each helper prefers the clinic's own limit from
 * IClinicLocationService and falls back to the kiosk-wide timeframe.
 */
namespace Spitfire.Utilities
{
    using System;

    using Spitfire.Domain;
    using Spitfire.Services.Contracts;
    using Spitfire.Services.Data;

    using TrueClarity.Data.Common;
    using TrueClarity.Extensibility.ComponentModel;
    using TrueClarity.Extensibility.ComponentModel.Contracts;
    using TrueClarity.Extensibility.Data.Contracts;

    public static class AppointmentUtility
    {
        public static bool IsTimeValid(UserData userData)
        {
            // The date must be eight digits followed by an HH:mm time, because ParseExact throws a
            // FormatException on any other shape instead of returning false.
            var dateTimeString = userData.AppDate + userData.AppTime;
            var dateTime = DateTime.ParseExact(dateTimeString, "yyyyMMddHH:mm", null);

            var timeFromNow = DateTime.Now.Subtract(dateTime);

            var kioskSettings = ComponentLocator.Get<IStorage>().Get<KioskSettings>();
            var currentKiosk = ComponentLocator.Get<IStorage>().Get<CurrentKiosk>();

            // Negating the before-limit makes the window the inclusive range from minus that many
            // minutes to plus the after-limit. With 30 minutes before and 10 after, arriving 20
            // minutes early gives -20, which is inside the range. Arriving 15 minutes late gives
            // 15, which is outside it.
            var timeBeforeAppt = GetCheckinTimeBefore(kioskSettings.TimeframeBeforeAppointment, userData, currentKiosk.HasArea ? currentKiosk.Area : string.Empty) * -1;
            var timeAfterAppt = GetCheckinTimeAfter(kioskSettings.TimeframeAfterAppointment, userData, currentKiosk.HasArea ? currentKiosk.Area : string.Empty);

            if (timeFromNow.TotalMinutes >= timeBeforeAppt && timeFromNow.TotalMinutes <= timeAfterAppt)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Uses the clinic's MinutesBeforeAppointmentTime when it has one, and otherwise the kiosk
        /// timeframe passed through DataGuard with 0 as the fallback. The clinic lookup uses
        /// AppDateTime.
        /// </summary>
        private static double GetCheckinTimeBefore(int timeFrame, UserData userdata, string areaCode)
        {
            var clinicLocationService = ComponentLocator.Get<IServiceLocator>().Get<IClinicLocationService>();
            var clinic = clinicLocationService.GetClinic(userdata.Clinic, areaCode, userdata.AppDateTime);

            if (clinic.MinutesBeforeAppointmentTime.HasValue)
            {
                return clinic.MinutesBeforeAppointmentTime.Value;
            }

            return DataGuard.GetSafeValue<double>(timeFrame, 0);
        }

        private static double GetCheckinTimeAfter(int timeFrame, UserData userdata, string areaCode)
        {
            var clinicLocationService = ComponentLocator.Get<IServiceLocator>().Get<IClinicLocationService>();
            var clinic = clinicLocationService.GetClinic(userdata.Clinic, areaCode, userdata.AppDateTime);

            if (clinic.MinutesAfterAppointmentTime.HasValue)
            {
                return clinic.MinutesAfterAppointmentTime.Value;
            }

            return DataGuard.GetSafeValue<double>(timeFrame, 0);
        }

        /// <summary>
        /// Returns null for null, empty or non-14-character input and for text that does not parse,
        /// so no exception escapes. Otherwise the characters are split 4-2-2-2-2-2 into year,
        /// month, day, hour, minute and second and parsed with the current culture. The body
        /// matches ConvertToAppDateFormat.
        /// </summary>
        public static DateTime? ConvertToAltAppDateFormat(string originalString)
        {
            var convertedDate = (DateTime?)null;
            if (!string.IsNullOrEmpty(originalString) && originalString.Length == 14)
            {
                var formattedString = string.Format("{0}-{1}-{2} {3}:{4}:{5}", originalString.Substring(0, 4), originalString.Substring(4, 2), originalString.Substring(6, 2), originalString.Substring(8, 2), originalString.Substring(10, 2), originalString.Substring(12, 2));
                DateTime returnedDateTime;
                if (DateTime.TryParse(formattedString, out returnedDateTime))
                {
                    convertedDate = returnedDateTime;
                }
            }

            return convertedDate;
        }

        public static DateTime? ConvertToAppDateFormat(string originalString)
        {
            var convertedDate = (DateTime?)null;
            if (!string.IsNullOrEmpty(originalString) && originalString.Length == 14)
            {
                var formattedString = string.Format("{0}-{1}-{2} {3}:{4}:{5}", originalString.Substring(0, 4), originalString.Substring(4, 2), originalString.Substring(6, 2), originalString.Substring(8, 2), originalString.Substring(10, 2), originalString.Substring(12, 2));
                DateTime returnedDateTime;
                if (DateTime.TryParse(formattedString, out returnedDateTime))
                {
                    convertedDate = returnedDateTime;
                }
            }

            return convertedDate;
        }
    }
}
