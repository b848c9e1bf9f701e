/*
 * Holds one additional question and its answers. CurrentAnswer scans Answers in order and returns
 * the first one marked Selected, or null when none is.
 */
using Spitfire.Services.Contracts;
using System.Linq;
using TrueClarity.Data.Common;


namespace Spitfire.Services.Data
{
	public class AdditionalQuestion
	{
		#region Public Properties (12)

		public string QuestionResourceKey { get; set; }

        public string QuestionResourceValue { get; set; }

        public string Key { get; set; }

        public AdditionalQuestionAnswer[] Answers { get; set; }

		public bool AnswerForcesSendToReception { get; set; }

        public AdditionalQuestionReceptionMode SendToReception { get; set; }

        public string PatientId { get; set; }

        public string QuestionId { get; set; }

        public string BpOutpatId { get; set; }

        public AdditionalQuestionType Type { get; set; }

        public int? QuestionAnswerId { get; set; }

        /// <summary>
        /// Answers must be set before this is read, because the query enumerates it directly. If
        /// several answers are selected, the earliest in the array wins.
        /// </summary>
        public AdditionalQuestionAnswer CurrentAnswer
		{
			get
			{
                AdditionalQuestionAnswer answer = (from a in this.Answers
                                               where a.Selected
                                               select a).FirstOrDefault();
                return answer;
			}
		}

		#endregion Public Properties
    }
}
