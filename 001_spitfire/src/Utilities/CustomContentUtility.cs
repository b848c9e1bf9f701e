/*
 * Returns the pixel size of an image given by a site-relative URL, or null when the file does not
 * exist.
 */
using System.Web;
using System.IO;
using System.Drawing;

namespace Spitfire.Utilities
{
    public static class CustomContentUtility
    {
        public static Size? GetSizeFromImage(string imageUrl)
        {
            // This needs a current HTTP request, because HttpContext.Current is read here.
            string path = HttpContext.Current.Server.MapPath(imageUrl);

            if (!File.Exists(path))
            {
                return null;
            }

            // The Size is a struct copied out of the image, so it is still valid after the using
            // block disposes the image.
            using (Image img = Image.FromFile(path))
            {
                if (img != null)
                {
                    return img.Size;
                }
            }

            return null;
        }
    }
}
