/*
 * Pairs a localized text resource key with an image URL.
 */
namespace Spitfire.Domain
{
    public class FinishPageContent
    {
        public string TextResourceKey { get; set; }
        public string ImageUrl { get; set; }
    }
}
