/*
 * Records a new outpatient appointment by binding the fields of an AddAppointmentData to the
 * parameters of one stored procedure and executing it once. Almost every value is copied straight
 * across. The exception is the before-clinic pre-activity code. When the caller leaves it empty,
 * AddClinicPreactivity asks the clinic location service for the clinic being booked and, if that
 * clinic links to a pre-activity clinic, substitutes the linked clinic's code. The clinic location
 * service field must therefore be populated before AddAppointment runs with an empty pre-activity
 * code.
 */
using System;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Sql;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;

namespace Spitfire.Services.Implementations
{
    /// <summary>
    /// Provides Appointment Service Functionality
    /// </summary>
    public class AppointmentService : IAppointmentService
    {
        /// <summary>
        /// <see cref="IMappingService"/>
        /// </summary>
        [Locator]
        protected IMappingService _mappingService;

        /// <summary>
        /// <see cref="IClinicLocationService"/>
        /// </summary>
        [Locator]
        protected IClinicLocationService _clinicLocationService;
        
        /// <summary>
        /// See <see cref="IAppointmentService.AddAppointment"/>
        /// </summary>
        /// <param name="data"></param>
        public void AddAppointment(AddAppointmentData data)
        {
            var sqlManager  = new SqlManager();
            // Each indexer assignment below binds one value to the procedure parameter of that
            // name. The procedure is executed by the single ExecuteNonQuery call after all values
            // are set, so the order of these assignments carries no meaning.
            var storedProcedure = sqlManager.GetProcedure("checkin_BpOutPat_InsertCommand");

            storedProcedure["@NHSNumber"]                  = data.NHSNumber;
            storedProcedure["@PatientID"]                  = data.PatientId;
            storedProcedure["@Title"]                      = data.Title;
            // Several parameter names differ from the property that feeds them: FirstName comes
            // from FirstForename, HomeTelephone from TelephoneNumber, FullGpCode from GpCode and
            // Clinic from ClinicCode. Renaming either side needs this mapping checked by hand
            // rather than by matching names.
            storedProcedure["@FirstName"]                  = data.FirstForename;
            storedProcedure["@SecondName"]                 = data.SecondForename;
            storedProcedure["@SurName"]                    = data.Surname;
            storedProcedure["@DateOfBirth"]                = data.DateOfBirth;
            storedProcedure["@Sex"]                        = data.Sex;
            storedProcedure["@HomeTelephone"]              = data.TelephoneNumber;
            storedProcedure["@MobileTelephone"]            = data.MobileNumber;
            storedProcedure["@GpName"]                     = data.GpName;
            storedProcedure["@FullGpCode"]                 = data.GpCode;
            storedProcedure["@EthnicGroup"]                = data.EthnicGroup;
            storedProcedure["@PostCode"]                   = data.Postcode;
            storedProcedure["@AppointmentID"]              = data.AppointmentId;
            // AppointmentDateTime is sent here, and AppointmentDate and AppointmentTime are sent
            // further down from their own properties. Nothing in this method keeps the three
            // consistent with each other.
            storedProcedure["@AppointmentDateTime"]        = data.AppointmentDateTime;
            storedProcedure["@Clinic"]                     = data.ClinicCode;
            storedProcedure["@ConsultantName"]             = data.Consultant;
            storedProcedure["@Speciality"]                 = data.Specialty;
            storedProcedure["@Barcode"]                    = data.Barcode;
            storedProcedure["@LocationCode"]               = data.LocationCode;
            storedProcedure["@Location"]                   = data.Location;
            storedProcedure["@AreaCode"]                   = data.AreaCode;
            storedProcedure["@Address1"]                   = data.AddressLine1;
            storedProcedure["@Address2"]                   = data.AddressLine2;
            storedProcedure["@Address3"]                   = data.AddressLine3;
            storedProcedure["@Address4"]                   = data.AddressLine4;
            storedProcedure["@Mobile2Work"]                = data.Mobile2Work;
            storedProcedure["@VisitType"]                  = data.VisitType;
            storedProcedure["@LastRTTStatus"]              = data.LastRTTStatus;
            storedProcedure["@ReferralRefNo"]              = data.ReferralRefNo;
            storedProcedure["@PatientPathwayID"]           = data.PatientPathwayID;
            storedProcedure["@Religion"]                   = data.Religion;
            storedProcedure["@CivilState"]                 = data.CivilState;
            storedProcedure["@NextKinName"]                = data.NextKinName;
            storedProcedure["@NextKinAddress1"]            = data.NextKinAddress1;
            storedProcedure["@NextKinAddress2"]            = data.NextKinAddress2;
            storedProcedure["@NextKinAddress3"]            = data.NextKinAddress3;
            storedProcedure["@NextKinAddress4"]            = data.NextKinAddress4;
            storedProcedure["@NextKinPostcode"]            = data.NextKinPostcode;
            storedProcedure["@NextKinTelephone"]           = data.NextKinTelephone;
            // This is the one value that is computed rather than copied. For example, an empty
            // BeforeClinicPreActivity for clinic ABC, whose record points at pre-activity clinic
            // id 12 with code PRE1, sends PRE1. If ABC has no link, the empty value is sent
            // unchanged.
            storedProcedure["@BeforeClinicPreActivity"]    = AddClinicPreactivity(data.BeforeClinicPreActivity, data.ClinicCode);
            storedProcedure["@TransportReq"]               = data.TransportReq;
            storedProcedure["@IsVulnerable"]               = data.IsVulnerable;
            storedProcedure["@Disability"]                 = data.Disability;
            storedProcedure["@HospitalNumber"]             = data.HospitalNumber;
            storedProcedure["@ShowDemographicQuestions"]   = data.ShowDemographicsQuestions;
            storedProcedure["@NextKinRelation"]            = data.NextKinRelationship;
            storedProcedure["@PracticeName"]               = data.PracticeName;
            storedProcedure["@AppointmentDate"]            = data.AppointmentDate;
            storedProcedure["@AppointmentTime"]            = data.AppointmentTime;
            storedProcedure["@ClinicType"]                 = data.ClinicType;
            storedProcedure["@ConsultantID"]               = data.ConsultantId;
            storedProcedure["@Conabbr"]                    = data.Conabbr;
            storedProcedure["@DateUpdated"]                = data.DateUpdated;
            storedProcedure["@Demog"]                      = data.Demographic;
            storedProcedure["@Services"]                   = data.Services;
            storedProcedure["@ClinicDay"]                  = data.ClinicDay;
            storedProcedure["@ClinicPeriod"]               = data.ClinicPeriod;
            storedProcedure["@ConsultantLogin"]            = data.ConsultantLogin;
            // SqlDateTime.MinValue is the lowest value a SQL Server datetime accepts, and a
            // default DateTime lies below it. When DatePosted was never set, the parameter is left
            // unassigned instead of being given an out-of-range date.
            if (data.DatePosted > SqlDateTime.MinValue.Value)
            {
                storedProcedure["@DatePosted"]             = data.DatePosted;
            }
            storedProcedure["@ManualTime"]                 = data.ManualTime;
            storedProcedure["@Exception"]                  = data.Exception;
            storedProcedure["@OutcomeForm"]                = data.OutcomeForm;
            storedProcedure["@OutcomeFormSub"]             = data.OutcomeFormSub;
            storedProcedure["@InTouchAppointID"]           = data.InTouchAppointID;
            storedProcedure["@SourcePAS"]                  = data.SourcePas;

            // Nothing in this method catches a failure from the insert, so any exception from
            // ExecuteNonQuery reaches the caller directly.
            storedProcedure.ExecuteNonQuery();
        }

        /// <summary>
        /// Checks whether clinicPreactivityCode is empty, if it is then 
        /// gets the clinic being added and checks it's associated 
        /// preactivity clinic
        /// </summary>
        /// <param name="clinicPreactivityCode">The associated preactivity clinic</param>
        /// <param name="clinicCode">The clinic code being added</param>
        /// <returns>Returns the preactivity clinic code partaining to the 
        /// clinic being added</returns>
        private string AddClinicPreactivity(string clinicPreactivityCode, string clinicCode)
        {
            // Only a null or empty code triggers the lookups; a non-empty code from the caller is
            // returned exactly as given.
            if (string.IsNullOrEmpty(clinicPreactivityCode))
            {
                // Get preactivity clinic code; The clinic will be added so don't need to check site ID
                var clinic = this._clinicLocationService.GetClinic(clinicCode, string.Empty, DateTime.Now.ToString());
                // Both lookups pass DateTime.Now.ToString(), so the date text follows the server's
                // current culture. The chain continues only when the clinic exists and carries a
                // PreactivityClinicId.
                if (clinic != null && clinic.PreactivityClinicId.HasValue)
                {
                    var preactivityLinkedClinic = this._clinicLocationService.GetClinicById(clinic.PreactivityClinicId.Value,
                                                                                            DateTime.Now.ToString());
                    // If the linked id resolves to no clinic, the method falls through to the
                    // final return instead of failing.
                    if (preactivityLinkedClinic != null)
                    {
                        return preactivityLinkedClinic.ClinicCode;
                    }
                }
            }
            // Reached for a non-empty input, an unknown clinic, a clinic without a pre-activity
            // link, or a link that resolves to nothing. In the last three cases the caller's own
            // null or empty string comes back.
            return clinicPreactivityCode;
        }
    }
}
