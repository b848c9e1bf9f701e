/*
 * Caches the visit's additional questions in session, loading them from the visit WCF service on
 * first use, and sends answers and the checked date back through that service. Lookups go through
 * GetAdditionalQuestions, so the service is only asked while the cache is empty. Update replaces
 * the cache with the array the service returns after an answer. A Visit must be in session before
 * the first load.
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
    public class AdditionalQuestions
    {
        #region Properties

        /// <summary>
        /// The cache lives in session under the AdditionalQuestions key; Logout clears it, which
        /// forces a reload.
        /// </summary>
        private static AdditionalQuestion[] CurrentAdditionalQuestions
        {
            get
            {
                return HttpContext.Current.Session["AdditionalQuestions"] as AdditionalQuestion[];
            }

            set
            {
                HttpContext.Current.Session["AdditionalQuestions"] = value;
            }
        }

        #endregion

        #region Methods

        public static AdditionalQuestion GetAdditionalQuestion(Controller controller, int questionId)
        {
            AdditionalQuestion additionalQuestion = null;

            var additionalQuestions = GetAdditionalQuestions(controller);

            if (additionalQuestions != null)
            {
                // QuestionIds are strings, so the int id is compared as its decimal text; for
                // example, 7 matches "7".
                additionalQuestion = additionalQuestions.Where(q => q.QuestionId == questionId.ToString()).FirstOrDefault();
            }

            return additionalQuestion;
        }

        public static AdditionalQuestion[] GetAdditionalQuestions(Controller controller)
        {
            // A missing visit, or a null result from the service, leaves the cache empty, so the
            // next call tries again.
            if (CurrentAdditionalQuestions == null)
            {
                var visit = controller.HttpContext.Session["Visit"] as Visit;

                if (visit != null)
                {
                    using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                    {
                        var channel = factory.CreateChannel();

                        CurrentAdditionalQuestions = channel.GetAdditionalQuestions(visit.VisitId);
                    }
                }

            }
            
            return CurrentAdditionalQuestions;
        }

        public static void ConfirmAdditionalQuestionsChecked(Controller controller)
        {
            var visit = controller.HttpContext.Session["Visit"] as Visit;

            if (visit != null)
            {
                // The check time is set on the local copy first. Afterwards the session holds the
                // visit the service returns, not that copy.
                visit.AdditionalQuestionsChecked = System.DateTime.Now;

                using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                {
                    var channel = factory.CreateChannel();

                    visit = channel.UpdateVisit(visit);
                }

                controller.HttpContext.Session["Visit"] = visit;
            }
        }

        internal static void Update(Picklist picklist, Visit visit)
        {
            // Reads the cache directly, so GetAdditionalQuestions must have filled it earlier in
            // the session; a null cache makes Where throw.
            var question = CurrentAdditionalQuestions.Where(q => q.QuestionId == picklist.QuestionId.ToString()).FirstOrDefault();

            if (question != null)
            {

                using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
                {
                    var channel = factory.CreateChannel();

                    // Every answer of the question is set unselected before the question is sent
                    // with the chosen MappingKey.
                    question.Answers.ToList().ForEach(a => a.Selected = false);

                    CurrentAdditionalQuestions = channel.AnswerAdditionalQuestion(visit, CurrentAdditionalQuestions, question, picklist.MappingKey);
                }
            }
        }

        #endregion
    }
}
