/*
 * Exercises the services the kiosk pages call. Patients are found by birth date, gender and
 * postcode, by letter barcode, or by hospital number. Check-in is tried inside and outside the
 * clinic window, and a second check-in is made at a called location. The tests also cover
 * demographic and additional-question answers, location-based screen texts, address lookup, and
 * check-in state logging. Each test calls WebRequest.Begin with a SiteKiosk user agent, creates
 * its own patient through Patient, and resolves services with Service<T>. The question tests put
 * the matched user into Session["MatchingUser"] before calling the question services.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using Spitfire.Components.Localization;
using Spitfire.Domain;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Utilities;
using Spitfire.Web.Controllers;
using Spitfire.Web.UI;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using TrueClarity.Extensibility.Data.Contracts;
using Xunit;

namespace Spitfire.Tests
{
    /// <summary>The services and helpers the kiosk pages call, as the tests host's config joins them.</summary>
    public class KioskServiceTests
    {
        /// <summary>
        /// This user agent is passed to WebRequest.Begin by every test in this class.
        /// </summary>
        private const string KioskBrowser = "Mozilla/4.0 (compatible; MSIE 7.0; SiteKiosk 7.1)";

        private static T Service<T>()
        {
            return ComponentLocator.Get<IServiceLocator>().Get<T>();
        }

        /// <summary>A new patient born on 12 July 1965 with an appointment at CLINIC1 due at the given time, and the kiosk's way of finding it.</summary>
        private static CheckinUser Patient(DateTime due)
        {
            // The postcode is "T", then six upper-case hex characters, then " 1AA", for example
            // "T3F9A0C 1AA". Every patient here shares birth date 12 July 1965 and gender F, so
            // this random postcode is what makes a search match only the row just inserted.
            var postcode = "T" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant() + " 1AA";
            var patientId = Data.AddDueAppointment("19650712", "F", postcode);
            // AddDueAppointment sets the appointment ten minutes ahead. This overwrites the date,
            // the date-time and the HH:mm text with due, so a test can place the appointment
            // outside the window.
            Data.Scalar("UPDATE BpOutPat SET AppDate = @p1, AppDateTime = @p2, Apptime = @p3 WHERE PatientID = @p0",
                patientId, due.Date, due, due.ToString("HH:mm"));
            // The search fields mirror the inserted row: dob 19650712 splits into year 1965, month
            // 7 and day 12.
            return new CheckinUser { BirthYear = 1965, BirthMonth = 7, BirthDay = 12, Gender = "F", Postcode = postcode };
        }

        [Fact]
        public void PatientIsFoundByBirthDateGenderAndPostcodeOrByLetterBarcodeOrHospitalNumber()
        {
            WebRequest.Begin(KioskBrowser);
            // Data.Today(20) is twenty minutes ahead when run before noon and twenty minutes back
            // after noon.
            var patient = Patient(Data.Today(20));
            var users = Service<IUserService>();

            var found = users.GetUserWithAppointment(patient);
            // The barcode and hospital number are built from the found row's Id, giving "L" + ID
            // and "H" + ID. That Id is known only after the first lookup, and using it keeps both
            // values unique to this row.
            Data.Scalar("UPDATE BpOutPat SET Barcode = @p0, HospitalNumber = @p1 WHERE Id = @p2", "L" + found.ID, "H" + found.ID, found.ID);
            // With birth day 13 the search no longer matches. The assertion below shows the result
            // is a user whose PatientID is null, not a null user.
            patient.BirthDay = 13;

            Assert.Equal("CLINIC1", found.Clinic);
            Assert.Null(users.GetUserWithAppointment(patient).PatientID);
            Assert.Equal(found.PatientID, users.GetUserByAppointmentLetterBarcode("L" + found.ID).PatientID);
            Assert.Equal(found.PatientID, users.GetUserByHospitalNumber("H" + found.ID).PatientID);
        }

        [Fact]
        public void CheckInIsRecordedForAnAppointmentInsideTheClinicWindow()
        {
            WebRequest.Begin(KioskBrowser);
            var users = Service<IUserService>();
            // Out of the window (60 minutes before, 30 after).
            var early = users.GetUserWithAppointment(Patient(Data.Today(90)));
            // Twenty minutes falls inside the window either way: twenty minutes ahead in the
            // morning, or twenty minutes late in the afternoon, which is within the 30. The early
            // patient at 90 minutes is out both ways, since 90 is more than 60 ahead and more than
            // 30 late.
            var due = users.GetUserWithAppointment(Patient(Data.Today(20)));

            Assert.False(AppointmentUtility.IsTimeValid(early));
            Assert.True(AppointmentUtility.IsTimeValid(due));
            // A null user gives false rather than throwing.
            Assert.False(users.CheckUserIn(null, true, true, true, true, true, true, true));
            Assert.True(users.CheckUserIn(due, true, true, true, true, true, true, true));
            Assert.True(users.CompleteCheckin(due));
            users.UpdateDemographicsHaveChanged(due.PatientID, "Address");
            users.InsertEthnicityUpdate(due.PatientID, "Ann Smith", "A");
            // The 2020 passed here is read back below as UKArrivalYear.
            users.InsertResidencyUpdate(due.PatientID, "Ann Smith", false, true, 6, 1, 2020);

            // The appointment is read back by patient and appointment id, so the flags asserted
            // next come from a fresh lookup and not from the due object.
            var checkedIn = users.GetUserAppointment(due.PatientID, due.ID);
            Assert.True(checkedIn.PassedFirstCheckIn);
            Assert.Equal("Address", checkedIn.DemographicUpdates);
            Assert.Equal(true, Data.Scalar("SELECT Completed FROM OutPatRec WHERE PatientID = @p0", due.PatientID));
            Assert.Equal("A", Data.Scalar("SELECT Ethnicity FROM EthnicityUpdate WHERE PatientId = @p0", due.PatientID));
            Assert.Equal(2020, Data.Scalar("SELECT UKArrivalYear FROM ResidencyUpdate WHERE PatientId = @p0", due.PatientID));
        }

        [Fact]
        public void SecondCheckInAtTheCalledLocationStampsArrivalAndDeparture()
        {
            WebRequest.Begin(KioskBrowser);
            var users = Service<IUserService>();
            var user = users.GetUserWithAppointment(Patient(Data.Today(20)));
            // Scalar picks the Activity connection because the SQL contains "activity.".
            // LAST_INSERT_ID in the same command returns the key of the row just inserted, here
            // for Event_ID 1.
            var from = Convert.ToInt32(Data.Scalar("INSERT INTO activity.AppointmentEvent (Appointment_ID, Event_ID) VALUES (@p0, 1); SELECT LAST_INSERT_ID()", user.ID));
            var to = Convert.ToInt32(Data.Scalar("INSERT INTO activity.AppointmentEvent (Appointment_ID, Event_ID) VALUES (@p0, 2); SELECT LAST_INSERT_ID()", user.ID));
            // This destination row links the appointment from the from event to the to event. The
            // assertions expect SecondCheckUserIn to stamp the arrival on to and the departure on
            // from.
            Data.Scalar("INSERT INTO AppointmentDestination (AppointmentPK, KioskUser, SentToId, SentToEventId, SentFromId, SendFromEventId, SentToCheckinId) " +
                        "VALUES (@p0, 'nurse', 2, @p1, 1, @p2, 1)", user.ID, to, from);

            // "A1" is the kiosk area the other tests read from KioskSettings.
            Assert.Equal(1, users.SecondCheckUserIn(user, "A1"));
            Assert.Equal("Arrival", Data.Scalar("SELECT Action FROM activity.AppointmentEvent WHERE AppointmentEvent_ID = @p0 AND ArrivalTime IS NOT NULL", to));
            Assert.Equal("Depart", Data.Scalar("SELECT Action FROM activity.AppointmentEvent WHERE AppointmentEvent_ID = @p0 AND DepartTime IS NOT NULL", from));
        }

        [Fact]
        public void KioskQuestionsAreSavedForTheMatchedPatientAndAForcingAnswerSendsToReception()
        {
            WebRequest.Begin(KioskBrowser);
            var user = Service<IUserService>().GetUserWithAppointment(Patient(Data.Today(20)));
            HttpContext.Current.Session["MatchingUser"] = user;
            var demographics = Service<IDemographicService>();
            var custom = Service<ICustomQuestionsService>();

            var questions = demographics.GetDemographicQuestions(user.ID, false);
            // The questions are found by ResourceKey, not by a fixed position, because
            // AnswerQuestion takes the index of the question in this list.
            var address = Array.FindIndex(questions, q => q.ResourceKey == "address");
            var nextOfKinAddress = Array.FindIndex(questions, q => q.ResourceKey == "nextofkinaddress");
            Assert.Equal("1 High Street", questions[address].UserFieldValue);
            // Answering No with a new value stores "2 Low Street" as FieldChangedTo for QuestionId
            // 3 and yields an Address1 update step. The Yes to the next-of-kin address adds no
            // step, so exactly one step is expected.
            Assert.True(demographics.AnswerQuestion(DemographicQuestionAnswer.No, address, "2 Low Street"));
            Assert.True(demographics.AnswerQuestion(DemographicQuestionAnswer.Yes, nextOfKinAddress));
            Assert.Equal(new[] { "~/UpdateAddress.aspx?column=Address1" }, demographics.GetNextSteps().Select(s => s.Step));
            Assert.Equal("2 Low Street", Data.Scalar("SELECT FieldChangedTo FROM DemographicQuestionAnswer WHERE BpOutpatId = @p0 AND QuestionId = 3", user.ID));

            // The interpreter question is located by QuestionId "1". Its index is what
            // AnswerQuestion takes, along with the answer value.
            var interpreter = Array.FindIndex(custom.GetAdditionalQuestions(user.ID), q => q.QuestionId == "1");
            Assert.False(custom.GetRedirectToReception(user.ID));
            // Before this answer the redirect is false. Answer "1" makes it true and is stored as
            // "Yes".
            Assert.True(custom.AnswerQuestion("1", interpreter));
            Assert.True(custom.GetRedirectToReception(user.ID));
            Assert.Equal("Yes", Data.Scalar("SELECT ResponseGiven FROM AdditionalQuestionResponse WHERE BpOutpatId = @p0 AND QuestionId = 1", user.ID));
        }

        [Fact]
        public void NextOfKinAddressAnsweredFirstLeavesTheLaterStepsToDo()
        {
            WebRequest.Begin(KioskBrowser);
            var user = Service<IUserService>().GetUserWithAppointment(Patient(Data.Today(20)));
            HttpContext.Current.Session["MatchingUser"] = user;
            var demographics = Service<IDemographicService>();
            // A kiosk that asks for the next of kin's address before the patient's own.
            var questions = demographics.GetDemographicQuestions(user.ID, false).OrderBy(q => q.ResourceKey != "nextofkinaddress").ToArray();
            // The reordered array is stored under DemographicQuestions. The indexes passed below
            // are positions in it, and 0 is the next-of-kin address.
            HttpContext.Current.Session["DemographicQuestions"] = questions;

            demographics.AnswerQuestion(DemographicQuestionAnswer.No, 0, "3 Low Street");
            demographics.AnswerQuestion(DemographicQuestionAnswer.No, Array.FindIndex(questions, q => q.ResourceKey == "address"), "2 Low Street");

            // The two update steps are expected in the order the No answers were given: next of
            // kin first, then the patient's own address.
            Assert.Equal(new[] { "~/UpdateAddress.aspx?column=NextKinAddress1", "~/UpdateAddress.aspx?column=Address1" }, demographics.GetNextSteps().Select(s => s.Step));
        }

        [Fact]
        public void ChangedKioskAnswerIsTheOneSaved()
        {
            WebRequest.Begin(KioskBrowser);
            var user = Service<IUserService>().GetUserWithAppointment(Patient(Data.Today(20)));
            HttpContext.Current.Session["MatchingUser"] = user;
            var custom = Service<ICustomQuestionsService>();
            var interpreter = Array.FindIndex(custom.GetAdditionalQuestions(user.ID), q => q.QuestionId == "1");

            // The same question is answered "1" and then "2". The assertions expect the later
            // answer to win: no redirect, and "No" in the newest row.
            custom.AnswerQuestion("1", interpreter);
            custom.AnswerQuestion("2", interpreter);

            Assert.False(custom.GetRedirectToReception(user.ID));
            // ORDER BY Id DESC LIMIT 1 reads only the newest response row, so the check holds
            // whether earlier rows are kept or replaced.
            Assert.Equal("No", Data.Scalar("SELECT ResponseGiven FROM AdditionalQuestionResponse WHERE BpOutpatId = @p0 ORDER BY Id DESC LIMIT 1", user.ID));
        }

        [Fact]
        public void ScreenTextsAreThoseOfTheKioskAreaAndThePatientsClinic()
        {
            WebRequest.Begin(KioskBrowser);
            var user = Service<IUserService>().GetUserWithAppointment(Patient(Data.Today(20)));
            // The current kiosk from storage supplies the Area passed to each text lookup below.
            var kiosk = ComponentLocator.Get<IStorage>().Get<CurrentKiosk>();
            var texts = Service<ILocationBasedTextService>();

            // The clinic location service, the user, the localization component and the kiosk are
            // passed together. The text returned must carry both the clinic's message and its
            // image.
            var reception = texts.Get(Service<IClinicLocationService>(), user, 1, 1, LocationBasedTextType.Reception, ComponentLocator.Get<ILocalizationComponent>(), kiosk);

            Assert.Equal("You are checked in. Please take a seat in waiting area 1.", reception.Message);
            Assert.Equal("/images/waitingarea1.png", reception.ImageUrl);
            Assert.Equal("Please go to the reception desk.", texts.GetAreaMessageAndImage(kiosk.Area, 1, 1).Message);
            Assert.True(texts.GetDisclaimer(kiosk.Area, 1, 1).ShowDisclaimer);
            // Unlike the other calls, this one passes 2 as its second argument and expects Welsh
            // interrupt text for the user's clinic.
            Assert.Equal("Mae Clinig 1 yn rhedeg tua 20 munud yn hwyr heddiw.", texts.GetInterrupt(kiosk.Area, 2, 1, user).InterruptMessage);
        }

        [Fact]
        public void QasFindsTheAddressesAndPracticesOfAPostcodeInItsDataFile()
        {
            WebRequest.Begin(KioskBrowser);
            var qas = Service<IQasService>();

            // "bs14dj" in lower case with no space still finds the BS1 4DJ entries. Four come
            // back, and two of them share 12 Queen Square.
            var addresses = qas.GetByPostcode("bs14dj");

            Assert.Equal(new[] { "12 Queen Square", "12 Queen Square", "14 Queen Square", "16 Queen Square" }, addresses.Select(a => a.Address2));
            // addresses[1] is the second "12 Queen Square" entry. Its moniker resolves to exactly
            // one address, which is formatted as flat, street, town and postcode joined by ", ".
            Assert.Equal("Flat 2, 12 Queen Square, Bristol, BS1 4DJ", qas.GetAddressString(qas.GetByMoniker(addresses[1].AddressId).Single(), true, false));
            // An unknown postcode gives an empty sequence, not null.
            Assert.Empty(qas.GetByPostcode("ZZ9 9ZZ"));
            Assert.Equal(new[] { "Queen Square Surgery", "Harbourside Health Centre" }, qas.GetGPPracticesByPostcode("BS1 4DJ").Select(p => p.Address1));
        }

        [Fact]
        public void StateChangeIsLoggedWithTheKioskAndArea()
        {
            WebRequest.Begin(KioskBrowser);
            // The patient is set as the controller's current user before the logging manager is
            // initialised, and the logged row carries that patient's CLINIC1.
            CheckinController.CurrentUser = Patient(Data.Today(20));
            var logging = new LoggingManager();
            // OnInit is protected on Control, so it is invoked through reflection to run
            // LoggingManager's initialisation without a page lifecycle.
            typeof(Control).GetMethod("OnInit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(logging, new object[] { EventArgs.Empty });
            // The request path is rewritten to the gender page, so the current path matches the
            // gender state checked below.
            HttpContext.Current.RewritePath("~/Gender.aspx");
            var gender = new CheckinStateData { State = CheckinState.Gender, URL = "~/Gender.aspx" };

            // The language page is checked first. Step numbering then places gender as step 2, as
            // asserted below.
            CheckinController.StateCheck(new CheckinStateData { State = CheckinState.LanguageSelect, URL = "~/LanguageStart.aspx" });
            gender.StepNo = CheckinController.GetStepNumber(gender);
            logging.Log(gender, CheckinAction.InputDataOrButton, "F");
            // The change from gender to birth month is expected to set Response.RedirectLocation
            // to "/BirthMonth.aspx", with the ~ resolved to the root.
            CheckinController.StateChange(gender, new CheckinStateData { State = CheckinState.BirthMonth, URL = "~/BirthMonth.aspx" });

            Assert.Equal(CheckinState.DemographicQuestions, new AddressUpdatePage().CurrentState().State);
            Assert.Equal(2, gender.StepNo);
            Assert.Equal(6, CheckinController.GetTotalSteps());
            Assert.Equal("/BirthMonth.aspx", HttpContext.Current.Response.RedirectLocation);
            // CONCAT_WS joins the logged columns with "|". K1, A1 and CLINIC1 are the kiosk, area
            // and clinic codes, and F is the input logged above. The row is selected by this run's
            // check-in session id.
            Assert.Equal("K1|A1|CLINIC1|3|1|F", Data.Scalar("SELECT CONCAT_WS('|', KioskCode, AreaCode, ClinicCode, CurrentState, Action, DataInput) FROM CheckinLogging WHERE CheckinSessionId = @p0",
                CheckinController.GetCheckinSessionId().ToString()));
        }

        /// <summary>A kiosk site's page that updates one demographic answer.</summary>
        private class AddressUpdatePage : Spitfire.Web.UI.Dependency.DependencyDemographicUpdatePage
        {
            public override string CurrentUrl { get { return "~/UpdateAddress.aspx"; } }

            /// <summary>
            /// CurrentState() on this page is expected to report this state, as asserted in the
            /// logging test.
            /// </summary>
            public override CheckinState CurrentCheckinState { get { return CheckinState.DemographicQuestions; } }
        }
    }
}
