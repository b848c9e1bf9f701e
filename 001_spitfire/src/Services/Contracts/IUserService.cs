/*
 * Finds check-in users by entered details, appointment letter barcode, hospital number, or patient
 * and appointment id, and drives check-in. That covers a first check-in with one confirmation flag
 * per detail, a second check-in for a kiosk area, and completion. It also records demographic,
 * ethnicity and residency changes for a patient.
 */
using System;
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IUserService
    {
        UserData GetUserWithAppointment(CheckinUser userDetails);
        void UpdateDemographicsHaveChanged(string patientId, string changeString);
        UserData[] GetAllUsersAppointments(UserData userData);
        UserData GetUserByAppointmentLetterBarcode(string code);
        UserData GetUserForSecondaryCheckin(CheckinUser userData);
        Data.UserData GetUserByHospitalNumber(string hospitalNumber);
        Services.Data.UserData GetUserAppointment(string patientId, int appointmentid);
        void InsertEthnicityUpdate(string patientId, string patientName, string ethnicity);
        bool CheckUserIn(UserData user, bool titleConfirmed, bool nameConfirmed, bool homePhoneConfirmed, bool mobilePhoneConfirmed, bool ethnicityConfirmed, bool gpNameConfirmed, bool postcodeConfirmed);
        /// <summary>
        /// Second check-in returns an int, while first check-in and completion return bool.
        /// </summary>
        int SecondCheckUserIn(UserData user, string kioskArea);
        bool CompleteCheckin(UserData user);
        /// <summary>
        /// Future residency and the UK arrival day, month and year are nullable, so they can be
        /// left unset.
        /// </summary>
        void InsertResidencyUpdate(string patientId, string patientName, bool isUKResidentFor12Months, Boolean? isFutureUKPermanentResident, int? ukArrivalMonth, int? ukArrivalDay, int? ukArrivalYear);
    }
}
