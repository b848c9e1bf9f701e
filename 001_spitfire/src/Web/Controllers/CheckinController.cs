/*
 * Drives the page-by-page check-in flow and keeps all per-visitor state in the ASP.NET session:
 * the current user, the filtered and numbered step list, the last completed step and URL, and a
 * check-in session id. Navigation groups from Workflow are filtered by kiosk settings and cached
 * as CurrentNavigation, which GetStepNumber and GetTotalSteps read. StateChange logs a transition,
 * records the old state as last completed and then redirects. StateCheck resets the id and
 * progress when a flow starts again. Every member needs a current HttpContext with a session.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;

using Spitfire.Domain;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Web.UI;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.Data.Contracts;

namespace Spitfire.Web.Controllers
{
    public class CheckinController
    {

        /// <summary>
        /// When nothing is stored, this returns a new CheckinUser that is not saved back, so
        /// changes to it are lost unless the object is assigned to CurrentUser.
        /// </summary>
        public static CheckinUser CurrentUser
        {
            get
            {
                if (HttpContext.Current.Session["UserInfo"] != null)
                {
                    return (CheckinUser)HttpContext.Current.Session["UserInfo"];
                }
                else
                    return new CheckinUser();
            }
            set
            {
                HttpContext.Current.Session["UserInfo"] = value;
            }
        }

        /// <summary>
        /// This function gets the navigation group and filters it by section settings.
        /// </summary>
        /// <returns>Navigation groups array.</returns>
        private static NavigationGroup[] FilteredNavigationGroup()
        {
            // Group ids 0, 1, 3, 4 and 5 are each dropped when their feature is off. Groups with
            // any other id are always kept. ToList copies the list, so these removals leave
            // Workflow.NavigationGroups itself unchanged.
            KioskSettings kioskSettings = ComponentLocator.Get<IStorage>().Get<KioskSettings>();
            CurrentKiosk currentKiosk = ComponentLocator.Get<IStorage>().Get<CurrentKiosk>();
            var navigationGroup = Workflow.NavigationGroups.ToList();

            if (!kioskSettings.EnableCustomQuestions)
            {
                // FirstOrDefault gives null when no group has the id, and List.Remove(null) then
                // returns false without throwing. Only the first group with a matching id is
                // removed.
                navigationGroup.Remove(navigationGroup.Where(g => g.Id == 4).FirstOrDefault());
            }
            if (!kioskSettings.EnableDemographics)
            {
                navigationGroup.Remove(navigationGroup.Where(g => g.Id == 3).FirstOrDefault());
            }
            if (!kioskSettings.EnableResidency)
            {
                navigationGroup.Remove(navigationGroup.Where(g => g.Id == 5).FirstOrDefault());
            }
            if (!kioskSettings.LanguageSelectionEnabled)
            { 
                navigationGroup.Remove(navigationGroup.Where(g => g.Id == 0).FirstOrDefault());
            }
            // The disclaimer group depends on a text-service lookup for the kiosk's area rather
            // than on a kiosk setting.
            if (!ShowDisclaimer(currentKiosk))
            {
                navigationGroup.Remove(navigationGroup.Where(g => g.Id == 1).FirstOrDefault());
            }

            return navigationGroup.ToArray();
        }

        /// <summary>
        /// This function gets the navigation groups from session or if null then populates it and adds it to session variable 'CurrentNavigation'.
        /// </summary>
        /// <returns>Navigation groups array.</returns>
        private static Dictionary<int, NavigationGroup> CurrentNavigation
        {
            // Built on the first read and then reused from the session, so it reflects the kiosk
            // settings at that time. Keys are positions in filtered order, not group ids. For
            // example, if groups with ids 0 to 5 come in order and ids 0 and 1 are removed, the
            // group with id 2 gets key 0.
            get
            {
                if (HttpContext.Current.Session["CurrentNavigation"] == null)
                {
                    Dictionary<int, NavigationGroup> _currentNavigation = new Dictionary<int, NavigationGroup>();
                    int index = 0;
                    foreach (NavigationGroup _group in FilteredNavigationGroup())
                    {
                        _currentNavigation.Add(index, _group);
                        index++;
                    }

                    HttpContext.Current.Session["CurrentNavigation"] = _currentNavigation;
                }

                return  (Dictionary<int, NavigationGroup>)HttpContext.Current.Session["CurrentNavigation"];
            }
        }

        /// <summary>
        /// This function gets the disclaimer settings and returns the ShowDisclaimer boolean value.
        /// </summary>
        /// <param name="kioskSettings">Currently active kiosk settings.</param>
        /// <returns>True if ShowDisclaimer is true else False.</returns>
        private static bool ShowDisclaimer(CurrentKiosk kioskSettings)
        {
            // Passes the kiosk's area and two fixed arguments of 1, then returns the
            // ShowDisclaimer flag of the result.
            ILocationBasedTextService textService = TrueClarity.Extensibility.ComponentModel.ServiceLocator.Get<ILocationBasedTextService>();
            return textService.GetDisclaimer(kioskSettings.Area, 1, 1).ShowDisclaimer;
        }

        public static void RedirectToGoToReceptionPage(CheckinStateData currentState)
        {
            // StateChange uses only the URL of the new state. The URL comes from appSettings, or
            // from the built-in page when the key is absent.
            StateChange(currentState, new CheckinStateData() { State = CheckinState.Reception, URL = ConfigurationManager.AppSettings["ReceptionDeskPage"] ?? "~/ReceptionDesk.aspx" });
        }

        public static void RedirectToStartPage(CheckinStateData currentState)
        {
            CheckinStateData checkinStateData = new CheckinStateData() { State = CheckinState.Reception, URL = ConfigurationManager.AppSettings["StartPage"] ?? "~/LanguageStart.aspx" };

            CurrentKiosk currentKiosk = ComponentLocator.Get<IStorage>().Get<CurrentKiosk>();
            // Kiosks that are not site kiosks start at the gender page instead of the language
            // page.
            if (!currentKiosk.IsSiteKiosk)
            {
                checkinStateData = new CheckinStateData() { State = CheckinState.Gender, URL = ConfigurationManager.AppSettings["GenderPage"] ?? "~/Gender.aspx" };
            }
            StateChange(currentState, checkinStateData);
        }

        public static int GetStepNumber(CheckinStateData state)
        {
            return GetStepNumber(state, -1);
        }

        /// <summary>
        /// Returns the key of the first group whose Urls contain the lower-cased execution path, or
        /// 0 when no group matches. Contains compares exactly, so a request for "/Gender.aspx"
        /// matches only a stored "/gender.aspx".
        /// </summary>
        public static int GetStepNumber(CheckinStateData state, int maxStep)
        {
            string currentExecutionFilePath = HttpContext.Current.Request.CurrentExecutionFilePath.ToLowerInvariant();
            foreach (KeyValuePair<int, NavigationGroup> _group in CurrentNavigation)
            {
                if (_group.Value.Urls.Contains(currentExecutionFilePath))
                {
                    return _group.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keys start at 0, so this is the highest key: five groups give 4, and no groups give -1.
        /// </summary>
        public static int GetTotalSteps()
        {
            return CurrentNavigation.Count() - 1;
        }

        /// <summary>
        /// This function gets count of disabled/excluded groups kiosk is supposed to show.
        /// </summary>
        /// <returns>Index of groups excluded.</returns>
        private static int GetExcludedGroups()
        {
            // Counts how many of these four flags are off. For example, residency and demographics
            // off gives 2. The disclaimer is not counted.
            KioskSettings kioskSettings = ComponentLocator.Get<IStorage>().Get<KioskSettings>();
            int excludedGroups = 0;
            excludedGroups = CheckEnabled(excludedGroups, kioskSettings.EnableResidency);
            excludedGroups = CheckEnabled(excludedGroups, kioskSettings.EnableDemographics);
            excludedGroups = CheckEnabled(excludedGroups, kioskSettings.EnableCustomQuestions);
            excludedGroups = CheckEnabled(excludedGroups, kioskSettings.LanguageSelectionEnabled);
            return excludedGroups;
        }

        /// <summary>
        /// This function increments ExcludedGroups by 1 based on isEnabled
        /// </summary>
        /// <param name="excludedGroups">Count of groups excluded/disabled.</param>
        /// <param name="isEnabled">Boolean value to determine if group is enabled or disabled.</param>
        /// <returns>Sum of excludedGroups and value of isEnabled boolean.</returns>
        private static int CheckEnabled(int excludedGroups, bool isEnabled)
        {
            if (!isEnabled)
            {
                excludedGroups += 1;
            }
            return excludedGroups;
        }

        public static void StateChange(CheckinStateData oldStateURL, CheckinStateData newStateURL)
        {
            StateChange(oldStateURL, newStateURL, false);
        }

        /// <summary>
        /// Order matters here. The logger receives the previous last-completed values before
        /// UpdateLastCompletedState overwrites them. With nextStageIsSameStepNumber, the caller's
        /// StepNo is decremented first, so the stored step is one lower. Response.Redirect ends the
        /// response, so code after this call does not run.
        /// </summary>
        public static void StateChange(CheckinStateData oldStateURL, CheckinStateData newStateURL, bool nextStageIsSameStepNumber)
        {
            LoggingManager.Current.SetStates(oldStateURL, new CheckinStateData() { State = CheckinController.GetLastCompletedState(), URL = CheckinController.GetLastCompletedUrl() });
            if (nextStageIsSameStepNumber)
                oldStateURL.StepNo--;
            UpdateLastCompletedState(oldStateURL);
            HttpContext.Current.Response.Redirect(newStateURL.URL);
        }

        public static void StateCheck(CheckinStateData currentState)
        {
            CurrentKiosk currentKiosk = ComponentLocator.Get<IStorage>().Get<CurrentKiosk>();
            var childStateThatCanBeFirst =
                // Always true.
                currentState.State == CheckinState.LanguageSelect
                // True in B mode.
                || (!currentKiosk.IsSiteKiosk && currentState.State == CheckinState.Gender);
            // In B mode the checkin session is reset after gender, so a new session id is created for each patient.
            if (childStateThatCanBeFirst)
            {
                // Starting a flow clears the id and progress, then records the starting state as
                // the last one completed.
                ResetCheckinSessionId();
                UpdateLastCompletedState(new CheckinStateData() { State = currentState.State });
            }
            else if (!CurrentUser.LetterRoute)
            {
                int lastCompletedState = DataGuard.GetSafeValue(HttpContext.Current.Session["LastCompletedState"], -1);
            }
        }

        public static void UpdateLastCompletedState(CheckinStateData currentState)
        {
            // Stores StepNo, not State, under "LastCompletedState". GetLastCompletedState later
            // reads that number back as a CheckinState.
            HttpContext.Current.Session["LastCompletedState"] = currentState.StepNo;
            HttpContext.Current.Session["LastCompletedUrl"] = currentState.URL;
        }

        public static CheckinState GetLastCompletedState()
        {
            int stepNo = DataGuard.GetSafeValue(HttpContext.Current.Session["LastCompletedState"], -1);
            // Enum.Parse accepts numeric text, so -1, the value when nothing is stored, or any
            // other undefined number becomes a CheckinState holding that raw value rather than
            // throwing.
            return (CheckinState)Enum.Parse(typeof(CheckinState), stepNo.ToString());
        }

        public static string GetLastCompletedUrl()
        {
            string url = DataGuard.GetSafeValue<string>(HttpContext.Current.Session["LastCompletedUrl"], null);
            return url;
        }

        public static Guid GetCheckinSessionId()
        {
            return CheckinSessionId;
        }

        public static void ResetCheckinSessionId()
        {
            // This forces a new session Id to be generated on the next query.
            CheckinSessionId = Guid.Empty;
            
            HttpContext.Current.Session["LastCompletedState"] = null;
            HttpContext.Current.Session["LastCompletedUrl"] = null;
        }

        private static Guid CheckinSessionId
        {
            // A missing id, or a stored Guid.Empty left by ResetCheckinSessionId, is replaced by a
            // new Guid that is saved. The id then stays the same for the session until it is
            // reset.
            get
            {
                var foundSessionId = HttpContext.Current.Session["CheckinSessionId"];
                var retVal = Guid.Empty;
                if (foundSessionId != null)
                {
                    retVal = (Guid)foundSessionId;
                }

                if (retVal == Guid.Empty)
                {
                    retVal = Guid.NewGuid();
                    HttpContext.Current.Session["CheckinSessionId"] = retVal;
                }

                return retVal;
            }
            set
            {
                HttpContext.Current.Session["CheckinSessionId"] = value;
            }
        }
    }
}
