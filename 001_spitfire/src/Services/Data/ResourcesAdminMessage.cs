/*
 * Carries an outcome as an error flag, message text and an Exception.
 */
namespace Spitfire.Services.Data
{
    using System;

    public class ResourcesAdminMessage
    {
        public bool Error { get; set; }

        public string Message { get; set; }

        public Exception ErrorException { get; set; }
    }
}
