/*
 * Turns one answer row into an AdditionalQuestionAnswer. It looks up the answer's localized text
 * through the located localization component, and marks the answer selected when its Id matches
 * the answer already chosen for the question.
 */
using Spitfire.Components.Localization;
using Spitfire.Services.Data;
using System;
using System.Data;
using TrueClarity.Data.Common;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Services.Assemblers
{
	public class AdditionalQuestionAnswerAssembler
	{
		public static AdditionalQuestionAnswer AdditionalQuestionAnswerFromDataRow(AdditionalQuestion currentQuestion, DataRow row, int index)
		{
			bool questionIsSelected = false;
			// Both Ids are compared as strings, ignoring case, so values that differ only in
			// letter case still match; a null QuestionAnswerId leaves the answer unselected.
			if (currentQuestion.QuestionAnswerId != null && currentQuestion.QuestionAnswerId.ToString().Equals(row["Id"].ToString(), StringComparison.InvariantCultureIgnoreCase))
			{
				questionIsSelected = true;
			}

			var answerResourceKey = row["ResourceKey"].ToString();
			var answerResourceValue = ComponentLocator.Get<ILocalizationComponent>().Get().GetString(answerResourceKey);

			// Key is the caller's index as text, while AnswerId carries the row's own Id.
			return new AdditionalQuestionAnswer()
			{
				AnswerResourceKey = answerResourceKey,
				AnswerResourceValue = answerResourceValue,
				AnswerForcesSendToReception = DataGuard.GetSafeValue<bool>(row["GoToReceptionAnswer"], false),
				Key = index.ToString(),
				QuestionId = row["QuestionId"].ToString(),
				AnswerId = row["Id"].ToString(),
				CodeValue = row["CodeValue"].ToString(),
				Selected = questionIsSelected
			};
        }
	}
}
