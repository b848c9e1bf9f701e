/*
 * Shows the additional questions for the visit held in session, lets the user answer one as a
 * picklist, and marks the set as checked. Loading, caching and saving go through the
 * AdditionalQuestions model, which keeps the questions in session. When there is no visit or no
 * questions, the actions send the user back to Home.
 */
using System;
using System.Web;
using System.Web.Mvc;
using System.ServiceModel.Web;
using Spitfire.Wcf.Services;
using Spitfire.Services.Data;
using Spitfire.Mvc.Website.Models;
using Spitfire.Mvc.Website.ViewModels;

namespace Spitfire.Mvc.Website.Controllers
{
    public class AdditionalQuestionsController : Controller
    {
        public ActionResult Index()
        {
            var additionalQuestions = AdditionalQuestions.GetAdditionalQuestions(this);

            if (additionalQuestions != null)
            {
                return View(additionalQuestions);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult Finish()
        {
            AdditionalQuestions.ConfirmAdditionalQuestionsChecked(this);

            return RedirectToAction("Index", "Home");
        }

        public ActionResult EditPicklist(int id)
        {
            var additionalQuestion = AdditionalQuestions.GetAdditionalQuestion(this, id);

            if (additionalQuestion != null)
            {
                var picklist = new Picklist();

                // An unanswered question leaves MappingKey null.
                if (additionalQuestion.CurrentAnswer != null)
                {
                    picklist.MappingKey = additionalQuestion.CurrentAnswer.AnswerId;
                }
                
                picklist.QuestionId = additionalQuestion.QuestionId;

                picklist.QuestionTitle = additionalQuestion.QuestionResourceValue;

                // Options are built from the question's own answers, each with an AnswerId as its
                // value, so the MappingKey posted back is an AnswerId.
                picklist.SetSelectListItemsFromQuestionAnswers(additionalQuestion);

                return View(picklist);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        [HttpPost]
        public ActionResult EditPicklist(Picklist picklist)
        {
            if (ModelState.IsValid)
            {
                var visit = Session["Visit"] as Visit;

                // Without a visit in session the answer is not sent to the service, but the user
                // is still redirected to the list.
                if (visit != null)
                {
                    AdditionalQuestions.Update(picklist, visit);
                }

                return RedirectToAction("Index");
            }
            else
            {
                return View(picklist);
            }
        }
    }
}
