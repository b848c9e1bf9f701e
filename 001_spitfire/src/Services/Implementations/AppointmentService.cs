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
            var storedProcedurce = sqlManager.GetProcedure("checkin_BpOutPat_InsertCommand");

            storedProcedurce["@NHSNumber"]                  = data.NHSNumber;
            storedProcedurce["@PatientID"]                  = data.PatientId;
            storedProcedurce["@Title"]                      = data.Title;
            storedProcedurce["@FirstName"]                  = data.FirstForename;
            storedProcedurce["@SecondName"]                 = data.SecondForename;
            storedProcedurce["@SurName"]                    = data.Surname;
            storedProcedurce["@DateOfBirth"]                = data.DateOfBirth;
            storedProcedurce["@Sex"]                        = data.Sex;
            storedProcedurce["@HomeTelephone"]              = data.TelephoneNumber;
            storedProcedurce["@MobileTelephone"]            = data.MobileNumber;
            storedProcedurce["@GpName"]                     = data.GpName;
            storedProcedurce["@FullGpCode"]                 = data.GpCode;
            storedProcedurce["@EthnicGroup"]                = data.EthnicGroup;
            storedProcedurce["@PostCode"]                   = data.Postcode;
            storedProcedurce["@AppointmentID"]              = data.AppointmentId;
            storedProcedurce["@AppointmentDateTime"]        = data.AppointmentDateTime;
            storedProcedurce["@Clinic"]                     = data.ClinicCode;
            storedProcedurce["@ConsultantName"]             = data.Consultant;
            storedProcedurce["@Speciality"]                 = data.Specialty;
            storedProcedurce["@Barcode"]                    = data.Barcode;
            storedProcedurce["@LocationCode"]               = data.LocationCode;
            storedProcedurce["@Location"]                   = data.Location;
            storedProcedurce["@AreaCode"]                   = data.AreaCode;
            storedProcedurce["@Address1"]                   = data.AddressLine1;
            storedProcedurce["@Address2"]                   = data.AddressLine2;
            storedProcedurce["@Address3"]                   = data.AddressLine3;
            storedProcedurce["@Address4"]                   = data.AddressLine4;
            storedProcedurce["@Mobile2Work"]                = data.Mobile2Work;
            storedProcedurce["@VisitType"]                  = data.VisitType;
            storedProcedurce["@LastRTTStatus"]              = data.LastRTTStatus;
            storedProcedurce["@ReferralRefNo"]              = data.ReferralRefNo;
            storedProcedurce["@PatientPathwayID"]           = data.PatientPathwayID;
            storedProcedurce["@Religion"]                   = data.Religion;
            storedProcedurce["@CivilState"]                 = data.CivilState;
            storedProcedurce["@NextKinName"]                = data.NextKinName;
            storedProcedurce["@NextKinAddress1"]            = data.NextKinAddress1;
            storedProcedurce["@NextKinAddress2"]            = data.NextKinAddress2;
            storedProcedurce["@NextKinAddress3"]            = data.NextKinAddress3;
            storedProcedurce["@NextKinAddress4"]            = data.NextKinAddress4;
            storedProcedurce["@NextKinPostcode"]            = data.NextKinPostcode;
            storedProcedurce["@NextKinTelephone"]           = data.NextKinTelephone;
            storedProcedurce["@BeforeClinicPreActivity"]    = AddClinicPreactivity(data.BeforeClinicPreActivity, data.ClinicCode);
            storedProcedurce["@TransportReq"]               = data.TransportReq;
            storedProcedurce["@IsVulnerable"]               = data.IsVulnerable;
            storedProcedurce["@Disability"]                 = data.Disability;
            storedProcedurce["@HospitalNumber"]             = data.HospitalNumber;
            storedProcedurce["@ShowDemographicQuestions"]   = data.ShowDemographicsQuestions;
            storedProcedurce["@NextKinRelation"]            = data.NextKinRelationship;
            storedProcedurce["@PracticeName"]               = data.PracticeName;
            storedProcedurce["@AppointmentDate"]            = data.AppointmentDate;
            storedProcedurce["@AppointmentTime"]            = data.AppointmentTime;
            storedProcedurce["@ClinicType"]                 = data.ClinicType;
            storedProcedurce["@ConsultantID"]               = data.ConsultantId;
            storedProcedurce["@Conabbr"]                    = data.Conabbr;
            storedProcedurce["@DateUpdated"]                = data.DateUpdated;
            storedProcedurce["@Demog"]                      = data.Demographic;
            storedProcedurce["@Services"]                   = data.Services;
            storedProcedurce["@ClinicDay"]                  = data.ClinicDay;
            storedProcedurce["@ClinicPeriod"]               = data.ClinicPeriod;
            storedProcedurce["@ConsultantLogin"]            = data.ConsultantLogin;
            if (data.DatePosted > SqlDateTime.MinValue.Value)
            {
                storedProcedurce["@DatePosted"]             = data.DatePosted;
            }
            storedProcedurce["@ManualTime"]                 = data.ManualTime;
            storedProcedurce["@Exception"]                  = data.Exception;
            storedProcedurce["@OutcomeForm"]                = data.OutcomeForm;
            storedProcedurce["@OutcomeFormSub"]             = data.OutcomeFormSub;
            storedProcedurce["@InTouchAppointID"]           = data.InTouchAppointID;
            storedProcedurce["@SourcePAS"]                  = data.SourcePas;

            storedProcedurce.ExecuteNonQuery();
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
            if (string.IsNullOrEmpty(clinicPreactivityCode))
            {
                // Get preactivity clinic code; The clinic will be added so don't need to check site ID
                var clinic = this._clinicLocationService.GetClinic(clinicCode, string.Empty, DateTime.Now.ToString());
                if (clinic != null && clinic.PreactivityClinicId.HasValue)
                {
                    var preactivityLinkedClinic = this._clinicLocationService.GetClinicById(clinic.PreactivityClinicId.Value,
                                                                                            DateTime.Now.ToString());
                    if (preactivityLinkedClinic != null)
                    {
                        return preactivityLinkedClinic.ClinicCode;
                    }
                }
            }
            return clinicPreactivityCode;
        }
    }
}
