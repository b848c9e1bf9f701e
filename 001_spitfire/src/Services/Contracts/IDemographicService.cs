/*
 * Supplies demographic questions for a user, with a flag for the barcode route, or for a visit.
 * Answers are recorded through three AnswerQuestion overloads. The service also lists answered
 * questions and next steps, and exposes changed demographics as CSV rows that are marked exported
 * by Id.
 */
using System;
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IDemographicService
    {
        DemographicQuestion[] GetDemographicQuestions(int userId, bool barcodeRoute);
        DemographicQuestion[] GetDemographicQuestions(Guid visitId);
        CsvExportRow[] GetDemographicUpdates();
        void DemographicUpdateExported(string Id);
        bool AnswerQuestion(DemographicQuestionAnswer questionResponse, int questionIndex);
        /// <summary>
        /// Same as the overload above, but also carries the new value that was entered.
        /// </summary>
        bool AnswerQuestion(DemographicQuestionAnswer questionResponse, int questionIndex, string value);
        /// <summary>
        /// The visit overload takes the current question array, the response, the question being
        /// answered and its new value, and returns a question array.
        /// </summary>
        DemographicQuestion[] AnswerQuestion(Visit visit, DemographicQuestion[] currentDemographicQuestions, DemographicQuestionAnswer questionResponse, DemographicQuestion question, string newValue);
        void CleanUp();
        Data.DemographicQuestion[] GetAnsweredDemographicQuestions();
        DemographicStep[] GetNextSteps();
        DemographicQuestion GetDemographicQuestion(int questionId);
    }
}
