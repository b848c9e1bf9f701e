using System.Configuration;
namespace Spitfire.Configuration
{
    /// <summary>
    /// Holds the maximum Height and Width of Kiosk Images. 
    /// Used to restict the overall filesize of images used.
    /// </summary>
    public class KioskConfigurationImageElement : ConfigurationElement
    {
        /// <summary>
        /// These names are both the config attribute names and the indexer keys, so the two must
        /// stay identical.
        /// </summary>
        private const string _imageWidth = "imageWidth";
        private const string _imageHeight = "imageHeight";

        /// <summary>
        /// A missing attribute reads as 0. No validator or range check applies, so callers must
        /// handle 0 and negative values themselves.
        /// </summary>
        [ConfigurationProperty(_imageWidth, DefaultValue = 0)]
        public int ImageWidth
        {
            get
            {
                // The indexer returns a boxed int. The cast unboxes it and throws if the stored
                // type is ever not int.
                return (int)base[_imageWidth];
            }
        }

        [ConfigurationProperty(_imageHeight, DefaultValue = 0)]
        public int ImageHeight
        {
            get
            {
                return (int)base[_imageHeight];
            }
        }
    }
}
