/*
 * Turns the rows of an imported DataTable into AddAppointmentData objects, one per row, choosing a
 * row mapper from a source type string. GetAppointmentsFromDataTable is a lazy iterator that hands
 * each DataRow to one of five private mappers. Each mapper reads named columns and cleans phone
 * numbers, postcodes, dates and times through shared helper methods. Coded demographic values are
 * translated through an IMappingService found via the component locator. The only shared state is
 * the two static regexes, which strip unwanted characters before the formatting helpers run. A
 * malformed date or time in any row throws and ends the enumeration at that row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Spitfire.Services.Data;
using Spitfire.Services.Contracts;
using Spitfire.Utilities;
using System.Data;
using System.Data.SqlTypes;
using TrueClarity.Data.Common;

namespace Spitfire.Services.Assemblers
{
    /// <summary>
    /// Stateless apart from the two static regexes, so its methods can be called from any thread,
    /// given that Regex matching on a shared instance is thread-safe.
    /// </summary>
    public static class AddAppointmentDataAssembler
    {

        /// <summary>
        /// Being an iterator, this method runs none of its body until the result is enumerated, and
        /// each row is mapped only as the consumer asks for it. Enumerating twice maps the rows
        /// twice, and default rows get a fresh generated AppointmentId each time. If a row throws,
        /// rows already yielded stay with the consumer and the rest are never read.
        /// </summary>
        public static IEnumerable<AddAppointmentData> GetAppointmentsFromDataTable(DataTable results, string type)
        {
                // The comparison is exact and case-sensitive, so a type such as "STGNBSS" or null
                // does not match here and falls through to the default mapper at the end.
                if (type == "stgnbss")
                {
                    foreach (DataRow row in results.Rows)
                    {
                        yield return GetAppointmentFromDataRowSTGNBSS(row);
                    }
                }
                else if (type == "stgris")
                {
                    foreach (DataRow row in results.Rows)
                    {
                        yield return GetAppointmentFromDataRowSTGRIS(row);
                    }
                }
                else if (type == "stgcerner")
                {
                    foreach (DataRow row in results.Rows)
                    {
                        yield return GetAppointmentFromDataRowSTGCERNER(row);
                    }
                }
                else if (type == "tms")
                {
                    foreach (DataRow row in results.Rows)
                    {
                        yield return GetAppointmentFromDataRowTMS(row);
                    }
                }
                else
                {
                    // Any type not matched above, including "tms"-like variants with different
                    // case, is read with the general column set and formatting rules.
                    foreach (DataRow row in results.Rows)
                    {
                        yield return GetAppointmentFromDataRow(row);
                    }
                }
        }

        #region Private

        /// <summary>
        /// General mapper: reads the widest column set, including next-of-kin, GP, referral and
        /// pathway fields, and leaves ShowDemographicsQuestions and SourcePas unset. Any helper
        /// that throws, such as a bad date of birth or appointment time, aborts the whole row.
        /// </summary>
        private static AddAppointmentData GetAppointmentFromDataRow(DataRow row)
        {
            AddAppointmentData addAppointment = new AddAppointmentData();
            // Column names come from a fresh holder per row. DataRow's string indexer throws
            // ArgumentException when the table has no column of that name, so every listed column
            // must exist even if it is empty.
            AppointmentImportColumns Col = new AppointmentImportColumns();

            try
            {

                addAppointment.NHSNumber = DataGuard.GetSafeValue<string>(row[Col.NHSNumber], "");
                // Lower-case letters in the identifier are rewritten by CapitaliseId, so "ab1" is
                // stored as "_A_B1". Matching against stored ids must use the same rewrite.
                addAppointment.PatientId = CapitaliseId(DataGuard.GetSafeValue<string>(row[Col.PatientId], ""));
                addAppointment.Title = DataGuard.GetSafeValue<string>(row[Col.Title], "");
                addAppointment.FirstForename = DataGuard.GetSafeValue<string>(row[Col.Forename], "");
                addAppointment.Surname = DataGuard.GetSafeValue<string>(row[Col.Surname], "");
                
                // The date of birth is taken as text and normalised by FormatDateString into an
                // eight-digit yyyyMMdd string. Anything that does not reduce to seven or eight
                // digits throws.
                string dateOfBirthString = DataGuard.GetSafeValue<string>(row[Col.DateOfBirth], "");
                addAppointment.DateOfBirth = FormatDateString(dateOfBirthString);
                addAppointment.Sex = GetSexString(DataGuard.GetSafeValue<string>(row[Col.Sex], ""));
                // The four coded demographic fields each resolve the mapping service separately,
                // so a row costs four locator lookups here.
                addAppointment.EthnicGroup = GetEthnicityMapping(DataGuard.GetSafeValue<string>(row[Col.EthnicGroup], ""));
                addAppointment.Religion = GetReligionString(DataGuard.GetSafeValue<string>(row[Col.Religion], ""));
                addAppointment.CivilState = GetMaritalStatusString(DataGuard.GetSafeValue<string>(row[Col.MaritalStatus], ""));

                string telNo = DataGuard.GetSafeValue<string>(row[Col.HomeTelephone], "");
                string mobNo = DataGuard.GetSafeValue<string>(row[Col.MobilePhone], "");

                // Strips every non-digit, so spaces, brackets, dashes and a leading "+" all
                // disappear. For example, "07700 900-123" becomes "07700900123". This must happen
                // before IsMobile and FormatNumber, which both assume digits only.
                telNo = _numbers.Replace(telNo, string.Empty);
                mobNo = _numbers.Replace(mobNo, string.Empty);

                // An 11-digit number gets a space after its fifth digit, so "07700900123" is
                // stored as "07700 900123". Any other length is stored as bare digits.
                addAppointment.TelephoneNumber = FormatNumber(telNo);
                // The home number is used as the mobile only when it starts with "07" and the
                // mobile field does not. In that case it is formatted with a space. Otherwise a
                // mobile-field value starting with "07" is used as bare digits, and if neither
                // starts with "07" the result is empty. So tel "07700900123" with an empty mobile
                // gives "07700 900123".
                addAppointment.MobileNumber = IsMobile(telNo) && !IsMobile(mobNo) ? FormatNumber(telNo) : IsMobile(mobNo) ? mobNo : string.Empty;


                addAppointment.Postcode = DataGuard.GetSafeValue<string>(row[Col.PostCode], "");
                // Only the plain space character is removed, so every inner and outer space goes
                // but tabs or other whitespace stay.
                addAppointment.Postcode = addAppointment.Postcode.Replace(" ", string.Empty);

                // The fallback GUID is generated before the call for every row, whether or not the
                // column has a value.
                addAppointment.AppointmentId = DataGuard.GetSafeValue<string>(row[Col.AppointmentId], System.Guid.NewGuid().ToString());
                // Relies on the cell's string form having the date in its first 10 characters. For
                // a DateTime cell that string follows the current culture. A value shorter than 10
                // characters, including an empty DBNull, makes Substring throw
                // ArgumentOutOfRangeException.
                addAppointment.AppointmentDate = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime].ToString().Substring(0, 10), DateTime.MinValue);
                // Characters 11 to 15 are expected to be the hour and minute, as in a "dd/MM/yyyy
                // HH:mm:ss" layout. A string shorter than 16 characters throws here before
                // FormatTimeString can check it.
                string timeString = DataGuard.GetSafeValue<string>(row[Col.AppointmentDateTime].ToString().Substring(11, 5), "");
                addAppointment.AppointmentTime = FormatTimeString(timeString);
                // The full date and time is read from the cell itself, not rebuilt from the two
                // substrings above, so the three appointment fields can only agree if the string
                // layout assumption holds.
                addAppointment.AppointmentDateTime = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime], DateTime.MinValue);
                addAppointment.ClinicCode = DataGuard.GetSafeValue<string>(row[Col.ClinicCode], "");
                addAppointment.Consultant = DataGuard.GetSafeValue<string>(row[Col.Consultant], "");
                addAppointment.Specialty = DataGuard.GetSafeValue<string>(row[Col.Specialty], "");
                addAppointment.AddressLine1 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress1], "");
                addAppointment.AddressLine2 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress2], "");
                addAppointment.AddressLine3 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress3], "");
                addAppointment.AddressLine4 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress4], "");
                addAppointment.VisitType = DataGuard.GetSafeValue<string>(row[Col.VisitType], "");
                addAppointment.Location = DataGuard.GetSafeValue<string>(row[Col.Location], "");
                addAppointment.SecondForename = DataGuard.GetSafeValue<string>(row[Col.MiddleName], "");
                addAppointment.GpName = DataGuard.GetSafeValue<string>(row[Col.GPName], "");
                addAppointment.GpCode = DataGuard.GetSafeValue<string>(row[Col.GPCode], "");
                // Local server time, not UTC.
                addAppointment.DateUpdated = DateTime.Now;
                addAppointment.Barcode = DataGuard.GetSafeValue<string>(row[Col.Barcode], "");
                addAppointment.LocationCode = DataGuard.GetSafeValue<string>(row[Col.LocationCode], "");
                addAppointment.AreaCode = DataGuard.GetSafeValue<string>(row[Col.AreaCode], "");
                addAppointment.Mobile2Work = DataGuard.GetSafeValue<string>(row[Col.Mobile2], "");
                // Both dates are set to SqlDateTime.MinValue, the earliest value a SQL datetime
                // column can hold, rather than DateTime.MinValue, which falls below that range.
                addAppointment.DatePosted = SqlDateTime.MinValue.Value;
                addAppointment.ManualTime = SqlDateTime.MinValue.Value;
                addAppointment.LastRTTStatus = DataGuard.GetSafeValue<string>(row[Col.LastRttStatus], "");
                addAppointment.ReferralRefNo = DataGuard.GetSafeValue<string>(row[Col.ReferralRefNo], "");
                addAppointment.PatientPathwayID = DataGuard.GetSafeValue<string>(row[Col.PatientPathwayId], "");
                addAppointment.NextKinName = DataGuard.GetSafeValue<string>(row[Col.NOKName], "");
                addAppointment.NextKinAddress1 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress1], "");
                addAppointment.NextKinAddress2 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress2], "");
                addAppointment.NextKinAddress3 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress3], "");
                addAppointment.NextKinAddress4 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress4], "");
                addAppointment.NextKinPostcode = DataGuard.GetSafeValue<string>(row[Col.NOKPostcode], "");
                addAppointment.NextKinTelephone = DataGuard.GetSafeValue<string>(row[Col.NOKTelNo], "");
                addAppointment.BeforeClinicPreActivity = DataGuard.GetSafeValue<string>(row[Col.BeforeClinicPreActivity], "");
                addAppointment.TransportReq = DataGuard.GetSafeValue<string>(row[Col.TransportReq], "");
                // Trimmed so that padded values from fixed-width sources compare cleanly. The
                // other string fields keep any surrounding whitespace.
                addAppointment.IsVulnerable = DataGuard.GetSafeValue<string>(row[Col.IsVulnerable], "").Trim();

            }
            catch (Exception)
            {
                throw;
            }
            return addAppointment;
        }

        /// <summary>
        /// Same columns and rules as the general mapper, except that phone numbers are stored as
        /// bare digits with no space inserted by FormatNumber.
        /// </summary>
        private static AddAppointmentData GetAppointmentFromDataRowTMS(DataRow row)
        {
            AddAppointmentData addAppointment = new AddAppointmentData();
            AppointmentImportColumns Col = new AppointmentImportColumns();

            try
            {

                addAppointment.NHSNumber = DataGuard.GetSafeValue<string>(row[Col.NHSNumber], "");
                addAppointment.PatientId = CapitaliseId(DataGuard.GetSafeValue<string>(row[Col.PatientId], ""));
                addAppointment.Title = DataGuard.GetSafeValue<string>(row[Col.Title], "");
                addAppointment.FirstForename = DataGuard.GetSafeValue<string>(row[Col.Forename], "");
                addAppointment.Surname = DataGuard.GetSafeValue<string>(row[Col.Surname], "");

                string dateOfBirthString = DataGuard.GetSafeValue<string>(row[Col.DateOfBirth], "");
                addAppointment.DateOfBirth = FormatDateString(dateOfBirthString);
                addAppointment.Sex = GetSexString(DataGuard.GetSafeValue<string>(row[Col.Sex], ""));
                addAppointment.EthnicGroup = GetEthnicityMapping(DataGuard.GetSafeValue<string>(row[Col.EthnicGroup], ""));
                addAppointment.Religion = GetReligionString(DataGuard.GetSafeValue<string>(row[Col.Religion], ""));
                addAppointment.CivilState = GetMaritalStatusString(DataGuard.GetSafeValue<string>(row[Col.MaritalStatus], ""));

                string telNo = DataGuard.GetSafeValue<string>(row[Col.HomeTelephone], "");
                string mobNo = DataGuard.GetSafeValue<string>(row[Col.MobilePhone], "");

                telNo = _numbers.Replace(telNo, string.Empty);
                mobNo = _numbers.Replace(mobNo, string.Empty);

                // Unlike the other mappers, the telephone number keeps its digit-only form, so
                // "07700900123" stays without a space.
                addAppointment.TelephoneNumber = telNo;
                // Same choice as the general mapper, but the home number copied into MobileNumber
                // is also left unformatted.
                addAppointment.MobileNumber = IsMobile(telNo) && !IsMobile(mobNo) ? telNo : IsMobile(mobNo) ? mobNo : string.Empty;


                addAppointment.Postcode = DataGuard.GetSafeValue<string>(row[Col.PostCode], "");
                addAppointment.Postcode = addAppointment.Postcode.Replace(" ", string.Empty);

                addAppointment.AppointmentId = DataGuard.GetSafeValue<string>(row[Col.AppointmentId], System.Guid.NewGuid().ToString());
                addAppointment.AppointmentDate = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime].ToString().Substring(0, 10), DateTime.MinValue);

                string timeString = DataGuard.GetSafeValue<string>(row[Col.AppointmentDateTime].ToString().Substring(11, 5), "");
                addAppointment.AppointmentTime = FormatTimeString(timeString);
                addAppointment.AppointmentDateTime = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime], DateTime.MinValue);
                addAppointment.ClinicCode = DataGuard.GetSafeValue<string>(row[Col.ClinicCode], "");
                addAppointment.Consultant = DataGuard.GetSafeValue<string>(row[Col.Consultant], "");
                addAppointment.Specialty = DataGuard.GetSafeValue<string>(row[Col.Specialty], "");
                addAppointment.AddressLine1 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress1], "");
                addAppointment.AddressLine2 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress2], "");
                addAppointment.AddressLine3 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress3], "");
                addAppointment.AddressLine4 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress4], "");
                addAppointment.VisitType = DataGuard.GetSafeValue<string>(row[Col.VisitType], "");
                addAppointment.Location = DataGuard.GetSafeValue<string>(row[Col.Location], "");
                addAppointment.SecondForename = DataGuard.GetSafeValue<string>(row[Col.MiddleName], "");
                addAppointment.GpName = DataGuard.GetSafeValue<string>(row[Col.GPName], "");
                addAppointment.GpCode = DataGuard.GetSafeValue<string>(row[Col.GPCode], "");
                addAppointment.DateUpdated = DateTime.Now;
                addAppointment.Barcode = DataGuard.GetSafeValue<string>(row[Col.Barcode], "");
                addAppointment.LocationCode = DataGuard.GetSafeValue<string>(row[Col.LocationCode], "");
                addAppointment.AreaCode = DataGuard.GetSafeValue<string>(row[Col.AreaCode], "");
                addAppointment.Mobile2Work = DataGuard.GetSafeValue<string>(row[Col.Mobile2], "");
                addAppointment.DatePosted = SqlDateTime.MinValue.Value;
                addAppointment.ManualTime = SqlDateTime.MinValue.Value;
                addAppointment.LastRTTStatus = DataGuard.GetSafeValue<string>(row[Col.LastRttStatus], "");
                addAppointment.ReferralRefNo = DataGuard.GetSafeValue<string>(row[Col.ReferralRefNo], "");
                addAppointment.PatientPathwayID = DataGuard.GetSafeValue<string>(row[Col.PatientPathwayId], "");
                addAppointment.NextKinName = DataGuard.GetSafeValue<string>(row[Col.NOKName], "");
                addAppointment.NextKinAddress1 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress1], "");
                addAppointment.NextKinAddress2 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress2], "");
                addAppointment.NextKinAddress3 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress3], "");
                addAppointment.NextKinAddress4 = DataGuard.GetSafeValue<string>(row[Col.NOKAddress4], "");
                addAppointment.NextKinPostcode = DataGuard.GetSafeValue<string>(row[Col.NOKPostcode], "");
                addAppointment.NextKinTelephone = DataGuard.GetSafeValue<string>(row[Col.NOKTelNo], "");
                addAppointment.BeforeClinicPreActivity = DataGuard.GetSafeValue<string>(row[Col.BeforeClinicPreActivity], "");
                addAppointment.TransportReq = DataGuard.GetSafeValue<string>(row[Col.TransportReq], "");
                addAppointment.IsVulnerable = DataGuard.GetSafeValue<string>(row[Col.IsVulnerable], "").Trim();

            }
            catch (Exception)
            {
                throw;
            }
            return addAppointment;
        }

        /// <summary>
        /// Mapper for the "stgnbss" source. It reads a reduced column set without NHS number,
        /// clinic staff or next-of-kin fields, and takes date and time from two separate columns.
        /// It flags the record for demographic questions and tags it with source "NBSS".
        /// </summary>
        private static AddAppointmentData GetAppointmentFromDataRowSTGNBSS(DataRow row)
        {
            AddAppointmentData addAppointment = new AddAppointmentData();
            // A source-specific column holder, so the names here can differ from the general
            // import columns even where the property names match.
            AppointmentImportColumnsSTGNBSS Col = new AppointmentImportColumnsSTGNBSS();

            try
            {


                addAppointment.PatientId = CapitaliseId(DataGuard.GetSafeValue<string>(row[Col.PatientId], ""));
                addAppointment.Title = DataGuard.GetSafeValue<string>(row[Col.Title], "");
                addAppointment.FirstForename = DataGuard.GetSafeValue<string>(row[Col.Forename], "");
                addAppointment.Surname = DataGuard.GetSafeValue<string>(row[Col.Surname], "");

                string dateOfBirthString = DataGuard.GetSafeValue<string>(row[Col.DateOfBirth], "");
                // Date of birth is parsed with DateTime.Parse under the current culture and
                // rewritten as yyyyMMdd. The day and month order therefore depends on the server
                // culture.
                addAppointment.DateOfBirth = FormatDateStringDDMMYYYY(dateOfBirthString);
                addAppointment.Sex = GetSexString(DataGuard.GetSafeValue<string>(row[Col.Sex], ""));
                addAppointment.EthnicGroup = GetEthnicityMapping(DataGuard.GetSafeValue<string>(row[Col.EthnicGroup], ""));

                string telNo = DataGuard.GetSafeValue<string>(row[Col.HomeTelephone], "");
                string mobNo = DataGuard.GetSafeValue<string>(row[Col.MobilePhone], "");

                telNo = _numbers.Replace(telNo, string.Empty);
                mobNo = _numbers.Replace(mobNo, string.Empty);

                addAppointment.TelephoneNumber = FormatNumber(telNo);
                addAppointment.MobileNumber = IsMobile(telNo) && !IsMobile(mobNo) ? FormatNumber(telNo) : IsMobile(mobNo) ? mobNo : string.Empty;

                addAppointment.DatePosted = SqlDateTime.MinValue.Value;
                addAppointment.ManualTime = SqlDateTime.MinValue.Value;

                addAppointment.Postcode = DataGuard.GetSafeValue<string>(row[Col.PostCode], "");
                addAppointment.Postcode = addAppointment.Postcode.Replace(" ", string.Empty);
                
                // The whole cell string is handed to DataGuard with DateTime.MinValue as the
                // fallback.
                addAppointment.AppointmentDate = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDate].ToString(), DateTime.MinValue);

                // Takes four characters starting at index 1, skipping the first character of the
                // cell's string. For a cell reading "x0930" this yields "0930". A string shorter
                // than five characters throws ArgumentOutOfRangeException.
                string timeString = DataGuard.GetSafeValue<string>(row[Col.AppointmentTime].ToString().Substring(1, 4), "");
                // Inserts the colon between the two digit pairs, so "0930" becomes "09:30". No
                // FormatTimeString check runs on this path.
                timeString = timeString.Substring(0,2) + ":" + timeString.Substring(2, 2);

                addAppointment.AppointmentTime = timeString;
                // Builds an ISO-like string such as "yyyy-MM-ddT09:30". The literal T passes
                // through the custom format because it is not a format specifier. The result is
                // converted back to a DateTime, falling back to DateTime.MinValue.
                addAppointment.AppointmentDateTime = DataGuard.GetSafeValue<DateTime>(addAppointment.AppointmentDate.ToString("yyyy-MM-ddT") + timeString, DateTime.MinValue);
                addAppointment.ClinicCode = DataGuard.GetSafeValue<string>(row[Col.ClinicCode], "");
                addAppointment.AddressLine1 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress1], "");
                addAppointment.AddressLine2 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress2], "");
                addAppointment.AddressLine3 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress3], "");
                addAppointment.AddressLine4 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress4], "");
                addAppointment.DateUpdated = DateTime.Now;
                addAppointment.ShowDemographicsQuestions = true;
                // Marks which staging feed produced the record. Only the three staging mappers set
                // this field.
                addAppointment.SourcePas = "NBSS";

            }
            catch (Exception)
            {
                throw;
            }
            return addAppointment;
        }

        /// <summary>
        /// Mapper for the "stgris" source. It uses the same date and time parsing as the general
        /// mapper and the culture-based date-of-birth parsing of the NBSS mapper, and tags the
        /// record with source "RIS".
        /// </summary>
        private static AddAppointmentData GetAppointmentFromDataRowSTGRIS(DataRow row)
        {
            AddAppointmentData addAppointment = new AddAppointmentData();
            AppointmentImportColumnsSTGRIS Col = new AppointmentImportColumnsSTGRIS();

            try
            {

                addAppointment.PatientId = CapitaliseId(DataGuard.GetSafeValue<string>(row[Col.PatientId], ""));
                addAppointment.Title = DataGuard.GetSafeValue<string>(row[Col.Title], "");
                addAppointment.FirstForename = DataGuard.GetSafeValue<string>(row[Col.Forename], "");
                addAppointment.Surname = DataGuard.GetSafeValue<string>(row[Col.Surname], "");

                string dateOfBirthString = DataGuard.GetSafeValue<string>(row[Col.DateOfBirth], "");
                addAppointment.DateOfBirth = FormatDateStringDDMMYYYY(dateOfBirthString);
                addAppointment.Sex = GetSexString(DataGuard.GetSafeValue<string>(row[Col.Sex], ""));
                addAppointment.EthnicGroup = GetEthnicityMapping(DataGuard.GetSafeValue<string>(row[Col.EthnicGroup], ""));

                string telNo = DataGuard.GetSafeValue<string>(row[Col.HomeTelephone], "");
                string mobNo = DataGuard.GetSafeValue<string>(row[Col.MobilePhone], "");

                telNo = _numbers.Replace(telNo, string.Empty);
                mobNo = _numbers.Replace(mobNo, string.Empty);

                addAppointment.TelephoneNumber = FormatNumber(telNo);
                addAppointment.MobileNumber = IsMobile(telNo) && !IsMobile(mobNo) ? FormatNumber(telNo) : IsMobile(mobNo) ? mobNo : string.Empty;

                addAppointment.DatePosted = SqlDateTime.MinValue.Value;
                addAppointment.ManualTime = SqlDateTime.MinValue.Value;

                addAppointment.Postcode = DataGuard.GetSafeValue<string>(row[Col.PostCode], "");
                addAppointment.Postcode = addAppointment.Postcode.Replace(" ", string.Empty);

                addAppointment.AppointmentDate = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime].ToString().Substring(0, 10), DateTime.MinValue);

                string timeString = DataGuard.GetSafeValue<string>(row[Col.AppointmentDateTime].ToString().Substring(11, 5), "");
                addAppointment.AppointmentTime = FormatTimeString(timeString);

                addAppointment.AppointmentDateTime = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime], DateTime.MinValue);
                addAppointment.ClinicCode = DataGuard.GetSafeValue<string>(row[Col.ClinicCode], "");
                // Only the first address line is read for this source, so lines two to four remain
                // at the object's defaults.
                addAppointment.AddressLine1 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress1], "");
                addAppointment.DateUpdated = DateTime.Now;
                addAppointment.ShowDemographicsQuestions = true;
                addAppointment.SourcePas = "RIS";
            }
            catch (Exception)
            {
                throw;
            }
            return addAppointment;
        }


        /// <summary>
        /// Mapper for the "stgcerner" source. It reads four address lines and a combined
        /// appointment date-time column, and tags the record with source "CERNER".
        /// </summary>
        private static AddAppointmentData GetAppointmentFromDataRowSTGCERNER(DataRow row)
        {
            AddAppointmentData addAppointment = new AddAppointmentData();
            AppointmentImportColumnsSTGCERNER Col = new AppointmentImportColumnsSTGCERNER();

            try
            {

                addAppointment.PatientId = CapitaliseId(DataGuard.GetSafeValue<string>(row[Col.PatientId], ""));
                addAppointment.Title = DataGuard.GetSafeValue<string>(row[Col.Title], "");
                addAppointment.FirstForename = DataGuard.GetSafeValue<string>(row[Col.Forename], "");
                addAppointment.Surname = DataGuard.GetSafeValue<string>(row[Col.Surname], "");
                

                string dateOfBirthString = DataGuard.GetSafeValue<string>(row[Col.DateOfBirth], "");
                // Unlike the other staging mappers, the date of birth goes through the digit-count
                // route of FormatDateString rather than culture-based parsing.
                addAppointment.DateOfBirth = FormatDateString(dateOfBirthString);

                addAppointment.Sex = GetSexString(DataGuard.GetSafeValue<string>(row[Col.Sex], ""));
                addAppointment.EthnicGroup = GetEthnicityMapping(DataGuard.GetSafeValue<string>(row[Col.EthnicGroup], ""));

                string telNo = DataGuard.GetSafeValue<string>(row[Col.HomeTelephone], "");
                string mobNo = DataGuard.GetSafeValue<string>(row[Col.MobilePhone], "");

                telNo = _numbers.Replace(telNo, string.Empty);
                mobNo = _numbers.Replace(mobNo, string.Empty);

                addAppointment.TelephoneNumber = FormatNumber(telNo);
                addAppointment.MobileNumber = IsMobile(telNo) && !IsMobile(mobNo) ? FormatNumber(telNo) : IsMobile(mobNo) ? mobNo : string.Empty;

                addAppointment.DatePosted = SqlDateTime.MinValue.Value;
                addAppointment.ManualTime = SqlDateTime.MinValue.Value;

                addAppointment.Postcode = DataGuard.GetSafeValue<string>(row[Col.PostCode], "");
                addAppointment.Postcode = addAppointment.Postcode.Replace(" ", string.Empty);
                addAppointment.AppointmentDate = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime].ToString().Substring(0, 10), DateTime.MinValue);

                string timeString = DataGuard.GetSafeValue<string>(row[Col.AppointmentDateTime].ToString().Substring(11, 5), "");
                addAppointment.AppointmentTime = FormatTimeString(timeString);

                addAppointment.AppointmentDateTime = DataGuard.GetSafeValue<DateTime>(row[Col.AppointmentDateTime], DateTime.MinValue);

                addAppointment.ClinicCode = DataGuard.GetSafeValue<string>(row[Col.ClinicCode], "");
                addAppointment.AddressLine1 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress1], "");
                addAppointment.AddressLine2 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress2], "");
                addAppointment.AddressLine3 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress3], "");
                addAppointment.AddressLine4 = DataGuard.GetSafeValue<string>(row[Col.PatientAddress4], "");

                addAppointment.DateUpdated = DateTime.Now;
                addAppointment.ShowDemographicsQuestions = true;
                addAppointment.SourcePas = "CERNER";
            }
            catch (Exception)
            {
                throw;
            }
            return addAppointment;
        }

        /// <summary>
        /// Combines separate date and time text into one DateTime. The time must reduce to three or
        /// four digits and the date to seven or eight. Each step that fails throws a plain
        /// Exception with a format message.
        /// </summary>
        private static DateTime FormatDateTimeString(string dateString, string timeString)
        {
            // Digits and colons survive in the time, but only digits survive in the date. A time
            // that still contains a colon after stripping has the wrong length for the checks
            // below.
            timeString = _numbersAndColon.Replace(timeString, string.Empty);
            dateString = _numbers.Replace(dateString, string.Empty);

            // A three-digit time gets a leading zero, so "930" becomes "0930" and is later read as
            // hour 9, minute 30.
            if (timeString.Length == 3)
            {
                timeString = string.Format("0{0}", timeString);
            }
            else if (timeString.Length != 4)
            {
                throw new Exception("Time specified in incorrect format");
            }

            int hour = -1;
            int minute = -1;

            try
            {
                // The first two digits are the hour and the rest are the minute. A parse failure
                // is rewrapped with the same message as a length failure.
                hour = int.Parse(timeString.Substring(0, 2));
                minute = int.Parse(timeString.Substring(2));
            }
            catch (Exception)
            {
                throw new Exception("Time specified in incorrect format");
            }

            // Mirrors FormatDateString: seven digits are padded to eight with a leading zero, and
            // any other length except eight is rejected.
            if (dateString.Length == 7)
            {
                dateString = string.Format("0{0}", dateString);
            }
            else if (dateString.Length != 8)
            {
                throw new Exception("Date specified in incorrect format");
            }

            DateTime? dateOfTheAppointment;

            try
            {
                // Six zeros are appended to make a 14-digit string for AppointmentUtility. A null
                // result makes .Value throw InvalidOperationException later, outside this try
                // block.
                dateOfTheAppointment = AppointmentUtility.ConvertToAltAppDateFormat(string.Format("{0}000000", dateString));
            }
            catch (Exception)
            {
                throw new Exception("Date specified in incorrect format");
            }

            // Keeps only the year, month and day from the converted date. An hour above 23 or a
            // minute above 59 makes the DateTime constructor throw ArgumentOutOfRangeException,
            // which is not rewrapped.
            return new DateTime(dateOfTheAppointment.Value.Year, dateOfTheAppointment.Value.Month, dateOfTheAppointment.Value.Day, hour, minute, 0);

        }

        /// <summary>
        /// Normalises a time string to five characters in HH:mm form. It strips characters other
        /// than digits and colons, left-pads a four-character value with "0", and checks that both
        /// number parts parse. For example, "9:30" becomes "09:30".
        /// </summary>
        private static string FormatTimeString(string timeString)
        {
            timeString = _numbersAndColon.Replace(timeString, string.Empty);

            if (timeString.Length == 4)
            {
                timeString = string.Format("0{0}", timeString);
            }
            else if (timeString.Length != 5)
            {
                // Any length other than four or five after stripping is rejected, including an
                // empty string.
                throw new Exception("Time specified in incorrect format");
            }

            int hour = -1;
            int minute = -1;

            try
            {
                // The hour is read from positions 0 and 1 and the minute from positions 3 and 4.
                // Position 2 is assumed to be the colon but is not checked. The parsed numbers
                // only serve as validation, and the padded string itself is returned.
                hour = int.Parse(timeString.Substring(0, 2));
                minute = int.Parse(timeString.Substring(3, 2));
                return timeString;
            }
            catch (Exception)
            {
                throw new Exception("Time specified in incorrect format");
            }
        }

        /// <summary>
        /// Parses the text with DateTime.Parse under the current culture and returns it as an
        /// eight-digit yyyyMMdd string. Any parse failure, including an empty string, becomes a
        /// plain Exception with a format message.
        /// </summary>
        private static string FormatDateStringDDMMYYYY(string dateString)
        {
            try
            {
                DateTime? dateOfBirth = DateTime.Parse(dateString);
                return string.Format("{0:yyyyMMdd}", dateOfBirth.Value);
            }
            catch
            {
                throw new Exception("Date specified in incorrect format");
            }
        }

        /// <summary>
        /// Reduces the text to digits and turns an eight-digit date (seven digits get a leading
        /// zero) into yyyyMMdd through AppointmentUtility. It throws on any other digit count or on
        /// a failed conversion.
        /// </summary>
        private static string FormatDateString(string dateString)
        {
            // Separators are dropped first, so slashes, dashes and spaces do not count towards the
            // seven- or eight-digit length rule.
            dateString = _numbers.Replace(dateString, string.Empty);
            if (dateString.Length == 7)
            {
                dateString = string.Format("0{0}", dateString);
            }
            else if(dateString.Length != 8)
            {
                throw new Exception("Date specified in incorrect format");
            }

            try
            {
                // A 14-digit string, the date plus six zeros, is passed to the utility. If it
                // returns null, .Value throws InvalidOperationException, which is caught below and
                // reported as a format error.
                DateTime? dateOfBirth = AppointmentUtility.ConvertToAltAppDateFormat(string.Format("{0}000000", dateString));
                return string.Format("{0:yyyyMMdd}", dateOfBirth.Value);
            }
            catch (Exception)
            {
                throw new Exception("Date specified in incorrect format");
            }
            
        }

        /// <summary>
        /// Expects digits only. An 11-digit number is split after its fifth digit, and other
        /// lengths, including empty, pass through unchanged.
        /// </summary>
        private static string FormatNumber(string number)
        {
            if (number.Length == 11)
            {
                return number.Insert(5, " ");
            }

            return number;
        }

        /// <summary>
        /// A number counts as mobile only when its first two characters are "07". That means it
        /// must already have been reduced to digits, so a "+44" form does not match.
        /// </summary>
        private static bool IsMobile(string number)
        {
            return number.StartsWith("07");
        }

        /// <summary>
        /// Parses text strictly as yyyyMMdd using the invariant culture, so separators or a time
        /// part make the parse fail.
        /// </summary>
        private static object GetDateOfBirth(object p)
        {
            DateTime dateOfBirth;
            if (DateTime.TryParseExact(p.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateOfBirth))
            {
                return dateOfBirth;                
            }

            return (DateTime)SqlDateTime.Null;
        }

        /// <summary>
        /// Rewrites each lower-case character as an underscore followed by its upper-case form, and
        /// copies every other character unchanged. For example, "x12y" becomes "_X12_Y". Two ids
        /// that differ only in letter case therefore stay distinct after the rewrite.
        /// </summary>
        private static string CapitaliseId(string id)
        {
            var results = new StringBuilder();
            foreach (var character in id)
            {
                // char.IsLower uses Unicode categories, so accented lower-case letters are
                // rewritten too, upper-cased with invariant rules.
                if (char.IsLower(character))
                {
                    results.AppendFormat("_{0}", char.ToUpperInvariant(character));
                }
                else
                {
                    results.Append(character);
                }
            }

            return results.ToString();
        }

        /// <summary>
        /// Each call resolves the mapping service through the global component locator, with no
        /// caching, and returns whatever text the service maps the code to. The same pattern is
        /// used by the three methods below.
        /// </summary>
        private static string GetSexString(string sexCode)
        {
            IComponentLocator locator = TrueClarity.Extensibility.ComponentModel.ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetGenderValue(sexCode);
        }

        private static string GetMaritalStatusString(string code)
        {
            IComponentLocator locator = TrueClarity.Extensibility.ComponentModel.ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetMaritalStatusValue(code);
        }

        private static string GetReligionString(string code)
        {
            IComponentLocator locator = TrueClarity.Extensibility.ComponentModel.ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetReligionValue(code);
        }

        private static string GetEthnicityMapping(string code)
        {
            IComponentLocator locator = TrueClarity.Extensibility.ComponentModel.ComponentLocator.Get();
            return locator.Get<IServiceLocator>().Get<IMappingService>().GetEthnicityValue(code);
        }

        /// <summary>
        /// Matches any character that is not an ASCII digit, so Replace with an empty string leaves
        /// digits only. The compiled instance is shared by all calls as a static field.
        /// </summary>
        private static Regex _numbers = new Regex("[^0-9]", RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);
        /// <summary>
        /// Like the regex above but also keeps colons, so time strings such as "09:30" survive
        /// stripping with their separator.
        /// </summary>
        private static Regex _numbersAndColon = new Regex("[^0-9:]", RegexOptions.CultureInvariant | RegexOptions.Compiled | RegexOptions.IgnoreCase | RegexOptions.Multiline);

        #endregion
    }
    
}
