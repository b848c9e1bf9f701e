/*
 * Label that, just before rendering, switches to the "largeFont" CSS class when its text is short
 * enough. The limit comes from the MaxStringLength.FinalPage setting, with 20 used when DataGuard
 * resolves no value. Longer text keeps whatever CssClass was already set.
 */
using System;
using System.Configuration;
using System.Data.Common;
using System.Web.UI.WebControls;
using Microsoft.Practices.EnterpriseLibrary.Data;
using TrueClarity.Data.Common;

namespace Spitfire.Web.UI
{
    public class AutosizeLabel : Label
    {
        private void SetFieldFontSize()
        {
            // The setting is read again on every pre-render, so a changed limit applies on the
            // next page render.
            int maxStringLength = DataGuard.GetSafeValue(ConfigurationManager.AppSettings["MaxStringLength.FinalPage"], 20);
            // The comparison is inclusive: with the limit of 20, a 20-character text gets the
            // large font and a 21-character text does not.
            if (Text.Length <= maxStringLength)
            {
                this.CssClass = "largeFont";
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            // The base handler runs first, and the class is set afterwards but still before
            // rendering, so it takes effect in this render.
            base.OnPreRender(e);
            SetFieldFontSize();
        }
    }
}
