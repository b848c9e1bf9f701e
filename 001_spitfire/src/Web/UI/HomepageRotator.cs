/*
 * Renders a div of img tags for a client-side fade slideshow. The images are the jpg, gif, png and
 * jpeg files under ImagesPath, or under a subfolder named for the kiosk's area when that folder
 * exists. The file list is built once per cache key, kept in the ASP.NET cache, and also held in a
 * field for the life of the control. OnPreRender registers a startup script that runs the jQuery
 * cycle plugin on elements with class slideshow, and Render writes the matching markup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Spitfire.Domain;
using Spitfire.Web.UI.Dependency;
using TrueClarity.Extensibility.Data;

namespace Spitfire.Web.UI
{
    [Themeable(true)]
    public class HomepageRotator : DependencyControl
    {
        /// <summary>
        /// Images and its cache key read this kiosk's area, so it must be set before Render runs.
        /// </summary>
        [Storage]
        protected CurrentKiosk _kiosk;

        [Themeable(true)]
        public string ImagesPath
        {
            // Unset view-state entries fall back to empty rather than null, here and in the
            // properties below.
            get { return (string)(ViewState["ImagesPath"] ?? string.Empty); }
            set { ViewState["ImagesPath"] = value; }
        }

        [Themeable(true)]
        public string CssClass
        {
            get { return (string)(ViewState["CssClass"] ?? string.Empty); }
            set { ViewState["CssClass"] = value; }
        }

        [Themeable(true)]
        public string AlternateText
        {
            get { return (string)(ViewState["AlternateText"] ?? string.Empty); }
            set { ViewState["AlternateText"] = value; }
        }

        [Themeable(true)]
        public Unit Width
        {
            // Unit.Empty means no width attribute is rendered on the images.
            get { return (Unit)(ViewState["Width"] ?? Unit.Empty); }
            set { ViewState["Width"] = value; }
        }

        [Themeable(true)]
        public Unit Height
        {
            get { return (Unit)(ViewState["Height"] ?? Unit.Empty); }
            set { ViewState["Height"] = value; }
        }

        /// <summary>
        /// Per-instance copy of the list, so each control reads the cache at most once.
        /// </summary>
        private List<string> _images;

        private List<string> Images
        {
            get
            {
                // The key is per area, e.g. area North gives
                // "Spitfire.HomepageRotatorImages.Area=North"; kiosks without an area share the
                // plain key.
                var key = string.Format("Spitfire.HomepageRotatorImages{0}", _kiosk.HasArea ? string.Format(".Area={0}", _kiosk.Area) : "");

                if (_images == null)
                {
                    _images = HttpContext.Current.Cache[key] as List<string>;

                    if (_images == null)
                    {
                        var appRoot = HttpContext.Current.Server.MapPath("~/");

                        _images = new List<string>();

                        var area = "";

                        // When the area folder is missing the root images folder is listed, but
                        // the list is still cached under the area's key.
                        if (_kiosk.HasArea && Directory.Exists(string.Format("{0}/{1}", HttpContext.Current.Server.MapPath(ImagesPath), _kiosk.Area)))
                        {
                            area = string.Format("/{0}", _kiosk.Area);
                        }

                        foreach (var pattern in new[] { "*.jpg", "*.gif", "*.png", "*.jpeg" })
                        {
                            // Files are listed one pattern at a time, so all jpgs come before
                            // gifs, then pngs, then jpegs; GetFiles throws if the folder does not
                            // exist.
                            var files = new DirectoryInfo(string.Format("{0}{1}", HttpContext.Current.Server.MapPath(ImagesPath), area)).GetFiles(pattern);

                            // Turns each physical path into a site-relative URL by removing the
                            // application root and flipping backslashes, e.g. C:\site\images\a.jpg
                            // with root C:\site\ becomes /images/a.jpg.
                            foreach (var image in files.Select(f => string.Format("/{0}", f.FullName.Replace(appRoot, string.Empty).Replace("\\", "/"))).ToArray())
                            {
                                _images.Add(image);
                            }
                        }

                        // No expiry or file dependency is set, so new images are not picked up
                        // until the entry leaves the cache.
                        HttpContext.Current.Cache[key] = _images;
                    }
                }

                return _images;
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // Targets every element with class slideshow on the page, the class Render gives this
            // control's div.
            var script = "$(document).ready(function() {$('.slideshow').cycle({fx: 'fade'});});";

            // A fixed type and key mean several rotators on one page add the script only once.
            ScriptManager.RegisterStartupScript(this, typeof(HomepageRotator), "rotatorStartup", script, true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Class, string.Format("slideshow {0}", CssClass));
            writer.RenderBeginTag(HtmlTextWriterTag.Div);

            foreach (var image in Images)
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, image);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, AlternateText);

                if (Width != Unit.Empty)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Width, Width.ToString());
                }

                if (Height != Unit.Empty)
                {
                    writer.AddAttribute(HtmlTextWriterAttribute.Height, Height.ToString());
                }

                // Attributes queued by AddAttribute apply to this next begin tag, so each image's
                // attributes must be added just before it.
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }

            writer.RenderEndTag();
        }
    }
}
