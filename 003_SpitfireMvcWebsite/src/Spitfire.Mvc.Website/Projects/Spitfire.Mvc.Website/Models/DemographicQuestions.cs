/*
 * Keeps the current visit's demographic questions in the user's session, fetching them from the
 * visit REST service on first use. Answers and the demographics-checked time go back through the
 * same service, and whatever it returns replaces the session copy. Update needs
 * GetDemographicQuestions to have filled the session first.
 */
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Spitfire.Mvc.Website.ViewModels;
using Spitfire.Services.Data;
using Spitfire.Wcf.Services;
using System.ServiceModel.Web;

namespace Spitfire.Mvc.Website.Models
{
    public class DemographicQuestions
    {
        #region Properties

        /// <summary>
        /// The value is per user session, read through HttpContext.Current rather than a
        /// controller's context.
        /// </summary>
        private static DemographicQuestion[] CurrentDemographicQuestions
        {
            get
            {
                return HttpContext.Current.Session["DemographicQuestions"] as DemographicQuestion[];
            }

            set
            {
                HttpContext.Current.Session["DemographicQuestions"] = value;
            }
        }

        #endregion

        #region Methods

        public static DemographicQuestion GetDemographicQuestion(Controller controller, int questionId)
        {
            DemographicQuestion demographicQuestion = null;

            var demographicQuestions = GetDemographicQuestions(controller);

            if (demographicQuestions != null)
            {
                // QuestionId is text, so questionId 7 matches "7" but not "07".
                demographicQuestion = demographicQuestions.Where(q => q.QuestionId == questionId.ToString()).FirstOrDefault();
            }

            return demographicQuestion;
        }

        public static DemographicQuestion[] GetDemographicQuestions(Controller controller)
        {
            // The cache is not tied to a visit id: once set, it is returned whatever visit the
            // session holds. With no visit in session, or a null reply from the service, the
            // method returns null and asks again on the next call.
            if (CurrentDemographicQuestions == null)
            {
                var visit = controller.HttpContext.Session["Visit"] as Visit;

                if (visit != null)
                {
                    // The factory reads the endpoint named VisitWcfServiceRest from config and is
                    // disposed after this single call.
                    using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                    {
                        var channel = factory.CreateChannel();

                        CurrentDemographicQuestions = channel.GetDemographicQuestions(visit.VisitId);
                    }
                }

            }
            
            return CurrentDemographicQuestions;
        }

        public static void ConfirmDemographicQuestionsChecked(Controller controller)
        {
            var visit = controller.HttpContext.Session["Visit"] as Visit;

            if (visit != null)
            {
                // The time is set locally before sending, but the session then stores the visit
                // the service returns, not this local copy.
                visit.DemographicsChecked = System.DateTime.Now;

                using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                {
                    var channel = factory.CreateChannel();

                    visit = channel.UpdateVisit(visit);
                }

                controller.HttpContext.Session["Visit"] = visit;
            }
        }

        internal static void Update(DemographicQuestion demographicQuestion, Visit visit)
        {
            // A free-text question answers with FieldChangedTo, while a picklist answers with its
            // MappingKey.
            Update(demographicQuestion.QuestionId, demographicQuestion.FieldChangedTo, visit);
        }

        internal static void Update(Picklist picklist, Visit visit)
        {
            Update(picklist.QuestionId, picklist.MappingKey, visit);
        }

        private static void Update(string questionId, string newValue, Visit visit)
        {
            // Throws if the session holds no questions yet. A question id not in the cached list
            // makes the call do nothing.
            var question = CurrentDemographicQuestions.Where(q => q.QuestionId == questionId).FirstOrDefault();

            if (question != null)
            {
                using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                {
                    var channel = factory.CreateChannel();

                    // Sends the whole cached list with the answer No and the new value, and
                    // replaces the cache with the list the service returns.
                    CurrentDemographicQuestions = channel.AnswerDemographicQuestion(visit, CurrentDemographicQuestions, DemographicQuestionAnswer.No, question, newValue);
                }
            }
        }

        #endregion
    }
}
