/*
 * Holds one answer option for an additional question: its resource key and text, the question and
 * answer ids, a code value, whether it is selected and whether it forces sending to reception.
 */
using System.Xml.Serialization;


namespace Spitfire.Services.Data
{
    public class AdditionalQuestionAnswer
    {
        public string AnswerResourceKey { get; set; }
        public string AnswerResourceValue { get; set; }
        public string Key { get; set; }
        public bool AnswerForcesSendToReception { get; set; }
        public string QuestionId { get; set; }
        public string AnswerId { get; set; }
        public string CodeValue { get; set; }
        public bool Selected { get; set; }

        /// <summary>
        /// Returns the resource key, not the displayed text; the result is null when the key is
        /// unset.
        /// </summary>
        public override string ToString()
        {
            return AnswerResourceKey;
        }
    }
}
