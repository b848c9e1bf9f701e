/*
 * Finds patients with appointments and records their kiosk check-ins, running one stored procedure
 * per operation through SqlManager. Most lookups bind today's server date as yyyyMMdd alongside
 * the search values. They turn the returned table into UserData through UserAssembler, and the
 * single-user lookups hand back the entry with the lowest AppTime. CheckUserIn writes the check-in
 * row. SecondCheckUserIn moves a patient who is already checked in to a new destination: it first
 * confirms the destination is among the kiosk area's locations, then logs arrival and departure
 * events. The remaining methods append ethnicity, demographic and residency updates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Spitfire.Sql;
using Spitfire.Services.Assemblers;
using Spitfire.Services.Data;
using Spitfire.Utilities;

namespace Spitfire.Services.Implementations
{
    /// <summary>
    /// Every method builds its own SqlManager and procedure, and the class has no fields, so
    /// nothing carries over between calls.
    /// </summary>
    public class UserService : Contracts.IUserService
    {
        /// <summary>
        /// Returns all of today's matches for the user's date of birth, gender and postcode, as an
        /// empty array rather than null when none match. Unlike GetUserWithAppointment, it sends
        /// DOBString exactly as stored and sets neither AppTime nor Surname.
        /// </summary>
        public UserData[] GetAllUsersAppointments(UserData userData)
        {
            var sm = new SqlManager();
            var sp = sm.GetProcedure("checkin_GetUserWithAppointment");

            sp["@DateOfBirth"] = userData.DOBString;

            sp["@Gender"] = userData.Gender;
            sp["@Postcode"] = userData.Postcode;
            sp["@AppDate"] = DateTime.Now.ToString("yyyyMMdd");

            DataTable usersTable = sp.ExecuteTable();

            if (usersTable.Rows.Count > 0)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                return users.ToArray();
            }
            else
            {
                return new UserData[0];
            }

        }
        public UserData GetUserWithAppointment(CheckinUser userDetails)
        {
            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserWithAppointment");

            // Each part is zero-padded to at least two characters so the three join into yyyyMMdd.
            // For example, year 1985, month 3 and day 12 become "1985", "03" and "12", giving
            // "19850312".
            string tempBirthYear = userDetails.BirthYear.ToString().Length > 1 ? userDetails.BirthYear.ToString() : "0" + userDetails.BirthYear;
            string tempBirthMonth = userDetails.BirthMonth.ToString().Length > 1 ? userDetails.BirthMonth.ToString() : "0" + userDetails.BirthMonth;
            string tempBirthDay = userDetails.BirthDay.ToString().Length > 1 ? userDetails.BirthDay.ToString() : "0" + userDetails.BirthDay;           
            string appDate = DateTime.Now.ToString("yyyyMMdd");
            // HHmm uses the 24-hour clock, so 2:05 pm is sent as "1405".
            string appTime = DateTime.Now.ToString("HHmm");

            sp["@DateOfBirth"] = string.Format("{0}{1}{2}", tempBirthYear, tempBirthMonth, tempBirthDay);
            sp["@Gender"] = userDetails.Gender;
            sp["@Postcode"] = userDetails.Postcode;
            sp["@AppDate"] = appDate;
            sp["@AppTime"] = appTime;
            sp["@Surname"] = userDetails.Surname;

            DataTable usersTable = sp.ExecuteTable();

            if (usersTable.Rows.Count > 0)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                // The rows are sorted by AppTime and the loop returns on its first pass, giving
                // the lowest AppTime. An empty result falls through to a blank UserData with
                // default fields, so callers detect "not found" from its contents rather than from
                // null.
                foreach (var user in users.OrderBy(i => i.AppTime).ToArray())
                {
                    return user;
                }
            }
            
            return new UserData();
        }

        public UserData GetUserForSecondaryCheckin(CheckinUser userDetails)
        {
            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserForSecondaryCheckin");

            // Only the day of the month is sent, padded to two digits (7 becomes "07"). No year,
            // month or appointment date is passed.
            string tempBirthDay = userDetails.BirthDay.ToString().Length > 1 ? userDetails.BirthDay.ToString() : "0" + userDetails.BirthDay;

            sp["@DayOfBirth"] = tempBirthDay;
            
            DataTable usersTable = sp.ExecuteTable();

            // Exactly one row is required. Both zero rows and several rows return a blank
            // UserData, so an ambiguous day of birth never selects anyone.
            if (usersTable.Rows.Count == 1)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                foreach (var user in users.OrderBy(i => i.AppTime).ToArray())
                {
                    return user;
                }
            }
            
            return new UserData();
        }

        /// <summary>
        /// Sends today's date and the hospital number. Unlike the sibling lookups, it returns null
        /// rather than a blank UserData when nothing matches, so callers must null-check this one.
        /// </summary>
        public UserData GetUserByHospitalNumber(string hospitalNumber)
        {
            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserByHospitalNumber");

            string appDate = DateTime.Now.ToString("yyyyMMdd");

            sp["@AppDate"] = appDate;
            sp["@HospitalNo"] = hospitalNumber;

            DataTable usersTable = sp.ExecuteTable();

            if (usersTable.Rows.Count > 0)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                foreach (var user in users.OrderBy(i => i.AppTime).ToArray())
                {
                    return user;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches the scanned letter code against today's date and returns the lowest AppTime, or
        /// a blank UserData when there is no row.
        /// </summary>
        public UserData GetUserByAppointmentLetterBarcode(string code)
        {
            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserByAppointmentLetterBarcode");

            var appDate = DateTime.Now.ToString("yyyyMMdd");

            sp["@AppDate"] = appDate;
            sp["@Code"] = code;

            DataTable usersTable = sp.ExecuteTable();

            if (usersTable.Rows.Count > 0)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                foreach (var user in users.OrderBy(i => i.AppTime).ToArray())
                {
                    return user;
                }
            }
            return new UserData();
        }

        /// <summary>
        /// No date is sent here, unlike the barcode and hospital-number lookups; only the patient
        /// and appointment ids narrow the result.
        /// </summary>
        public UserData GetUserAppointment(string patientId, int appointmentid)
        {
            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserAppointment");

            sp["@Patient_ID"] = patientId;
            sp["@Appointment_ID"] = appointmentid;

            DataTable usersTable = sp.ExecuteTable();

            if (usersTable.Rows.Count > 0)
            {
                var users = UserAssembler.GetUsersFromDataTable(usersTable);
                foreach (var user in users.OrderBy(i => i.AppTime).ToArray())
                {
                    return user;
                }

            }
            
            return new UserData();
        }

        public void InsertEthnicityUpdate(string patientId, string patientName, string ethnicity)
        {

            var sm = new SqlManager();
            var sp = sm.GetProcedure("sp_Insert_EthnicityUpdate");
                        
            sp["@patientId"] = patientId;
            sp["@patientName"] = patientName;
            sp["@ethnicity"] = ethnicity;
            // The timestamp is DateTime.Now, the server's local clock, not a time supplied by the
            // caller.
            sp["@date"] = DateTime.Now;

            sp.ExecuteNonQuery();

        }

        public void UpdateDemographicsHaveChanged(string patientId, string changeString)
        {

            var sm = new SqlManager();
            var sp = sm.GetProcedure("sp_Insert_DemographicChanges");

            sp["@patientId"] = patientId;
            // changeString is passed through as one value; this method neither parses nor checks
            // it.
            sp["@demograohicUpdates"] = changeString;
            sp.ExecuteNonQuery();

        }

        /// <summary>
        /// Writes the check-in row through sp_Insert_OutPatRec. Any exception is rethrown to the
        /// caller, so a completed call always returns true.
        /// </summary>
        private bool CheckIn(UserData user)
        {
            try
            {

                var sm = new SqlManager();
                var sp = sm.GetProcedure("sp_Insert_OutPatRec");

                sp["@fname1"] = user.Firstname;
                sp["@fname2"] = user.Firstname2;
                sp["@sname"] = user.Surname;
                sp["@dob"] = user.DOBString;
                sp["@natpraccode"] = user.NatPracCode;
                sp["@fullgpcode"] = user.FullGPCode;
                sp["@ethnic"] = user.EthnicGroup;
                sp["@pcode"] = user.Postcode;
                sp["@AppointmentID"] = user.AppointmentID;
                sp["@PatientID"] = user.PatientID;
                sp["@consultant"] = user.Consultant;
                sp["@spec"] = user.Speciality;
                sp["@clinic"] = user.Clinic;
                // AppDate is bound only when AppDateTime converts; otherwise the parameter is left
                // unassigned rather than set to a value.
                var aptDate = AppointmentUtility.ConvertToAppDateFormat(user.AppDateTime);
                if (aptDate.HasValue)
                {
                    sp["@AppDate"] = aptDate;
                }
                sp["@AppTime"] = user.AppTime;
                sp["@Services"] = user.Services;
                // Demog is always sent as an empty string, whatever the user's data holds.
                sp["@Demog"] = "";
                sp["@HighVis"] = user.HighVis;

                sp.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }

        /// <summary>
        /// Binds exactly the same parameters as CheckIn but runs sp_Complete_Checkin. The two
        /// parameter lists are maintained separately, so a change to one needs repeating in the
        /// other.
        /// </summary>
        public bool CompleteCheckin(UserData user)
        {
            try
            {

                var sm = new SqlManager();
                var sp = sm.GetProcedure("sp_Complete_Checkin");

                sp["@fname1"] = user.Firstname;
                sp["@fname2"] = user.Firstname2;
                sp["@sname"] = user.Surname;
                sp["@dob"] = user.DOBString;
                sp["@natpraccode"] = user.NatPracCode;
                sp["@fullgpcode"] = user.FullGPCode;
                sp["@ethnic"] = user.EthnicGroup;
                sp["@pcode"] = user.Postcode;
                sp["@AppointmentID"] = user.AppointmentID;
                sp["@PatientID"] = user.PatientID;
                sp["@consultant"] = user.Consultant;
                sp["@spec"] = user.Speciality;
                sp["@clinic"] = user.Clinic;
                var aptDate = AppointmentUtility.ConvertToAppDateFormat(user.AppDateTime);
                if (aptDate.HasValue)
                {
                    sp["@AppDate"] = aptDate;
                }
                sp["@AppTime"] = user.AppTime;
                sp["@Services"] = user.Services;
                sp["@Demog"] = "";
                sp["@HighVis"] = user.HighVis;

                sp.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return true;
        }


        public bool CheckUserIn(UserData user, bool titleConfirmed, bool nameConfirmed, bool homePhoneConfirmed, bool mobilePhoneConfirmed,
                      bool ethnicityConfirmed, bool gpNameConfirmed, bool postcodeConfirmed)
        {

            // A null user skips both the insert and the lookup and returns false. Otherwise the
            // result is CheckIn's, which is true or an exception.
            var returnValue = false;
            if (user != null)
            {
                returnValue = this.CheckIn(user);
            }

            // After the insert, the same person's other appointments for today are fetched, sorted
            // by AppTime, and kept only where AppointmentUtility.IsTimeValid accepts them.
            var users = user != null ? this.GetAllUsersAppointments(user) : new UserData[0];

            List<UserData> validUsers = new List<UserData>();

            foreach (var u in users.OrderBy(i => i.AppTime).ToArray())
            {
                var currentUser = u;
                if (AppointmentUtility.IsTimeValid(currentUser))
                {
                    validUsers.Add(currentUser);
                }
            }

            if (validUsers.Count > 1)
            {
                validUsers = validUsers.Skip(1).ToList();
                foreach (var u in validUsers)
                {
                    var currentUser = u;
                    if (AppointmentUtility.IsTimeValid(currentUser))
                    {
                    }
                }
            }
          
            return returnValue;
        }

        /// <summary>
        /// Returns the destination check-in id when the appointment has a routing row and that id
        /// belongs to the kiosk area, and returns 0 in every other case, so 0 is the failure value.
        /// </summary>
        public int SecondCheckUserIn(UserData user, string kioskArea)
        {
            bool success = false;
            string kioskUser = "";
            int sentToEventID = 0;
            int sentFromID = 0;
            int sentFromEventID = 0;
            int sentToCheckinID = 0;
            int sentToID = 0;

            SqlManager sm = new SqlManager();
            SqlProcedure sp = sm.GetProcedure("checkin_GetUserDestination");
            sp["@AppointmentPK"] = user.ID;

            DataTable checkinTable = sp.ExecuteTable();

            if (checkinTable.Rows.Count > 0)
            {
                // Only the first row is read. Each int cast needs its column to hold an int; a
                // database null there throws InvalidCastException.
                kioskUser = checkinTable.Rows[0]["KioskUser"].ToString();

                sentToID = (int)checkinTable.Rows[0]["SentToId"];
                sentToEventID = (int)checkinTable.Rows[0]["SentToEventId"];
                sentFromID =(int)checkinTable.Rows[0]["SentFromId"];
                sentFromEventID = (int)checkinTable.Rows[0]["SendFromEventId"];
                sentToCheckinID = (int)checkinTable.Rows[0]["SentToCheckinId"];

                // Events are written only after the location check passes. A patient at a kiosk
                // area that does not contain the destination gets no Arrival or Depart record, and
                // the method returns 0.
                if (this.IsValidLocation(sentToCheckinID, kioskArea))
                {
                    success = true;

                    //record the events so we know patient has arrived and departed.
                    this.AppointmentEventUpdate(sentToEventID, "Arrival", kioskUser);
                    // Depart is logged against the event read from the SendFromEventId column,
                    // while Arrival goes on the SentToEventId event.
                    this.AppointmentEventUpdate(sentFromEventID, "Depart", kioskUser);

                }

            }

            return success ? sentToCheckinID : 0;
        }

        /// <summary>
        /// Sends only the event id and action, with Event_ID, Appointment_ID and Location_ID passed
        /// as null. Returns true whenever ExecuteNonQuery completes without throwing.
        /// </summary>
        private bool AppointmentEventUpdate(int AppointmentEvent_Id, string Action, string User_GUID) 
        {
            var sm = new SqlManager();
            var sp = sm.GetProcedure("checkin_ActivityDB_AppointmentEventUpdate");

            sp["@AppointmentEvent_ID"] = AppointmentEvent_Id;
            sp["@Event_ID"] = null;
            sp["@Appointment_ID"] = null;
            sp["@Location_ID"] = null;
            sp["@Action"] = Action;

            sp.ExecuteNonQuery();

            return true;
        }

        /// <summary>
        /// Lists the kiosk area's location rows and compares each locationid to the id as strings.
        /// For example, a numeric 7 in the column matches location 7, and an empty table returns
        /// false at once.
        /// </summary>
        private bool IsValidLocation(int location, string kioskArea)
        {
            var sm = new SqlManager();
            var sp = sm.GetProcedure("checkin_getKioskAreaLocations");

            sp["@id"] = kioskArea;
            DataTable kioskAreaTable = sp.ExecuteTable();
            
            if (kioskAreaTable.Rows.Count > 0)
            {
                foreach (DataRow item in kioskAreaTable.Rows)
                {
                    if (item["locationid"].ToString() == location.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The arrival month, day and year are bound as three separate nullable values rather than
        /// one date, so each can be passed as null independently of the others.
        /// </summary>
        public void InsertResidencyUpdate(string patientId, string patientName, bool isUKResidentFor12Months, bool? isFutureUKPermanentResident, int? ukArrivalMonth, int? ukArrivalDay, int? ukArrivalYear)
        {
            var sm = new SqlManager();
            var sp = sm.GetProcedure("sp_Insert_ResidencyUpdate");

            sp["@patientId"] = patientId;
            sp["@patientName"] = patientName;
            sp["@date"] = DateTime.Now;
            sp["@isUKResidentFor12Months"] = isUKResidentFor12Months;
            sp["@isFutureUKPermanentResident"] = isFutureUKPermanentResident;
            sp["@ukArrivalMonth"] = ukArrivalMonth;
            sp["@ukArrivalDay"] = ukArrivalDay;
            sp["@ukArrivalYear"] = ukArrivalYear;

            sp.ExecuteNonQuery();
        }
    }
}
