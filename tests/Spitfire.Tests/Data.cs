using System;
using System.Configuration;
using MySqlConnector;
using Spitfire.Domain;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Spitfire.Tests
{
    /// <summary>The rows a test puts in, straight into the database the test command serves.</summary>
    public static class Data
    {
        public static object Scalar(string sql, params object[] values)
        {
            // Any statement containing "activity." runs on the Activity connection and all others
            // on Spitfire, so one call cannot touch both schemas.
            using (var connection = new MySqlConnection(ConfigurationManager.ConnectionStrings[sql.Contains("activity.") ? "Activity" : "Spitfire"].ConnectionString))
            using (var command = new MySqlCommand(sql, connection))
            {
                for (var i = 0; i < values.Length; i++)
                {
                    // Values bind by position: the first is @p0, the second @p1, and so on.
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                connection.Open();
                // A plain INSERT or UPDATE gives null; the first column of the first row is only
                // returned when the statement selects something.
                return command.ExecuteScalar();
            }
        }

        /// <summary>So many minutes from now, and still today (the kiosk finds today's appointments): ahead in the morning, gone by in the afternoon.</summary>
        public static DateTime Today(int minutes)
        {
            // At 09:00, Today(20) is 09:20; at 15:00 it is 14:40. Any count up to 720 minutes
            // stays on today's date.
            return DateTime.Now.AddMinutes(DateTime.Now.Hour < 12 ? minutes : -minutes);
        }

        /// <summary>An appointment of a new patient due in ten minutes at CLINIC1, soon out of the visit import's window (which takes the first 50); returns the PAS id.</summary>
        public static string AddDueAppointment(string dob = "19800315", string sex = "F", string postcode = "BS1 4DJ")
        {
            // A fresh id per call keeps each test's rows apart, since nothing here deletes them.
            var patientId = "P" + Guid.NewGuid().ToString("N").Substring(0, 10);
            var due = DateTime.Now.AddMinutes(10);
            // The appointment time is stored three ways (date, date and time, and "HH:mm" text),
            // and anything that moves it must update all three.
            Scalar("INSERT INTO BpOutPat (PatientID, AppointmentID, Title, fname1, sname, dob, Sex, pcode, Address1, AppDate, AppDateTime, Apptime, Clinic, AreaCode, DteUpd) " +
                   "VALUES (@p0, @p1, 'Mrs', 'Ann', 'Smith', @p2, @p3, @p4, '1 High Street', @p5, @p6, @p7, 'CLINIC1', 'A1', NOW())",
                   patientId, "A" + patientId, dob, sex, postcode, due.Date, due, due.ToString("HH:mm"));
            return patientId;
        }

        /// <summary>Runs the visit import as the visit service does, and returns the reference of the patient's visit.</summary>
        public static string ImportVisit(string patientId)
        {
            ((PatientVisitImporter)ComponentLocator.Get<IDependencyInjector>().Create(typeof(PatientVisitImporter))).Run(0, 48);
            // The visit is found through the Patient row whose PasPatientId is the BpOutPat
            // patient id.
            return VisitReference(patientId);
        }

        /// <summary>The reference of the visit the import made for the patient.</summary>
        public static string VisitReference(string patientId)
        {
            // Gives null when the import made no visit for the patient.
            return (string)Scalar("SELECT v.Reference FROM Visit v JOIN Patient p ON p.PatientId = v.PatientId WHERE p.PasPatientId = @p0", patientId);
        }
    }
}
