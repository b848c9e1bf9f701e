/*
 * Looks up kiosk text, images, disclaimers and interrupt messages by calling stored procedures
 * through SqlManager and shaping the first result row into domain objects. Each public method
 * builds its own manager and procedure, fills the parameters and runs it as a table. When no rows
 * come back, it falls back to an object holding empty strings. Get chooses between database text
 * for kiosks with a configured area and localized resources tied to the appointment's clinic
 * location, then picks fields by the requested text type. ExtractValue reads the first row and
 * turns database nulls into null strings.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Spitfire.Domain;
using Spitfire.Services.Contracts;
using Spitfire.Sql;
using Spitfire.Services.Data;
using Spitfire.Components.Localization;

namespace Spitfire.Services.Implementations
{
    public class LocationBasedTextService : ILocationBasedTextService
    {
        /// <summary>
        /// Gives reception text for an area, language and country without needing a user.
        /// AdditionalInformation is always empty here.
        /// </summary>
        public LocationBasedText GetAreaMessageAndImage(string kioskArea, int languageId, int countryId)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("checkin_getReceptionMessageAndImage");

            proc["@AreaCode"] = kioskArea;
            proc["@LanguageCode"] = languageId;
            proc["@CountryCode"] = countryId;

            var data = proc.ExecuteTable().AsEnumerable();

            // Only the first returned row is read, and any further rows are ignored.
            if (data.Any())
            {
                return new LocationBasedText
                {
                    Message = ExtractValue(data, "ReceptionMessage"),
                    AdditionalInformation = "",
                    ImageUrl = ExtractValue(data, "ReceptionImage")
                };
            }

            // This fallback leaves AdditionalInformation unset, so it is null, while the found
            // case sets it to an empty string.
            return new LocationBasedText
            {
                Message = string.Empty,
                ImageUrl = string.Empty
            };
        }

        /// <summary>
        /// Returns text only for a user with a positive ID. Otherwise, or when no branch below
        /// returns, the empty fallback at the end is used.
        /// </summary>
        public LocationBasedText Get(IClinicLocationService clinicLocationService, UserData user, int language, int country, LocationBasedTextType type, ILocalizationComponent localization, CurrentKiosk kiosk)
        {
            if(user != null && user.ID > 0)
            {
                // A kiosk with an area gets database text chosen by the user's clinic, the area,
                // the appointment time, the language and the country. The location branch below is
                // tried only when the area is empty.
                if (!string.IsNullOrEmpty(kiosk.Area))
                {
                    SqlManager sqlManager = new SqlManager();
                    SqlProcedure proc = sqlManager.GetProcedure("checkin_getCustomMessageAndImage");                    
                    proc["@ClinicCode"] = user.Clinic;
                    proc["@AreaCode"] = kiosk.Area;
                    // AppDate and AppTime are joined and parsed as yyyyMMdd HH:mm, for example
                    // eight date digits, a space and 09:05. Any other shape throws a
                    // FormatException out of Get.
                    DateTime appTime = DateTime.ParseExact(string.Format("{0} {1}", user.AppDate, user.AppTime), "yyyyMMdd HH:mm", null);
                    proc["@dateTime"] = appTime;
                    proc["@LanguageCode"] = language;
                    proc["@CountryCode"] = country;

                    var data = proc.ExecuteTable().AsEnumerable();

                    if (data.Any())
                    {
                        // A type not handled in this switch falls through to the empty fallback at
                        // the end.
                        switch (type)
                        {
                            case LocationBasedTextType.Reception:
                                return new LocationBasedText
                                {
                                    Message = ExtractValue(data, "DirectionMessage"),
                                    AdditionalInformation = ExtractValue(data, "AdditionalInformation"),
                                    ImageUrl = ExtractValue(data, "DirectionImage")
                                };

                            // Second check-in replaces the direction message with the message for
                            // the location the user was called to, and keeps the direction image.
                            case LocationBasedTextType.SecondCheckIn:
                                return new LocationBasedText
                                {
                                    Message = GetSecondCheckinMessage(kiosk.Area, user.CalledToLocationId),
                                    AdditionalInformation = "",
                                    ImageUrl = ExtractValue(data, "DirectionImage")
                                };
                            case LocationBasedTextType.Demographic:
                                return new LocationBasedText
                               {
                                   Message = ExtractValue(data, "DemographicMessage"),
                                   AdditionalInformation = ExtractValue(data, "AdditionalInformation"),
                                   ImageUrl = ExtractValue(data, "DemographicImage")
                               };
                        }
                    }
                }
                else if(!string.IsNullOrEmpty(user.LocationCode) && kiosk.FindKioskAreaInAppointment)
                {
                    // Reached only when the kiosk has no area, the user has a location code and
                    // the kiosk is set to find its area from the appointment. A null location
                    // gives the fallback.
                    ClinicLocation location = clinicLocationService.GetClinicLocation(user.LocationCode);
                    if(location != null)
                    {
                        switch (type)
                        {
                            // Demographic text comes from the location's demographics-changed
                            // content, with its resource key resolved through the localization
                            // component.
                            case LocationBasedTextType.Demographic:
                                return new LocationBasedText
                                {
                                    Message = localization.Get().GetString(location.DemographicsChanged.TextResourceKey),
                                    AdditionalInformation = "",
                                    ImageUrl = location.DemographicsChanged.ImageUrl
                                };

                            // Reception and second check-in share the waiting-area content in this
                            // branch.
                            case LocationBasedTextType.Reception:
                            case LocationBasedTextType.SecondCheckIn:
                                return new LocationBasedText
                                {
                                    Message = localization.Get().GetString(location.WaitingArea.TextResourceKey),
                                    AdditionalInformation = "",
                                    ImageUrl = location.WaitingArea.ImageUrl
                                };
                        }
                    }
                }


            }

            return new LocationBasedText
            {
                Message = string.Empty,
                ImageUrl = string.Empty
            };
        }

        /// <summary>
        /// Searches the area's location rows for the one whose locationid matches. Comparing string
        /// forms lets the column be any type whose text equals the integer's, so 12 matches "12".
        /// Returns an empty string when no row matches.
        /// </summary>
        private string GetSecondCheckinMessage(string area, int locationId)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("checkin_getKioskAreaLocations");
            proc["@id"] = area;

            DataTable dt = proc.ExecuteTable();

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow r in dt.Rows)
                {
                    if (r["locationid"].ToString() == locationId.ToString())
                    {
                        return r["SecondLocationMessage"].ToString();
                    }
                }
            }

            return "";
        }

        /// <summary>
        /// The disclaimer flag and text come from the first row, passed to SqlGuard with defaults
        /// of false and an empty string.
        /// </summary>
        public Disclaimer GetDisclaimer(string kioskArea, int languageId, int countryId)
        {
           
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("checkin_getDisclaimer");

            proc["@AreaCode"] = kioskArea;
            proc["@LanguageCode"] = languageId;
            proc["@CountryCode"] = countryId;

            var data = proc.ExecuteTable().AsEnumerable();

            if (data.Any())
            {
                return new Disclaimer
                {
                    ShowDisclaimer = SqlGuard.GetSafeValue<bool>(data.First()["ShowDisclaimer"], false),
                    DisclaimerMessage = SqlGuard.GetSafeValue<string>(data.First()["DisclaimerMessage"], string.Empty)
                };
            }

            return new Disclaimer()
            {
                DisclaimerMessage = string.Empty,
                ShowDisclaimer = false
            };
            
        }

        /// <summary>
        /// The interrupt is looked up by the user's ID, language and country. user must not be
        /// null, since user.ID is read unconditionally.
        /// </summary>
        public Interrupt GetInterrupt(string kioskArea, int languageId, int countryId, UserData user)
        {
            SqlManager sqlManager = new SqlManager();
            SqlProcedure proc = sqlManager.GetProcedure("checkin_getInterrupt");
            proc["@LanguageCode"] = languageId;
            proc["@CountryCode"] = countryId;
            proc["@Id"] = user.ID;
            
            var data = proc.ExecuteTable().AsEnumerable();

            if (data.Any())
            {
                return new Interrupt
                {
                    InterruptMessage = SqlGuard.GetSafeValue<string>(data.First()["InterruptMessage"], string.Empty)
                };
            }

            return new Interrupt()
            {
                InterruptMessage = string.Empty
            };
        }

        /// <summary>
        /// Callers check that the rows are not empty first, because First throws on an empty
        /// sequence. A DBNull cell yields null, and any other value yields its ToString text.
        /// </summary>
        private string ExtractValue(IEnumerable<DataRow> rows, string columnName)
        {
            DataRow r = rows.First();
            if (r != null)
            {
                if (r[columnName] == DBNull.Value)
                {
                    return null;
                }
                else
                {
                    return r[columnName].ToString();
                }
            }

            return null;
        }
    }
}
