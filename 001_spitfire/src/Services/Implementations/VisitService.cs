/*
 * Looks up, authenticates, creates and updates patient visits through stored procedures. Each
 * loaded visit is filled with its appointments from a second procedure and its patient from the
 * patient service. A new visit gets a generated id and an eight-character reference, is retried
 * until the insert reports no error, and is then linked to one appointment. Updating a visit can
 * also send pre-arrival events for its appointments through a SqlManager built with "Activity",
 * once both check timestamps are set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections;
using System.Globalization;
using Spitfire.Sql;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Services.Assemblers;
using Spitfire.Utilities;

namespace Spitfire.Services.Implementations
{
    public class VisitService : IVisitService
    {
        /// <summary>
        /// Fixed event id and action sent with every pre-arrival event in PreArrivePatient.
        /// </summary>
        private const int _arrivalEventId = -1;
        private const string _preArrivalAction = "PreArrival";

        [TrueClarity.Extensibility.ComponentModel.Locator]
        protected IPatientService _patientService;


        /// <summary>
        /// Returns the visit only when the stored date of birth parses as yyyyMMdd and month, day,
        /// gender initial and simplified postcode all match; the birth year is not checked, and any
        /// failure gives null.
        /// </summary>
        public Visit AuthenticateVisit(string visitReference, string gender, int monthOfBirth, int dayOfBirth, string postcode)
        {
            var visit = GetVisit(visitReference);

            if (visit != null)
            {

                DateTime dob;

                // A DOBString such as "19800315" parses to 15 March 1980; any other format makes
                // the method return null.
                if (DateTime.TryParseExact(visit.Patient.DOBString.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dob))
                {

                    // Do the simple postcodes match?

                    string simplePostcodePatient = PatientUtility.GetSimplePostcode(visit.Patient.Postcode);

                    // Both sides go through the same simplification helper and are then compared
                    // ignoring case.
                    string simplePostcodeEntered = PatientUtility.GetSimplePostcode(postcode);

                    // Gender compares only the first character, case-sensitively: "Female" matches
                    // a stored "F" but "female" does not. The whitespace check comes first so
                    // indexing [0] cannot fail on an empty string.
                    if (

                        monthOfBirth == dob.Month

                        &&

                        dayOfBirth == dob.Day

                        &&

                        !string.IsNullOrWhiteSpace(gender)

                        &&

                        string.Format("{0}", gender)[0].ToString() == visit.Patient.Gender

                        &&

                        simplePostcodePatient.Equals(simplePostcodeEntered, StringComparison.InvariantCultureIgnoreCase)

                        )
                    {
                        return visit;
                    }

                }

            }

            return null;
        }

        /// <summary>
        /// Matches on day of birth alone; a null dayOfBirth never equals the parsed day, so it
        /// always fails.
        /// </summary>
        public Visit AuthenticateVisit(string visitReference, int? dayOfBirth)
        {
            var visit = GetVisit(visitReference);
            if (visit != null)
            {
                DateTime dob;

                if (DateTime.TryParseExact(visit.Patient.DOBString.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dob))
                {
                    if (dayOfBirth == dob.Day)
                    {
                        return visit;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gives null when no row matches. Appointments and patient are loaded for every returned
        /// row before the first is picked.
        /// </summary>
        public Visit GetVisit(string visitReference)
        {
            var sql = new SqlManager();
            var sqlQuestion = sql.GetProcedure("anywhere_Visit_SelectCommand");
            sqlQuestion["Reference"] = visitReference;
            var questionTable = sqlQuestion.ExecuteTable();
            if (questionTable.Rows.Count > 0)
            {
                var visits = VisitAssembler.GetVisitsFromDataTable(questionTable).ToList();
                foreach (var visit in visits)
                {
                    visit.Appointments = GetVisitAppointments(visit.VisitId);
                    visit.Patient = _patientService.GetPatient(visit.PatientId);
                }
                return visits.FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        public IEnumerable<Visit> GetPatientVisits(int patientId)
        {
            return GetVisits(patientId);
        }

        public IEnumerable<Visit> GetVisits()
        {
            return GetVisits(null);
        }

        /// <summary>
        /// Both public lists use GetVisit's select procedure with PatientId instead of Reference;
        /// GetVisits() passes null. No rows gives an empty list, never null.
        /// </summary>
        private IEnumerable<Visit> GetVisits(int? patientId)
        {
            var sql = new SqlManager();
            var sqlQuestion = sql.GetProcedure("anywhere_Visit_SelectCommand");
            sqlQuestion["PatientId"] = patientId;
            var questionTable = sqlQuestion.ExecuteTable();
            List<Visit> visits = new List<Visit>();
            if (questionTable.Rows.Count > 0)
            {
                visits = VisitAssembler.GetVisitsFromDataTable(questionTable).ToList();
                foreach (var visit in visits)
                {
                    visit.Appointments = GetVisitAppointments(visit.VisitId);
                    visit.Patient = _patientService.GetPatient(visit.PatientId);
                }
            }
            return visits;

        }

        /// <summary>
        /// Gives an empty array rather than null when there are no rows, so callers can enumerate
        /// without a null check.
        /// </summary>
        private IEnumerable<UserData> GetVisitAppointments(Guid visitId)
        {
            var sql = new SqlManager();
            var sqlQuestion = sql.GetProcedure("anywhere_VisitAppointment_SelectCommand");
            sqlQuestion["@VisitId"] = visitId;
            var questionTable = sqlQuestion.ExecuteTable();
            if (questionTable.Rows.Count > 0)
            {
                var appointments = UserAssembler.GetUsersFromDataTable(questionTable);
                return appointments;
            }
            else
            {
                return new UserData[] { };
            }
        }

        /// <summary>
        /// The appointment is removed from the old visit before it is added to the new one; only
        /// the visit ids are used.
        /// </summary>
        public void MoveAppointmentBetweenVisits(Visit mismatchedVisit, Visit newVisit, int bpoutpatId)
        {
            RemoveAppointmentFromVisit(mismatchedVisit.VisitId, bpoutpatId);
            AddAppointmentToVisit(newVisit.VisitId, bpoutpatId);
        }

        public void RemoveAppointmentFromVisit(Guid mismatchedVisitId, int bpoutpatId)
        {
            var sql = new SqlManager();
            var sqlInsert = sql.GetProcedure("anywhere_VisitAppointment_DeleteCommand");
            sqlInsert["VisitId"] = mismatchedVisitId;
            sqlInsert["BpoutpatId"] = bpoutpatId;
            sqlInsert.ExecuteNonQuery();
        }

        public void CreateNewVisit(int patientId, DateTime visitDate, int bpoutpatId)
        {
            var visit = new Visit();
            visit.PatientId = patientId;
            visit.VisitDate = visitDate;
            visit.Created = DateTime.Now;

            bool success = false;
            // Each attempt uses a fresh Guid and a reference derived from it; any non-empty result
            // from InsertVisit counts as failure and triggers another attempt.
            while (!success)
            {
                var id = Guid.NewGuid();
                visit.VisitId = id;
                visit.Reference = GetConsistentLengthReference(id);

                var error = InsertVisit(visit);

                if (string.IsNullOrEmpty(error))
                {
                    success = true;
                }
            }
            AddAppointmentToVisit(visit.VisitId, bpoutpatId);
        }

        /// <summary>
        /// Hex of the id string's hash, padded to eight with 'V' and upper-cased: a hash of 0x1A2B
        /// gives "1a2b" then "1A2BVVVV"; a negative hash already has eight digits, e.g. -1 gives
        /// "FFFFFFFF".
        /// </summary>
        private string GetConsistentLengthReference(Guid visitId)
        {
            string visitString = visitId.ToString().GetHashCode().ToString("x"); // Convert to Hex-String
            string reference = visitString.PadRight(8, 'V').ToUpper();
            return reference;
        }

        public void AddAppointmentToVisit(Guid visitId, int bpoutpatId)
        {
            var sql = new SqlManager();
            var sqlInsert = sql.GetProcedure("anywhere_VisitAppointment_InsertCommand");
            sqlInsert["VisitId"] = visitId;
            sqlInsert["BpoutpatId"] = bpoutpatId;
            sqlInsert.ExecuteNonQuery();
        }

        /// <summary>
        /// Gives the procedure's scalar as a string, or an empty string when it returns null, which
        /// CreateNewVisit treats as success.
        /// </summary>
        private string InsertVisit(Visit visit)
        {
            var sql = new SqlManager();
            var sqlInsert = sql.GetProcedure("anywhere_Visit_InsertCommand");
            sqlInsert["VisitId"] = visit.VisitId;
            sqlInsert["PatientId"] = visit.PatientId;
            sqlInsert["Reference"] = visit.Reference;
            sqlInsert["Created"] = visit.Created;
            sqlInsert["VisitDate"] = visit.VisitDate;

            string result = "";

            var output = sqlInsert.ExecuteScalar();

            if (output != null)
            {
                result = output.ToString();
            }

            return result;
        }

        /// <summary>
        /// Pre-arrival is attempted only while PreArrived is unset, so once a timestamp is stored
        /// it is kept and no further events are sent.
        /// </summary>
        public Visit UpdateVisit(Visit visit)
        {
            var sql = new SqlManager();
            var sqlUpdate = sql.GetProcedure("anywhere_Visit_UpdateCommand");
            sqlUpdate["VisitId"] = visit.VisitId;
            sqlUpdate["VisitDate"] = visit.VisitDate;
            sqlUpdate["Created"] = visit.Created;
            sqlUpdate["InviteOpened"] = visit.InviteOpened;
            sqlUpdate["EmailInviteSent"] = visit.EmailInviteSent;
            sqlUpdate["SmsInviteSent"] = visit.SmsInviteSent;
            sqlUpdate["DemographicsChecked"] = visit.DemographicsChecked;
            sqlUpdate["AdditionalQuestionsChecked"] = visit.AdditionalQuestionsChecked;

            bool arrived;
            if (!visit.PreArrived.HasValue)
            {
                // The events are sent before the visit row is updated, and the timestamp is set
                // only when they were sent.
                arrived = PreArrivePatient(visit);
                if (arrived)
                {
                    visit.PreArrived = DateTime.Now;
                }
            }

            sqlUpdate["PreArrived"] = visit.PreArrived;

            sqlUpdate.ExecuteNonQuery();

            return visit;
        }

        private bool PreArrivePatient(Visit visit)
        {
            if (visit.DemographicsChecked.HasValue && visit.AdditionalQuestionsChecked.HasValue)
            {
                var sql = new SqlManager("Activity");
                var sqlEvent = sql.GetProcedure("AppointmentEventUpdate");
                sqlEvent["@Event_ID"] = _arrivalEventId;
                sqlEvent["@Action"] = _preArrivalAction;

                foreach (var appointment in visit.Appointments)
                {
                    sqlEvent["@Appointment_ID"] = appointment.ID;
                    sqlEvent.ExecuteNonQuery();
                }
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
