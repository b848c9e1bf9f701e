/*
 * Shows the visit's demographic questions, edits one at a time and records that they were checked;
 * the DemographicQuestions model loads and saves them. Edit hands picklist questions on to
 * EditPicklist, whose options come from the service mapping for the question's column. After
 * confirming, the user goes on to the additional questions if those have not yet been checked, and
 * to Home otherwise.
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
    public class DemographicsController : Controller
    {
        public ActionResult Index()
        {
            var demographicQuestions = DemographicQuestions.GetDemographicQuestions(this);

            if (demographicQuestions != null)
            {
                return View(demographicQuestions);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult Confirm()
        {
            DemographicQuestions.ConfirmDemographicQuestionsChecked(this);

            var visit = Session["Visit"] as Visit;

            // An unset AdditionalQuestionsChecked sends first-time users on to the additional
            // questions; once it is set, Confirm goes to Home.
            if (visit != null && !visit.AdditionalQuestionsChecked.HasValue)
            {
                return RedirectToAction("Index", "AdditionalQuestions");
            }

            return RedirectToAction("Index", "Home");
        }

        public ActionResult Edit(int id)
        {
            var demographicQuestion = DemographicQuestions.GetDemographicQuestion(this, id);

            if (demographicQuestion != null)
            {
                if (demographicQuestion.DemographicQuestionType != DemographicQuestionType.Picklist)
                {
                    return View(demographicQuestion);
                }
                else
                {
                    return RedirectToAction("EditPicklist", new {id = id});
                }
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        public ActionResult EditPicklist(int id)
        {
            var demographicQuestion = DemographicQuestions.GetDemographicQuestion(this, id);

            if (demographicQuestion != null)
            {
                var picklist = new Picklist();

                picklist.QuestionId = demographicQuestion.QuestionId;

                picklist.QuestionTitle = demographicQuestion.ResourceValue;

                // A pending change in FieldChangedTo takes precedence over the stored
                // UserFieldValue, so a value changed earlier stays the current choice.
                if (!String.IsNullOrEmpty(demographicQuestion.FieldChangedTo))
                {
                    picklist.MappingKey = demographicQuestion.FieldChangedTo;
                }
                else
                {
                    picklist.MappingKey = demographicQuestion.UserFieldValue;
                }

                picklist.SetSelectListItemsFromMapping(demographicQuestion.BpoutpatcolumnName);

                return View(picklist);
            }
            else
            {
                return RedirectToAction("Index", "Home");
            }
        }

        [HttpPost]
        public ActionResult Edit(DemographicQuestion demographicQuestion)
        {
            if (ModelState.IsValid)
            {
                // Reads the session through HttpContext.Current rather than the controller's
                // Session property.
                var visit = System.Web.HttpContext.Current.Session["Visit"] as Visit;

                if (visit != null)
                {
                    DemographicQuestions.Update(demographicQuestion, visit);

                    return RedirectToAction("Index");
                }
            }

            // Reached when the model is invalid or no visit is in session, so the form is shown
            // again with the posted values.
            return View(demographicQuestion);
        }

        [HttpPost]
        public ActionResult EditPicklist(Picklist picklist)
        {
            if (ModelState.IsValid)
            {
                var visit = System.Web.HttpContext.Current.Session["Visit"] as Visit;

                if (visit != null)
                {
                    DemographicQuestions.Update(picklist, visit);

                    return RedirectToAction("Index");
                }
            }

            return View(picklist);
        }
    }
}
