/*
 * Page control that records at most one check-in log entry per request and writes it through the
 * logging service. OnInit registers the control in the request items so other code can reach it
 * through Current. Log prepares the entry. SetStates, Commit or OnPreRender writes it, whichever
 * comes first. Render emits no markup.
 */
using System;
using System.Web;
using System.Web.UI;

using Spitfire.Domain;
using Spitfire.Services.Data;
using Spitfire.Services.Contracts;

using Spitfire.Web.UI.Dependency;
using Spitfire.Web.Controllers;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Web.UI
{
    public class LoggingManager : DependencyControl
    {
        /// <summary>
        /// Set only after a successful write. Together with the null check in CommitLog, this keeps
        /// the entry from being written twice.
        /// </summary>
        private bool _logged = false;
        private LoggingData _loggingData = null;

        private UserData _user = null;

        /// <summary>
        /// Supplies the area and kiosk codes stored with each entry.
        /// </summary>
        [TrueClarity.Extensibility.Data.Storage] protected CurrentKiosk _kiosk;
        [Locator] protected IUserService _userService;


        protected override void OnInit(EventArgs e)
        {
            // Base init runs first, so the injector has handled this control before it becomes
            // reachable through Current.
            base.OnInit(e);
            Current = this;
        }

        protected override void OnPreRender(EventArgs e)
        {
            // Writes a pending entry if nobody committed it earlier. Nothing happens when Log was
            // never called.
            CommitLog();
            base.OnPreRender(e);
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
                             
        public void Log(CheckinStateData state, CheckinAction action)
        {
            Log(state, action, null);
        }
        public void Log(CheckinStateData state, CheckinAction action, string input)
        {
            // Before the commit, each call replaces the pending entry. Once it is written, any
            // further call throws.
            if (!_logged)
            {
                _loggingData = new LoggingData();
                _loggingData.CheckinSessionId = CheckinController.GetCheckinSessionId();
                _loggingData.CurrentState = state.State;
                _loggingData.CurrentUrl = state.URL;
                // The previous state and URL come from the controller's last completed step, not
                // from this request.
                _loggingData.PreviousState = CheckinController.GetLastCompletedState();
                _loggingData.PreviousUrl = CheckinController.GetLastCompletedUrl();

                _loggingData.Action = action;
                _loggingData.DataInput = input;
                _loggingData.AreaCode = _kiosk.Area;
                _loggingData.KioskCode = _kiosk.KioskId;
                // Reading CurrentUser may load the user on this first use. A null user leaves the
                // clinic code empty.
                _loggingData.ClinicCode = CurrentUser != null ? CurrentUser.Clinic : string.Empty;
            }
            else
            {
                throw new Exception("A log entry has already been made for this request");
            }
        }
        public void SetStates(CheckinStateData currentState, CheckinStateData previousState)
        {
            // Does nothing when Log was not called. Otherwise it overwrites both states and writes
            // at once, so a later Log in the same request throws.
            if (_loggingData != null)
            {
                _loggingData.CurrentState = currentState.State;
                _loggingData.CurrentUrl = currentState.URL;
                _loggingData.PreviousState = previousState.State;
                _loggingData.PreviousUrl = previousState.URL;

                CommitLog();
            }
        }

        public void Commit()
        {
            CommitLog();
        }

        private UserData CurrentUser
        {
            get
            {

                // The user is cached on this control, so the lookup runs at most once per request.
                if (_user == null)
                {

                    CheckinUser cUser = CheckinController.CurrentUser;
                    // On the barcode letter route, the user comes from the "BarcodeUser" session
                    // entry. Otherwise it is fetched together with its appointment through the
                    // user service.
                    if (cUser.BarcodeAccepted && cUser.LetterRoute)
                    {
                        _user = (UserData)HttpContext.Current.Session["BarcodeUser"];
                    }
                    else
                    {
                        _user = _userService.GetUserWithAppointment(CheckinController.CurrentUser);
                    }
                }
                return _user;
            }
        }

        private void CommitLog()
        {
            // Writes only if there is an entry and it has not been written yet. After that, all
            // calls to this method do nothing.
            if (!_logged && _loggingData != null)
            {
                ILoggingService loggingService = ServiceLocator.GetService<ILoggingService>();
                loggingService.AddLoggingData(_loggingData);

                _logged = true;
            }
        }

        public static LoggingManager Current
        {
            get
            {
                // The instance lives in HttpContext.Items and is scoped to the current request.
                // Reading it before any LoggingManager's OnInit has run throws.
                LoggingManager loggingManager = HttpContext.Current.Items["LoggingManager"] as LoggingManager;
                if (loggingManager == null)
                {
                    throw new Exception("There is no LoggingManager control on the current page. This operation requires that a logging manager is available");
                }
                return loggingManager;
            }
            private set
            {
                HttpContext.Current.Items["LoggingManager"] = value;
            }
        }
    }
}
