/*
 * Loads additional questions and their answer options from stored procedures, records the answer a
 * patient picks, and exports recorded answers. Check-in callers work through a question array
 * cached in the HTTP session: GetAdditionalQuestions(int) fills it, GetAdditionalQuestion,
 * AnswerQuestion(string, int) and GetRedirectToReception read or update it, and CleanUp empties
 * it. Visit-based callers get an uncached array and pass it back into AnswerQuestion(Visit, ...).
 * Each saved answer becomes a row holding patient demographics, the localized question and
 * response text, and a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using System.Web;
using Spitfire.Sql;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Services.Assemblers;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Components.Localization;
using Spitfire.Extensions;

namespace Spitfire.Services.Implementations
{
    public class CustomQuestionsService : ICustomQuestionsService
    {
        [TrueClarity.Extensibility.ComponentModel.Locator]
        protected IUserService _userService;

        /// <summary>
        /// Session-backed cache under the key "AdditionalQuestions", so it needs
        /// HttpContext.Current with session state; reads give null when nothing is stored or the
        /// stored value is not an AdditionalQuestion array.
        /// </summary>
        private AdditionalQuestion[] Questions
        {
            get { return (HttpContext.Current.Session["AdditionalQuestions"] as AdditionalQuestion[]); }
            set { HttpContext.Current.Session["AdditionalQuestions"] = value; }
        }

        /// <summary>
        /// Dropping the cached array makes the next GetAdditionalQuestions(int) call query the
        /// database again.
        /// </summary>
        public void CleanUp()
        {
            Questions = null;
        }

        /// <summary>
        /// Loads only when the cache is empty. The cache is not tied to bpOutPatId, so a call with
        /// a different id returns the earlier questions until CleanUp runs.
        /// </summary>
        public AdditionalQuestion[] GetAdditionalQuestions(int bpOutPatId)
        {
            if (Questions == null)
            {
                var sql = new SqlManager();
                var sqlQuestion = sql.GetProcedure("checkin_AdditionalQuestions_SelectCommand");
                sqlQuestion["@Id"] = bpOutPatId.ToString();
                var questionTable = sqlQuestion.ExecuteTable();

                List<AdditionalQuestion> questionList = new List<AdditionalQuestion>();
                // i is both the position handed to the assembler and the index of the question
                // just added, which is why it is read back as questionList[i] below.
                int i = 0;
                foreach (DataRow r in questionTable.Rows)
                {
                    questionList.Add(AdditionalQuestionAssembler.AdditionalQuestionFromDataRow(r, i));

                    // One extra procedure call per question row fetches its answer options, so ten
                    // questions mean eleven database calls in all.
                    var sqlAnswers = sql.GetProcedure("checkin_AdditionalQuestionAnswers_SelectCommand");
                    sqlAnswers["@QuestionId"] = questionList[i].QuestionId;
                    var answersTable = sqlAnswers.ExecuteTable();
                    List<AdditionalQuestionAnswer> answerList = new List<AdditionalQuestionAnswer>();
                    // j is the answer's position within its own question and restarts at 0 for
                    // each question.
                    int j = 0;
                    foreach (DataRow r2 in answersTable.Rows)
                    {
                        answerList.Add(AdditionalQuestionAnswerAssembler.AdditionalQuestionAnswerFromDataRow(questionList[i], r2, j));
                        j++;
                    }
                    var answers = answerList.ToArray();
                    questionList[i].Answers = answers;
                    i++;
                }
                var questions = questionList.ToArray();

                // A question-less result is cached as a zero-length array, not null, so later
                // calls do not query again.
                Questions = questions;
            }
            
            return Questions;
        }

        /// <summary>
        /// Gets the additional questions from the DB
        /// </summary>
        /// <param name="visitId">The id of the visit</param>
        /// <returns>An array of Additional Questions indicating the user answers</returns>
        public AdditionalQuestion[] GetAdditionalQuestions(Guid visitId)
        {
            // Unlike the int overload, this uses a visit-keyed question procedure, never touches
            // the session cache and queries on every call; answers still come from the check-in
            // answers procedure, one call per question.
            var sql = new SqlManager();
            var sqlQuestion = sql.GetProcedure("anywhere_AdditionalQuestion_SelectCommand");
            sqlQuestion["@VisitId"] = visitId;
            var questionTable = sqlQuestion.ExecuteTable();

            List<AdditionalQuestion> questionList = new List<AdditionalQuestion>();
            int i = 0;
            foreach (DataRow r in questionTable.Rows)
            {
                questionList.Add(AdditionalQuestionAssembler.AdditionalQuestionFromDataRow(r, i));

                var sqlAnswers = sql.GetProcedure("checkin_AdditionalQuestionAnswers_SelectCommand");
                sqlAnswers["@QuestionId"] = questionList[i].QuestionId;
                var answersTable = sqlAnswers.ExecuteTable();
                List<AdditionalQuestionAnswer> answerList = new List<AdditionalQuestionAnswer>();
                int j = 0;
                foreach (DataRow r2 in answersTable.Rows)
                {
                    answerList.Add(AdditionalQuestionAnswerAssembler.AdditionalQuestionAnswerFromDataRow(questionList[i], r2, j));
                    j++;
                }
                var answers = answerList.ToArray();
                questionList[i].Answers = answers;
                i++;
            }
            var questions = questionList.ToArray();

            return questions;
        }

        /// <summary>
        /// Searches the session cache only, giving null when it is empty or no id matches;
        /// QuestionId is a string, so the int is compared in its ToString form.
        /// </summary>
        public AdditionalQuestion GetAdditionalQuestion(int questionId)
        {
            if (Questions != null)
            {
                return Questions.Where(q => q.QuestionId == questionId.ToString())
                            .FirstOrDefault();
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns false and changes nothing unless the cache exists, index is in range and answer
        /// matches one of that question's AnswerIds.
        /// </summary>
        public bool AnswerQuestion(string answer, int index)
        {
            if (Questions != null && Questions.Count() > index && index >= 0 && Questions[index].Answers.Any(x => x.AnswerId == answer))
            {
                var questions = Questions;
                // Replaces any earlier choice: with options "1" and "2" and answer "2", their
                // Selected flags become false and true.
                foreach (var a in questions[index].Answers) a.Selected = a.AnswerId == answer;
                // The question's send-to-reception flag is overwritten from the chosen answer on
                // every call, so switching to an answer without the flag clears it.
                if (questions[index].Answers.First(x => x.AnswerId == answer).AnswerForcesSendToReception)
                {
                    questions[index].AnswerForcesSendToReception = true;
                }
                else
                {
                    questions[index].AnswerForcesSendToReception = false;
                }
                Questions = questions;
                // The result is SaveAnswer's: true only when the session held a matching user or
                // visit and a row was written.
                return SaveAnswer(Questions[index]);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Works on the caller's array rather than the session cache and leaves the
        /// send-to-reception flag untouched. answerKey is expected to match one of the question's
        /// answers, since the save step reads the first selected answer; the same array instance is
        /// returned.
        /// </summary>
        public AdditionalQuestion[] AnswerQuestion(Visit visit, AdditionalQuestion[] currentAdditionalQuestions, AdditionalQuestion additionalQuestion, string answerKey)
        {
            AdditionalQuestion[] questions = currentAdditionalQuestions;

            AdditionalQuestion question = questions.Where(q => q.QuestionId == additionalQuestion.QuestionId).FirstOrDefault();
            foreach (var a in question.Answers) a.Selected = a.AnswerId == answerKey;

            int index = Array.IndexOf(questions, question);
            questions.SetValue(question, index);

            SaveAnswer(visit, question);

            return questions;
        }

        /// <summary>
        /// Calls the loader first so the cache is filled, then reports whether any cached question
        /// carries the send-to-reception flag; an empty question list gives false.
        /// </summary>
        public bool GetRedirectToReception(int bpOutPatId)
        {
            this.GetAdditionalQuestions(bpOutPatId);

            return Questions.Any(question => question.AnswerForcesSendToReception);
        }

        /// <summary>
        /// The insert procedure and demographics come from the session: a "MatchingUser" entry
        /// takes precedence over a "Visit" entry, and with neither nothing is written and false is
        /// returned.
        /// </summary>
        private bool SaveAnswer(AdditionalQuestion question)
        {
            var localization = ComponentLocator.Get<ILocalizationComponent>();

            UserData userData = null;
            Visit visit = null;
            var sql = new SqlManager();
            SqlProcedure sqlResponse = null;
            if (HttpContext.Current.Session["MatchingUser"] != null)
            {
                userData = (UserData)HttpContext.Current.Session["MatchingUser"];
                sqlResponse = sql.GetProcedure("checkin_AdditionalQuestionAnswers_InsertCommand");
                // The check-in row is keyed by the question's BpOutpatId, while the visit path
                // below keys it by VisitId.
                sqlResponse["@BpOutpatId"] = question.BpOutpatId;
                sqlResponse["@Title"] = userData.Title;
                sqlResponse["@FName1"] = userData.Firstname;
                sqlResponse["@FName2"] = userData.Firstname2;
                sqlResponse["@SName"] = userData.Surname;
                sqlResponse["@DOB"] = userData.DOBString;
                sqlResponse["@Sex"] = userData.Gender;
                sqlResponse["@PCode"] = userData.Postcode;
            }
            else if (HttpContext.Current.Session["Visit"] != null)
            {
                visit = (Visit)(HttpContext.Current.Session["Visit"]);
                sqlResponse = sql.GetProcedure("anywhere_AdditionalQuestionAnswer_InsertCommand");
                sqlResponse["@VisitId"] = visit.VisitId;
                sqlResponse["@Title"] = visit.Patient.Title;
                sqlResponse["@FName1"] = visit.Patient.Firstname;
                sqlResponse["@FName2"] = visit.Patient.Firstname2;
                sqlResponse["@SName"] = visit.Patient.Surname;
                sqlResponse["@DOB"] = visit.Patient.DOBString;
                sqlResponse["@Sex"] = visit.Patient.Gender;
                sqlResponse["@PCode"] = visit.Patient.Postcode;
            }

            // if any data has been correctly set, write the masterfile record
            if (userData != null || visit != null)
            {
                // Both paths share these fields; question and response are stored as localized
                // text from their resource keys next to the raw answer id.
                sqlResponse["@PatientId"] = question.PatientId;
                sqlResponse["@QuestionId"] = question.QuestionId;
                sqlResponse["@QuestionAsked"] = localization.Get().GetString(question.QuestionResourceKey);
                // First throws when no answer is selected; the guard in AnswerQuestion(string,
                // int) ensures one is selected before this runs.
                sqlResponse["@ResponseGiven"] = localization.Get().GetString(question.Answers.First(x => x.Selected).AnswerResourceKey);
                sqlResponse["@QuestionAnswerId"] = question.Answers.First(x => x.Selected).AnswerId;
                sqlResponse["@DateTime"] = DateTime.Now;

                sqlResponse.ExecuteNonQuery();
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Always uses the visit insert procedure with demographics from the given visit's patient,
        /// ignoring the session; it needs visit.Patient set and a selected answer.
        /// </summary>
        private void SaveAnswer(Visit visit, AdditionalQuestion question)
        {
            var localization = ComponentLocator.Get<ILocalizationComponent>();
            var sql = new SqlManager();
            SqlProcedure sqlResponse = null;

            // anywhere patient
            sqlResponse = sql.GetProcedure("anywhere_AdditionalQuestionAnswer_InsertCommand");
            sqlResponse["@VisitId"] = visit.VisitId;
            sqlResponse["@Title"] = visit.Patient.Title;
            sqlResponse["@FName1"] = visit.Patient.Firstname;
            sqlResponse["@FName2"] = visit.Patient.Firstname2;
            sqlResponse["@SName"] = visit.Patient.Surname;
            sqlResponse["@DOB"] = visit.Patient.DOBString;
            sqlResponse["@Sex"] = visit.Patient.Gender;
            sqlResponse["@PCode"] = visit.Patient.Postcode;

            sqlResponse["@PatientId"] = question.PatientId;
            sqlResponse["@QuestionId"] = question.QuestionId;
            sqlResponse["@QuestionAsked"] = localization.Get().GetString(question.QuestionResourceKey);
            sqlResponse["@ResponseGiven"] = localization.Get().GetString(question.Answers.First(x => x.Selected).AnswerResourceKey);
            sqlResponse["@QuestionAnswerId"] = question.Answers.First(x => x.Selected).AnswerId;
            sqlResponse["@DateTime"] = DateTime.Now;

            sqlResponse.ExecuteNonQuery();
        }


        /// <summary>
        /// Each row from the update-select procedure is turned into a CsvExportRow by the
        /// AsCsvExportRows extension.
        /// </summary>
        public CsvExportRow[] GetAdditionalQuestionsUpdates()
        {
            var sql = new SqlManager();
            var sqlSelectExportable = sql.GetProcedure("sp_Select_AdditionalQuestionUpdates");
            return sqlSelectExportable.ExecuteTable().AsCsvExportRows().ToArray();
        }

        /// <summary>
        /// Calls the set-exported procedure keyed by patientId alone.
        /// </summary>
        public void AdditionalQuestionsExported(string patientId)
        {
            var sql = new SqlManager();
            var sqlSetExported = sql.GetProcedure("sp_Update_AdditionalQuestionSetExported");
            sqlSetExported["@PatientId"] = patientId;
            sqlSetExported.ExecuteNonQuery();
        }
    }
}
