/*
 * Embeds a Flash movie with the SWFObject script and renders a div holding a fallback image that
 * the script targets. All settings live in ViewState, so they are kept across postbacks and can
 * come from themes. String settings default to "", and FlashId defaults to "flashcontent".
 * OnPreRender registers the script library and a startup script for this control. Render writes
 * the div whose id the script writes into.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Spitfire.Web.UI
{
    [Themeable(true)]
    public class FlashPlaceholder : Control
    {
        [Themeable(true)]
        public string FlashPath
        {
            get
            {
                return (string)ViewState["FlashPath"] ?? "";
            }

            set
            {
                ViewState["FlashPath"] = value;
            }
        }

        [Themeable(true)]
        public string ImagePath
        {
            get
            {
                return (string)ViewState["ImagePath"] ?? "";
            }

            set
            {
                ViewState["ImagePath"] = value;
            }
        }


        [Themeable(true)]
        public string CssClass
        {
            get
            {
                return (string)ViewState["CssClass"] ?? "";
            }

            set
            {
                ViewState["CssClass"] = value;
            }
        }

        [Themeable(true)]
        public string FlashVersion
        {
            get
            {
                return (string)ViewState["FlashVersion"] ?? "";
            }

            set
            {
                ViewState["FlashVersion"] = value;
            }
        }

        [Themeable(true)]
        public string FlashId
        {
            get
            {
                return (string)ViewState["FlashId"] ?? "flashcontent";
            }

            set
            {
                ViewState["FlashId"] = value;
            }
        }

        [Themeable(true)]
        public Unit Width
        {
            get
            {
                // An unset Width or Height is an empty Unit, which formats as empty text inside
                // the script.
                object W = ViewState["Width"];
                return ((W == null) ? new Unit() : (Unit)W);
            }

            set
            {
                ViewState["Width"] = value;
            }
        }

        [Themeable(true)]
        public Unit Height
        {
            get
            {
                object H = ViewState["Height"];
                return ((H == null) ? new Unit() : (Unit)H);
            }

            set
            {
                ViewState["Height"] = value;
            }
        }

        [Themeable(true)]
        public string ImageAltText {
            get
            {
                return (string)ViewState["ImageAltText"] ?? "";
            }

            set
            {
                ViewState["ImageAltText"] = value;
            }
        }

        [Themeable(true)]
        public string ImageCssClass {
            get
            {
                return (string)ViewState["ImageCssClass"] ?? "";
            }

            set
            {
                ViewState["ImageCssClass"] = value;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            ScriptUtility.RegisterSwfObject(Page);

            // Placeholders: {0} is the movie URL, {1} the Version query value, {2} the id of the
            // target element, {3} and {4} the width and height, and {5} the movie's folder, passed
            // as the "base" parameter.
            string flashObjectScript = @"var so = new SWFObject(""{0}?Version={1}"", ""sotester"", ""{3}"", ""{4}"", ""9"", ""White"");
	                    so.addParam(""wmode"", ""transparent"");
                        so.addParam(""base"", ""{5}"");
	                    so.write(""{2}"");";

            // {5} is the resolved path up to, but not including, its last '/'. For example,
            // "/app/flash/intro.swf" gives "/app/flash". With no '/', LastIndexOf returns -1,
            // Math.Max turns it into 0, and the base is "".
            flashObjectScript = string.Format(flashObjectScript, ResolveUrl(FlashPath), FlashVersion, FlashId, Width, Height, ResolveUrl(FlashPath).Substring(0, Math.Max(ResolveUrl(FlashPath).LastIndexOf('/'), 0)));

            // Keying by ClientID lets several placeholders on one page each register their own
            // script. The final true makes ScriptManager add the script tags.
            ScriptManager.RegisterStartupScript(this, typeof(FlashPlaceholder), "SwfObjectReg" + ClientID, flashObjectScript, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The div id must equal FlashId, because the startup script writes the movie into the
            // element with that id.
            writer.AddAttribute(HtmlTextWriterAttribute.Id, FlashId);
            writer.AddAttribute(HtmlTextWriterAttribute.Class, CssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Style, "text-align:right; z-index:1;");
            writer.RenderBeginTag(HtmlTextWriterTag.Div); //begin content div

            // The image inside the div is the content shown when the movie is not written.
            writer.AddAttribute(HtmlTextWriterAttribute.Src, ResolveUrl(ImagePath));
            writer.AddAttribute(HtmlTextWriterAttribute.Class, ImageCssClass);
            writer.AddAttribute(HtmlTextWriterAttribute.Alt, ImageAltText);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();

            writer.RenderEndTag(); //end content div         
        }
    }
}
