/*
 * Renders the control's children inside a div that carries the control's ClientID and is hidden
 * with display:none while IsHidden is set.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Spitfire.Web.UI
{
    /// <summary>
    /// Arbitrary item that allows us to specify a template for this control.
    /// </summary>
    public class BarcodeScannerItem : System.Web.UI.Control, INamingContainer
    {
        /// <summary>
        /// Held in a plain field, not ViewState, so it does not persist across requests on its own.
        /// </summary>
        private bool _isHidden;
        
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.IsHidden)
            {
                // Style and id attributes must be added before RenderBeginTag so that they land on
                // the div.
                writer.AddStyleAttribute("display", "none");
            }
            writer.AddAttribute("id", ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            base.Render(writer);
            writer.RenderEndTag();
        }

        internal bool IsHidden
        {
            get
            {
                return _isHidden;
            }
            set
            {
                _isHidden = value;
            }
        }
    }
}
