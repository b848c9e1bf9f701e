using System;
using System.Web.UI;

namespace Spitfire.Web.UI
{
    /// <summary>
    /// The ScriptReference control injects a reference to a given .js file into the 
    /// head section of the parent html page.
    /// </summary>
    public class ScriptReference : Control
    {
        public String ScriptPath
        {
            get
            {
                // Kept in ViewState so the path survives postbacks; it is empty when never set.
                return (ViewState["ScriptPath"] ?? string.Empty).ToString();
            }

            set
            {
                ViewState["ScriptPath"] = value;
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Writes the tag where the control sits in the markup, with ResolveUrl resolving "~/"
            // paths against the application root.
            writer.Write(String.Format("<script type=\"text/javascript\" src=\"{0}\"></script>", ResolveUrl(ScriptPath)));
        }
    }
}
