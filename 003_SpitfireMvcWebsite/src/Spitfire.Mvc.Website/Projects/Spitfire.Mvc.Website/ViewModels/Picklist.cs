/*
 * View model for a single-choice question: it carries the question id and title, the options and
 * the selected key. Options come either from the service's picklist mapping for a column or from
 * an additional question's answers. In the second case each option's value is the AnswerId and its
 * text is the answer's resource value.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using System.Web.Mvc.Ajax;
using Spitfire.Wcf.Services;
using Spitfire.Services.Data;
using System.ServiceModel.Web;

namespace Spitfire.Mvc.Website.ViewModels
{
    public class Picklist
    {
        #region Properties
        public string QuestionId { get; set; }

        public string QuestionTitle { get; set; }

        public IEnumerable<SelectListItem> SelectListItems { get; set; }

        /// <summary>
        /// Holds the current answer when the form opens and the selected option's value when the
        /// form is posted back.
        /// </summary>
        public string MappingKey { get; set; }
        #endregion

        #region Methods

        public void SetSelectListItemsFromMapping(string bpoutpatColumnName)
        {
            using (var factory = new WebChannelFactory<IVisitWcfService>("VisitWcfServiceRest"))
            {
                var channel = factory.CreateChannel();

                SelectListItems = channel.GetAllPickListMappings(bpoutpatColumnName);
            }
        }

        public void SetSelectListItemsFromQuestionAnswers(AdditionalQuestion additionalQuestion)
        {
            var selectListItems = new List<SelectListItem>();

            foreach (var answer in additionalQuestion.Answers)
            {
                var selectListItem = new SelectListItem();
                selectListItem.Value = answer.AnswerId;
                selectListItem.Text = answer.AnswerResourceValue;
                selectListItems.Add(selectListItem);
            }

            SelectListItems = selectListItems;
        }
        #endregion
    }
}
