using Spitfire.Services.Data;

namespace Spitfire.Web.UI
{
    /// <summary>
    /// Implement this interface in all the "state pages" on the kiosk to allow us
    /// to dynamically fire off the correct event handlers.
    /// </summary>
    public interface StatePage
    {
        /// <summary>
        /// The current state that this page represents.
        /// </summary>
        CheckinStateData CurrentState();
        /// <summary>
        /// The next state to transition the kiosk to. 
        /// </summary>
        CheckinStateData NextState();
    }
}
