/*
 * Fetches kiosk text tied to a location: typed text for a user, plus an area's message and image,
 * a disclaimer and an interrupt, each keyed by kiosk area, language id and country id.
 */
using Spitfire.Services.Data;
using Spitfire.Components.Localization;
using Spitfire.Domain;

namespace Spitfire.Services.Contracts
{
    public interface ILocationBasedTextService
    {
        /// <summary>
        /// The clinic location service, the localization component and the current kiosk are passed
        /// in as arguments, together with integer language and country ids and the text type.
        /// </summary>
        LocationBasedText Get(IClinicLocationService clinicLocationService, UserData user, int language, int country, LocationBasedTextType type, ILocalizationComponent localization, CurrentKiosk kiosk);
        LocationBasedText GetAreaMessageAndImage(string kioskArea, int languageId, int countryId);
        Disclaimer GetDisclaimer(string kioskArea, int languageId, int countryId);
        Interrupt GetInterrupt(string kioskArea, int languageId, int countryId, UserData user);

    }
}
