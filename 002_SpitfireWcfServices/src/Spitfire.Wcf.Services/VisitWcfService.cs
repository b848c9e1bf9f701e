/*
 * Implements the visit contract by handing each operation to a backing service that it looks up
 * through ComponentLocator on every call. The lookup result is stored in a field only for the
 * length of that call. Every method assigns its field before using it, so the operations need no
 * particular calling order. ManualImport builds an importer through the dependency injector.
 * ClearData runs a stored procedure directly. GetAllPickListMappings alone reshapes its data,
 * turning mapping pairs into localized select-list items.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Spitfire.Services.Contracts;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using TrueClarity.Extensibility.ComponentModel.Contracts;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.ServiceModel.Activation;
using Spitfire.Domain;
using Spitfire.Sql;
using Spitfire.Components.Localization;
using System.Web.Mvc;

namespace Spitfire.Wcf.Services
{
    public class VisitWcfService : IVisitWcfService
    {
        /// <summary>
        /// This field and the four below it start null and are reassigned at the top of each
        /// operation that uses them, so their values carry nothing from one call to the next.
        /// </summary>
        private IVisitService _visitService = null;
        private IDemographicService _demographicService = null;
        private ICustomQuestionsService _customQuestionsService = null;
        private ILocalizationComponent _localizationProvider = null;
        private IMappingService _mappingService = null;

        public void ManualImport()
        {
            // The importer is created through IDependencyInjector rather than with new, so its
            // constructor dependencies are supplied by the container.
            var visitImporter = (PatientVisitImporter)ComponentLocator.Get<IDependencyInjector>().Create(typeof(PatientVisitImporter));

            visitImporter.Run(50,48);
        }

        public void ClearData()
        {
            // Only a client on this machine gets here (ClearDataModule).
            var sqlManager = new SqlManager();
            // The procedure is looked up by name, so the call fails at runtime if the database
            // does not define it.
            var clearDataProcedure = sqlManager.GetProcedure("anywhere_DataReset_DeleteCommand");

            clearDataProcedure.ExecuteNonQuery();
        }

        public IEnumerable<Visit> GetVisits()
        {
            _visitService = ComponentLocator.Get<IServiceLocator>().Get<IVisitService>();
            return _visitService.GetVisits();
        }

        public Visit AuthenticateVisit(string visitReference, string gender, int monthOfBirth, int dayOfBirth, string postcode)
        {
            _visitService = ComponentLocator.Get<IServiceLocator>().Get<IVisitService>();
            return _visitService.AuthenticateVisit(visitReference, gender, monthOfBirth, dayOfBirth, postcode);
        }

        public Visit AuthenticateCookieVisit(string visitReference, int dayOfBirth)
        {
            _visitService = ComponentLocator.Get<IServiceLocator>().Get<IVisitService>();
            // Calls the two-argument AuthenticateVisit overload, which matches visits on reference
            // and day of birth only.
            return _visitService.AuthenticateVisit(visitReference, dayOfBirth);
        }

        public Visit UpdateVisit(Visit visit)
        {
            _visitService = ComponentLocator.Get<IServiceLocator>().Get<IVisitService>();
            return _visitService.UpdateVisit(visit);
        }

        // Demographic Questions
        public DemographicQuestion[] GetDemographicQuestions(Guid visitId)
        {
            _demographicService = ComponentLocator.Get<IServiceLocator>().Get<IDemographicService>();
            _localizationProvider = ComponentLocator.Get<ILocalizationComponent>();

            return _demographicService.GetDemographicQuestions(visitId);
        }

        public DemographicQuestion[] AnswerDemographicQuestion(Visit visit, DemographicQuestion[] currentDemographicQuestions, DemographicQuestionAnswer questionResponse, DemographicQuestion question, string newValue)
        {
            _demographicService = ComponentLocator.Get<IServiceLocator>().Get<IDemographicService>();
            // The service receives the client's current question array and returns the array that
            // is sent back in the response.
            return _demographicService.AnswerQuestion(visit, currentDemographicQuestions, questionResponse, question, newValue);
        }

        // Additional Questions
        public AdditionalQuestion[] GetAdditionalQuestions(Guid visitId)
        {
            _customQuestionsService = ComponentLocator.Get<IServiceLocator>().Get<ICustomQuestionsService>();
            _localizationProvider = ComponentLocator.Get<ILocalizationComponent>();

            return _customQuestionsService.GetAdditionalQuestions(visitId);
        }

        public AdditionalQuestion[] AnswerAdditionalQuestion(Visit visit, AdditionalQuestion[] currentAdditionalQuestions, AdditionalQuestion existingAdditionalQuestion, string mappingKey)
        {
            _customQuestionsService = ComponentLocator.Get<IServiceLocator>().Get<ICustomQuestionsService>();
            // mappingKey is passed through unchanged as the chosen answer for
            // existingAdditionalQuestion.
            return _customQuestionsService.AnswerQuestion(visit, currentAdditionalQuestions, existingAdditionalQuestion, mappingKey);
        }

        public IEnumerable<SelectListItem> GetAllPickListMappings(string columnName)
        {
            _mappingService = ComponentLocator.Get<IServiceLocator>().Get<IMappingService>();
            _localizationProvider = ComponentLocator.Get<ILocalizationComponent>();

            // Each pair's Key is the value returned to the client, and each pair's Value is a
            // localization key rather than display text.
            var pickListTexts = _mappingService.GetAllPickListMappings(columnName);
            var mappings = new List<SelectListItem>();
            foreach (var pickList in pickListTexts)
            {
                var item = new SelectListItem();
                item.Value = pickList.Key;
                // The display text is resolved through the localization component, so a pair with
                // key "1" and value V becomes an item with Value "1" and Text set to the localized
                // string for V.
                item.Text = _localizationProvider.Get().GetString(pickList.Value);
                mappings.Add(item);
            }
            // When the column has no mappings, the loop never runs and an empty list is returned.
            return mappings;
        }
    }
}
