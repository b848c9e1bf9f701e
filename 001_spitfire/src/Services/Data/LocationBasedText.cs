/*
 * Carries a message, extra information and an image URL as text.
 */
namespace Spitfire.Services.Data
{
    public class LocationBasedText
    {
        public string Message { get; set; }
        public string AdditionalInformation { get; set; }
        public string ImageUrl { get; set; }
    }
}
