/*
 * Serves additional questions for an appointment id or for a visit, records answers, and reports
 * whether an appointment should be redirected to reception. Answered data comes out as CSV rows,
 * and each patient is then marked as exported.
 */
using System;
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface ICustomQuestionsService
    {
        AdditionalQuestion[] GetAdditionalQuestions(int bpOutPatId);
        AdditionalQuestion[] GetAdditionalQuestions(Guid visitId);
        /// <summary>
        /// The index overload takes the response text and the question's position and returns only
        /// whether it succeeded.
        /// </summary>
        bool AnswerQuestion(string questionResponse, int questionIndex);   
        bool GetRedirectToReception(int bpOutPatId);
        CsvExportRow[] GetAdditionalQuestionsUpdates();
        void AdditionalQuestionsExported(string patientId);
        void CleanUp();
        AdditionalQuestion GetAdditionalQuestion(int additionalQuestionId);
        /// <summary>
        /// The visit overload takes the current question array, the question being answered and a
        /// mapping key, and returns a question array.
        /// </summary>
        AdditionalQuestion[] AnswerQuestion(Visit visit, AdditionalQuestion[] currentAdditionalQuestions, AdditionalQuestion existingAdditionalQuestion, string mappingKey);
    }
}
