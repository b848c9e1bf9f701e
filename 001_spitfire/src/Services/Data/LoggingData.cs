/*
 * Carries one check-in log entry: the session, current and previous state and URL, the action and
 * its input, a creation time, and optional kiosk, area and clinic codes.
 */
using System;

namespace Spitfire.Services.Data
{
    public class LoggingData
    {
        public Guid CheckinSessionId { get; set; }
        public CheckinState CurrentState { get; set; }
        public string CurrentUrl { get; set; }
        public CheckinAction Action { get; set; }
        public string DataInput { get; set; }
        public CheckinState PreviousState { get; set; }
        public string PreviousUrl { get; set; }
        /// <summary>
        /// Left at DateTime.MinValue, LoggingService uses the current time instead.
        /// </summary>
        public DateTime DateCreated { get; set; }
        public string KioskCode { get; set; }
        public string AreaCode { get; set; }
        public string ClinicCode { get; set; }
    }
}
