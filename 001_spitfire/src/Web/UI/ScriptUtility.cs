using System;
using System.Web.UI;

namespace Spitfire.Web.UI
{
    public static class ScriptUtility
    {
        /// <summary>
        /// Must match the namespace-and-folder prefix of the embedded script resources.
        /// </summary>
        private const string ScriptRootName = "Spitfire.Web.UI.Scripts.";
        internal const string JqueryScriptName = ScriptRootName + "jquery-1.3.2.min.js";
        internal const string JquerySetSelectionScriptName = ScriptRootName + "jquery-setselection.js";
        internal const string JqueryDbjSoundScriptName = ScriptRootName + "jquery-dbj-sound.js";
        internal const string SwfObjectScriptName = ScriptRootName + "swfobject.js";

        /// <summary>
        /// Registers the embedded jquery library with the page.
        /// </summary>
        /// <param name="page">The page.</param>
        public static void RegisterJquery(Page page)
        {
            ScriptManager.RegisterClientScriptResource(page, typeof(ScriptUtility), JqueryScriptName);
        }

        /// <summary>
        /// Registers an only focus control with the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        public static void RegisterOnlyFocusControl(Control control)
        {
            // jQuery is registered before the set-selection plugin so the plugin loads after it.
            RegisterJquery(control.Page);
            ScriptManager.RegisterClientScriptResource(control.Page, typeof(ScriptUtility), JquerySetSelectionScriptName);

            // On blur, after 500 ms the control takes focus back and puts the cursor at the end,
            // so focus can't stay elsewhere. delay and setCursorPositionEnd must come from the
            // loaded scripts.
            string script = @"$(""#" + control.ClientID + @""").focus().blur(function(){$(this).delay(500, function(){$(this).focus().setCursorPositionEnd();})});";

            // The key is fixed, so with the same type and key only the first registration per page
            // runs; a second control on that page gets no focus script.
            ScriptManager.RegisterStartupScript(control.Page, typeof(ScriptUtility), "RegisterOnlyFocusControl",
                                                WrapInJqueryDocumentReady(script), true);
        }

        /// <summary>
        /// Wraps the given script within a jquery doc ready event.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <returns>The wrapped script.</returns>
        public static string WrapInJqueryDocumentReady(string script)
        {
            // Doubled braces are literal braces in string.Format: "x();" becomes
            // "$(document).ready(function(){x();});".
            return string.Format("$(document).ready(function(){{{0}}});", script);
        }


        /// <summary>
        /// Registers the embedded jquery sound plugin with the page.
        /// </summary>
        /// <param name="page">The page.</param>
        public static void RegisterJqueryDbjSound(Page page)
        {
            ScriptManager.RegisterClientScriptResource(page, typeof(ScriptUtility), JqueryDbjSoundScriptName);
        }

        /// <summary>
        /// Registers the embedded SWF object library with the page.
        /// </summary>
        /// <param name="page">The page.</param>
        public static void RegisterSwfObject(Page page)
        {
            ScriptManager.RegisterClientScriptResource(page, typeof(ScriptUtility), SwfObjectScriptName);
        }

        /// <summary>
        /// Wires up a linkbutton to play a sound when its clicked.
        /// </summary>
        /// <param name="button">The button.</param>
        /// <param name="soundUrl">The sound URL.</param>
        /// <param name="soundLink">The sound link placeholder.</param>
        public static void RegisterClickSound(System.Web.UI.WebControls.LinkButton button, string soundUrl,
                                              System.Web.UI.WebControls.PlaceHolder soundLink)
        {
            ScriptUtility.RegisterJqueryDbjSound(button.Page);

            int index = button.Page.Controls.IndexOf(button);

            var sound = new System.Web.UI.WebControls.HyperLink();
            // The sound link's ID is based on the button's ClientID, e.g. "btn" gives "btn_sound".
            sound.ID = button.ClientID + "_sound";
            sound.NavigateUrl = soundUrl;
            // Hidden; the link only carries the sound URL for the sound plugin.
            sound.Style.Add(HtmlTextWriterStyle.Display, "none");

            // The link is added before sound.ClientID is read below, so that ID reflects the
            // placeholder's naming container.
            soundLink.Controls.Add(sound);

            // The play call is prepended, so the sound starts before any existing client-click
            // script runs.
            button.OnClientClick = "javascript:$.dbj_sound.play('#" + sound.ClientID + "');" + button.OnClientClick;
        }

    }
}
