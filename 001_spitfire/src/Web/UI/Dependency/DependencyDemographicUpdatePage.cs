/*
 * Base page for demographic question steps of check-in, where the current user's DemographicSteps
 * queue decides which page comes next. A page saves its answer through the demographic service,
 * then NextState removes the finished step and routes either to the next queued step or, when none
 * remain, to document signing. The current step must be at the front of the queue when
 * UpdateDemographicValue or NextState runs.
 */
using System.Linq;
using System.Web.UI;

using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using Spitfire.Web.Controllers;

using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Web.UI.Dependency
{
	public abstract class DependencyDemographicUpdatePage : DependencyPage, StatePage
	{
		#region Component Injectors

		[Locator]
		protected IDemographicService _demographicService;

		#endregion Component Injectors

		#region Properties

		public abstract string CurrentUrl { get; }

		public abstract CheckinState CurrentCheckinState { get; }

		#endregion Properties

		#region Virtual Methods

		protected virtual void UpdateDemographicValue(string value)
		{
			//save patient demographics
			_demographicService.AnswerQuestion(DemographicQuestionAnswer.No, CheckinController.CurrentUser.DemographicSteps.Peek().QuestionIndex, value);
		}

		protected virtual void UpdateCorrectionSlipDisplay(string CurrentUrl, bool display)
		{
			var answeredQuestions = _demographicService.GetAnsweredDemographicQuestions();
			// Matches the answered question whose NextStep is "~/" plus the given URL, ignoring
			// case, e.g. "Step.aspx" matches "~/Step.aspx"; such a question must exist, since a
			// missing match leaves null to be dereferenced.
			var answeredQuestion = answeredQuestions.Where(q => q.NextStep.Equals(string.Format("~/{0}", CurrentUrl), System.StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();

			answeredQuestion.ShowInCorrectionSlip = display;
		}

		#endregion Virtual Methods

		#region StatePage

		public CheckinStateData CurrentState()
		{
			var state = new CheckinStateData
			{
				State = CurrentCheckinState,
				URL = CurrentUrl,
				StepNo = 3,
				ShortCutStopNo = 3
			};

			return state;
		}

		public virtual CheckinStateData NextState()
		{
			// Dequeues first, so each call consumes one step; calling it twice for one page skips
			// a question.
			CheckinController.CurrentUser.DemographicSteps.Dequeue();

			if (CheckinController.CurrentUser.DemographicSteps.Any())
			{
				var state = new CheckinStateData
				{
					State = CheckinState.DemographicQuestions,
					StepNo = 3,
					ShortCutStopNo = 3,
					URL = CheckinController.CurrentUser.DemographicSteps.Peek().Step
				};

				return state;
			}
			else
			{
				var state = new CheckinStateData
				{
					State = CheckinState.CustomQuestions,
					URL = "~/DocumentSigning.aspx",
					StepNo = 4,
					ShortCutStopNo = 4
				};

				return state;
			}
		}

		#endregion StatePage
	}
}
