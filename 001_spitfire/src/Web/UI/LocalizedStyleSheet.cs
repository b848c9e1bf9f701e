/*
 * Renders up to two stylesheet link tags, one for the current country and one for the current
 * language. Each tag is emitted only when that storage object names a stylesheet. The country
 * sheet comes first, so on equal specificity the language sheet's rules win.
 */
using System;
using System.Web.UI;
using Spitfire.Web.UI.Dependency;
using TrueClarity.Extensibility.Data;

namespace Spitfire.Web.UI
{
    public class LocalizedStyleSheet: DependencyControl
    {
        /// <summary>
        /// Gets or sets the storage object to obtain.
        /// </summary>
        /// <value>The storage.</value>
        [Storage(EventDependency = "CountryChanged")]
        protected Spitfire.Domain.CurrentCountry _country;

        [Storage(EventDependency = "LanguageChanged")]
        protected Spitfire.Domain.CurrentLanguage _language;

        protected override void Render(HtmlTextWriter writer)
        {
            // A null or empty StyleSheet emits nothing, but _country.Country itself must not be
            // null or this throws NullReferenceException.
            if (!String.IsNullOrEmpty(_country.Country.StyleSheet))
            {                
                writer.AddAttribute(HtmlTextWriterAttribute.Rel, "stylesheet");
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
                // ResolveUrl turns an app-relative path such as "~/css/site.css" into one rooted
                // at the application's virtual path.
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveUrl(_country.Country.StyleSheet));
                // Attributes added above are written onto this tag; RenderEndTag then closes it.
                writer.RenderBeginTag(HtmlTextWriterTag.Link);
                writer.RenderEndTag();
            }

            // Same rule as the country sheet: _language.Language must not be null.
            if (!String.IsNullOrEmpty(_language.Language.StyleSheet))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Rel, "stylesheet");
                writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/css");
                writer.AddAttribute(HtmlTextWriterAttribute.Href, ResolveUrl(_language.Language.StyleSheet));
                writer.RenderBeginTag(HtmlTextWriterTag.Link);
                writer.RenderEndTag();
            }
        }
    }
}
