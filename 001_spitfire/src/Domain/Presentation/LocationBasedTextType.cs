/*
 * Kinds of location-based text requested from ILocationBasedTextService.Get.
 */
namespace Spitfire.Services.Data
{
    public enum LocationBasedTextType
    {
        Reception = 0,
        SecondCheckIn = 1,
        Demographic = 2,
    }
}
