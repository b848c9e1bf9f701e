/*
 * Runs the visit service's operations over REST through a channel built from the
 * "VisitWcfServiceRest" endpoint configuration. Each test adds a due appointment through Data,
 * calls ManualImport to make it a visit, and signs in to get that visit. It then calls further
 * operations and checks both the returned objects and the rows read back through Data.Scalar.
 * xUnit makes a new instance for each test, so each test opens its own factory and channel, and
 * Dispose closes them.
 */
using System;
using System.Linq;
using System.ServiceModel.Web;
using Spitfire.Services.Data;
using Spitfire.Wcf.Services;
using Xunit;

namespace Spitfire.Tests
{
    /// <summary>The visit service's operations, through the client the patient site uses, against the service the test command serves.</summary>
    public class VisitServiceTests : IDisposable
    {
        /// <summary>
        /// The name must match a client endpoint in the test configuration, and closing this
        /// factory also closes the channel made from it.
        /// </summary>
        private readonly WebChannelFactory<IVisitWcfService> _factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest");
        private readonly IVisitWcfService _service;

        public VisitServiceTests()
        {
            _service = _factory.CreateChannel();
        }

        public void Dispose()
        {
            _factory.Close();
        }

        /// <summary>A due appointment of a new patient, turned into a visit by ManualImport.</summary>
        private Visit ImportVisit()
        {
            // The 3 and 15 passed to AuthenticateVisit below match the month and day in
            // "19800315", and "Female" stands against "F". The postcode "BS14DJ" differs from "BS1
            // 4DJ" only by its space.
            var patientId = Data.AddDueAppointment("19800315", "F", "BS1 4DJ");
            // ManualImport is what turns the appointment into a visit, so it has to run before the
            // sign-in.
            _service.ManualImport();
            return _service.AuthenticateVisit(Data.VisitReference(patientId), "Female", 3, 15, "BS14DJ");
        }

        [Fact]
        public void ManualImportMakesVisitsOfDueAppointments()
        {
            var visit = ImportVisit();

            Assert.NotNull(visit);
            Assert.Single(visit.Appointments);
            Assert.Contains(_service.GetVisits(), v => v.Reference == visit.Reference);
        }

        [Fact]
        public void VisitSignInNeedsEveryDetailRight()
        {
            var visit = ImportVisit();

            // A single wrong detail is enough for a refusal: first only the postcode differs, then
            // only the sex, and each call gives null.
            Assert.Null(_service.AuthenticateVisit(visit.Reference, "Female", 3, 15, "BS1 4DX"));
            Assert.Null(_service.AuthenticateVisit(visit.Reference, "Male", 3, 15, "BS1 4DJ"));
            // The cookie sign-in takes only the reference and the same 15 as the full sign-in, and
            // 16 gives null.
            Assert.Equal(visit.VisitId, _service.AuthenticateCookieVisit(visit.Reference, 15).VisitId);
            Assert.Null(_service.AuthenticateCookieVisit(visit.Reference, 16));
        }

        [Fact]
        public void VisitWithBothQuestionSetsCheckedIsPreArrived()
        {
            var visit = ImportVisit();
            // Both checked times are set on the local copy only, so UpdateVisit has to send them
            // for the service to stamp PreArrived and the appointment's event row.
            visit.DemographicsChecked = DateTime.Now;
            visit.AdditionalQuestionsChecked = DateTime.Now;

            Assert.NotNull(_service.UpdateVisit(visit).PreArrived);
            Assert.Equal(1L, Data.Scalar("SELECT COUNT(*) FROM activity.AppointmentEvent WHERE Appointment_ID = @p0 AND PreArrivalTime IS NOT NULL", visit.Appointments.Single().ID));
        }

        [Fact]
        public void DemographicAnswerIsSavedAndShownThroughItsMapping()
        {
            var visit = ImportVisit();
            var questions = _service.GetDemographicQuestions(visit.VisitId);
            // The question is picked by its column name, so this test needs a demographic question
            // mapped to "Title".
            var title = questions.Single(q => q.BpoutpatcolumnName == "Title");

            // The full question list goes in with the answer, and the list that comes back carries
            // the new DisplayValue.
            var answered = _service.AnswerDemographicQuestion(visit, questions, DemographicQuestionAnswer.No, title, "Dr");

            Assert.Equal("Dr", answered.Single(q => q.QuestionId == title.QuestionId).DisplayValue);
            Assert.Equal("Dr", Data.Scalar("SELECT FieldChangedTo FROM DemographicQuestionAnswer WHERE VisitId = @p0", visit.VisitId.ToString()));
        }

        [Fact]
        public void AdditionalAnswerIsSavedAndAChangedAnswerReplacesIt()
        {
            var visit = ImportVisit();
            var questions = _service.GetAdditionalQuestions(visit.VisitId);
            var question = questions.First();

            // The first offered answer is chosen, and the second call below picks the second
            // answer, so the question needs at least two answers.
            var answered = _service.AnswerAdditionalQuestion(visit, questions, question, question.Answers.First().AnswerId);

            Assert.True(answered.First().Answers.First().Selected);
            Assert.Equal(1L, Data.Scalar("SELECT COUNT(*) FROM AdditionalQuestionResponse WHERE VisitId = @p0", visit.VisitId.ToString()));

            // The list that came back is passed in, so the service sees the earlier selection it
            // has to replace.
            var changed = _service.AnswerAdditionalQuestion(visit, answered, answered.First(), question.Answers[1].AnswerId);

            Assert.Equal(question.Answers[1].AnswerId, changed.First().Answers.Single(a => a.Selected).AnswerId);
            // The newest row by Id holds the current answer, and Scalar's result is turned to a
            // string to compare with AnswerId.
            Assert.Equal(question.Answers[1].AnswerId, Data.Scalar("SELECT QuestionAnswerId FROM AdditionalQuestionResponse WHERE VisitId = @p0 ORDER BY Id DESC LIMIT 1", visit.VisitId.ToString()).ToString());
        }

        [Fact]
        public void PicklistTextsAreLocalized()
        {
            var titles = _service.GetAllPickListMappings("Title");

            // "Mr" must come back as both the stored value and the shown text.
            Assert.Contains(titles, t => t.Value == "Mr" && t.Text == "Mr");
        }

        [Fact]
        public void ClearDataRemovesEveryVisit()
        {
            ImportVisit();

            // ClearData runs after a visit was imported, so the empty list shows that visits were
            // removed.
            _service.ClearData();

            Assert.Empty(_service.GetVisits());
        }
    }
}
