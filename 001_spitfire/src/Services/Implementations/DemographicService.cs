/*
 * Serves demographic questions and stores answers through stored procedures. The int-based path
 * loads a patient's questions once into the ASP.NET session, and answering, step calculation and
 * lookup all work on that cached array until CleanUp clears it. The visit-based path queries on
 * every call and works on arrays the caller passes in. Each answer is inserted with the patient's
 * details and the field's old and new values, and separate methods read demographic updates as CSV
 * rows and mark a row exported.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Data;
using Spitfire.Services.Data;
using Spitfire.Sql;
using System.Linq;
using Spitfire.Services.Contracts;
using Spitfire.Services.Assemblers;
using Spitfire.Extensions;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Components.Mapping;

namespace Spitfire.Services.Implementations
{
	public class DemographicService : IDemographicService
	{
		// Put these in session in case user goes back a different route
		private DemographicQuestion[] Questions
		{
			// Needs a current HttpContext with session state; the as cast gives null when nothing
			// is stored, which the class treats as not loaded.
			get
			{
				return HttpContext.Current.Session["DemographicQuestions"] as DemographicQuestion[];
			}
			set
			{
				HttpContext.Current.Session["DemographicQuestions"] = value;
			}
		}

		public DemographicQuestion[] GetAnsweredDemographicQuestions()
		{
			return Questions;
		}

		/// <summary>
		/// Rebuilt on every read: one step per question answered No that has a NextStep, in
		/// question order, with the question's index. The FindIndex test can only match the
		/// next-of-kin address step, so that step is added once while other steps may repeat. For
		/// example A(No, X), B(Yes, Y), C(No, next-of-kin), D(No, next-of-kin) give X at 0 and
		/// next-of-kin at 2.
		/// </summary>
		private DemographicStep[] NextSteps
		{
			get
			{
				if (Questions != null)
				{
					var steps = new List<DemographicStep>();
					int index = 0;
					foreach (var question in Questions)
					{
						if (!string.IsNullOrEmpty(question.NextStep))
						{
							if (question.Answer == DemographicQuestionAnswer.No)
							{
								var nextStepsIndex = steps.FindIndex(nokpc => nokpc.Step == question.NextStep && nokpc.Step == "~/UpdateAddress.aspx?column=NextKinAddress1");
								if (nextStepsIndex == -1)
								{
									var step = new DemographicStep() { Step = question.NextStep, QuestionIndex = index };
									steps.Add(step);
								}
							}
						}
						index++;
					}

					return steps.ToArray();
				}
				else
				{
					return new DemographicStep[]
					{
						// Nothing answered, so nothing to do
					};
				}

			}
		}

		public DemographicQuestion[] GetDemographicQuestions(int userId, bool barcodeRoute)
		{
			// Only the first call in a session queries the database; later calls return the cached
			// array even with a different userId or barcodeRoute, until CleanUp runs.
			if (Questions == null)
			{
				var manager = new SqlManager();
				var demographicsQuestions = manager.GetProcedure("checkin_DemographicQuestions_SelectCommand");
				demographicsQuestions["@Id"] = userId;
				demographicsQuestions["@BarcodeRoute"] = barcodeRoute;
				var results = demographicsQuestions.ExecuteTable();
				var questionList = new List<DemographicQuestion>();

				foreach (DataRow result in results.Rows)
				{
					questionList.Add(DemographicQuestionAssembler.DemographicQuestionFromDataRow(result));
				}

				Questions = questionList.ToArray();
			}

			return Questions;
		}

		/// <summary>
		/// Ignores the session cache and queries by visit on every call.
		/// </summary>
		public DemographicQuestion[] GetDemographicQuestions(Guid visitId)
		{
			var manager = new SqlManager();
			var demographicsQuestions = manager.GetProcedure("anywhere_DemographicQuestion_SelectCommand");
			demographicsQuestions["@VisitId"] = visitId;

			var results = demographicsQuestions.ExecuteTable();
			var questionList = new List<DemographicQuestion>();

			foreach (DataRow result in results.Rows)
			{
				questionList.Add(DemographicQuestionAssembler.DemographicQuestionFromDataRow(result));
			}

			return questionList.ToArray();
		}

		public Services.Data.DemographicQuestion GetDemographicQuestion(int questionId)
		{
			if (Questions != null)
			{
				// QuestionId is compared as text, so 7 matches "7"; null comes back when nothing
				// is cached or nothing matches.
				return Questions.Where(q => q.QuestionId == questionId.ToString()).FirstOrDefault();
			}
            else
            {
				return null;
			}
		}

		public DemographicStep[] GetNextSteps()
		{
			return NextSteps;
		}

		public bool AnswerQuestion(DemographicQuestionAnswer answer, int index)
		{
			return AnswerQuestion(answer, index, string.Empty);
		}

        public bool AnswerQuestion(DemographicQuestionAnswer answer, int index, string newValue)
        {
            // Count() throws on a null cache, so GetDemographicQuestions must have run first; an
            // index outside the array returns false without saving.
            if (Questions.Count() > index && index >= 0)
            {
				// The answer is set on the cached array's element, and the assignment stores that
				// array back in the session.
				var newQuestions = Questions;
				newQuestions[index].Answer = answer;
				Questions = newQuestions;

				// The result is false when no MatchingUser is in session, even though the answer
				// has already been recorded in the cache.
				return SaveAnswer(Questions[index], newValue);
			}

			return false;
        }

		/// <summary>
		/// The question must be present in the caller's array by QuestionId; with no match
		/// currentQuestion is null and setting Answer throws. The display value comes from the
		/// mapping component for the question's column, and the same array is returned.
		/// </summary>
		public DemographicQuestion[] AnswerQuestion(Visit visit, DemographicQuestion[] currentDemographicQuestions, DemographicQuestionAnswer questionResponse, DemographicQuestion question, string newValue)
        {
			DemographicQuestion[] questions = currentDemographicQuestions;
			DemographicQuestion currentQuestion = questions.Where(q => q.QuestionId == question.QuestionId).FirstOrDefault();
			currentQuestion.Answer = questionResponse;
			currentQuestion.DisplayValue = ComponentLocator.Get<IMappingComponent>().GetDisplayRepresentation(currentQuestion.BpoutpatcolumnName, newValue);
			currentQuestion.FieldChangedTo = newValue;
			int indexOfQuestion = Array.IndexOf(questions, currentQuestion);
			questions.SetValue(currentQuestion, indexOfQuestion);
			
			// The question argument, not the array entry, supplies QuestionId, ResourceKey and the
			// old value to the insert.
			SaveAnswer(visit, question, newValue);

			return questions;
		}

        private bool SaveAnswer(DemographicQuestion question, string newValue)
        {
			var manager = new SqlManager();
			SqlProcedure demographicsQuestions = null;
			// Nothing is written unless the session holds a MatchingUser, which the cast requires
			// to be a UserData; its personal details are copied into the insert.
			if(HttpContext.Current.Session["MatchingUser"] != null)
            {
				var userData = (UserData)HttpContext.Current.Session["MatchingUser"];

				demographicsQuestions = manager.GetProcedure("checkin_DemographicQuestionAnswers_InsertCommand");
				demographicsQuestions["@BpOutpatId"] = question.BpOutpatId;
				demographicsQuestions["@Title"] = userData.Title;
				demographicsQuestions["@FName1"] = userData.Firstname;
				demographicsQuestions["@FName2"] = userData.Firstname2;
				demographicsQuestions["@SName"] = userData.Surname;
				demographicsQuestions["@DOB"] = userData.DOBString;
				demographicsQuestions["@Sex"] = userData.Gender;
				demographicsQuestions["@PCode"] = userData.Postcode;
				demographicsQuestions["@PatientId"] = question.PatientId;
				demographicsQuestions["@QuestionId"] = question.QuestionId;
				demographicsQuestions["@FieldChanged"] = question.ResourceKey;
				// UserFieldValue is stored as the value before the change and newValue as the
				// value after, stamped with the server's local time.
				demographicsQuestions["@FieldChangedFrom"] = question.UserFieldValue;
				demographicsQuestions["@FieldChangedTo"] = newValue;
				demographicsQuestions["@DateTime"] = DateTime.Now;

				demographicsQuestions.ExecuteNonQuery();

				return true;
			}

			return false;
		}

		private void SaveAnswer(Visit visit, DemographicQuestion question, string newValue)
		{
			var manager = new SqlManager();
			SqlProcedure demographicsQuestions = null;

			// Same insert shape as the session-based save, but the patient's details come from the
			// visit and there is no session check, so visit.Patient must be set.
			demographicsQuestions = manager.GetProcedure("anywhere_DemographicQuestionAnswer_InsertCommand");
			demographicsQuestions["@VisitId"] = visit.VisitId;
			demographicsQuestions["@Title"] = visit.Patient.Title;
			demographicsQuestions["@FName1"] = visit.Patient.Firstname;
			demographicsQuestions["@FName2"] = visit.Patient.Firstname2;
			demographicsQuestions["@SName"] = visit.Patient.Surname;
			demographicsQuestions["@DOB"] = visit.Patient.DOBString;
			demographicsQuestions["@Sex"] = visit.Patient.Gender;
			demographicsQuestions["@PCode"] = visit.Patient.Postcode;
			demographicsQuestions["@PatientId"] = question.PatientId;
			demographicsQuestions["@QuestionId"] = question.QuestionId;
			demographicsQuestions["@FieldChanged"] = question.ResourceKey;
			demographicsQuestions["@FieldChangedFrom"] = question.UserFieldValue;
			demographicsQuestions["@FieldChangedTo"] = newValue;
			demographicsQuestions["@DateTime"] = DateTime.Now;

			demographicsQuestions.ExecuteNonQuery();
		}

		public void CleanUp()
		{
			// The next GetDemographicQuestions call reloads from the database, and GetNextSteps
			// returns an empty array until then.
			Questions = null;
		}

		public CsvExportRow[] GetDemographicUpdates()
		{
			var manager = new SqlManager();
			var demographicUpdates = manager.GetProcedure("sp_Select_DemographicUpdates");

			var result = demographicUpdates.ExecuteTable();

			// ToArray materialises every row before returning, so the caller gets a fixed snapshot
			// of the updates.
			return result.AsCsvExportRows().ToArray();
		}

		public void DemographicUpdateExported(string rowId)
		{
			var manager = new SqlManager();
			var demographicUpdates = manager.GetProcedure("sp_Update_DemographicSetExported");
			// Marks the single update row identified by rowId as exported.
			demographicUpdates["@RowId"] = rowId;

			demographicUpdates.ExecuteNonQuery();
		}
	}
}
