/*
 * Declares the visit contract that WCF exposes over HTTP, with every response serialized as JSON.
 * GET operations take their arguments from the query string named in each UriTemplate. POST
 * operations take them from the request body. A Bare body is the single object itself. A Wrapped
 * body is a JSON object with one member per parameter name, and a Wrapped response is likewise
 * enclosed in an object rather than returned directly.
 */
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Web;
using Spitfire.Services.Data;
using System;
using System.Web.Mvc;

namespace Spitfire.Wcf.Services
{
    [ServiceContract]
    public interface IVisitWcfService
    {
        /// <summary>
        /// Bound through WebInvoke with Method set to GET, so a plain browser GET to ManualImport
        /// triggers the import.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "GET", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ManualImport")]
        void ManualImport();

        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "ClearData")]
        void ClearData();
        
        /// <summary>
        /// WCF converts the query-string values to the declared types, so monthOfBirth and
        /// dayOfBirth must parse as integers or the request fails before the implementation runs.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AuthenticateVisit?visitReference={visitReference}&gender={gender}&monthOfBirth={monthOfBirth}&dayOfBirth={dayOfBirth}&postcode={postcode}")]
        Visit AuthenticateVisit(string visitReference, string gender, int monthOfBirth, int dayOfBirth, string postcode);

        /// <summary>
        /// Only the reference and day of birth are taken here, against the five values
        /// AuthenticateVisit needs.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AuthenticateCookieVisit?visitReference={visitReference}&dayOfBirth={dayOfBirth}")]
        Visit AuthenticateCookieVisit(string visitReference, int dayOfBirth);        
        
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "Visits")]
        IEnumerable<Visit> GetVisits();

        [OperationContract]
        [WebInvoke(Method ="POST", BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "UpdateVisit")]
        Visit UpdateVisit(Visit visit);

        /// <summary>
        /// visitId must be a parseable Guid in the query string.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Bare, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DemographicQuestions?visitId={visitId}")]
        DemographicQuestion[] GetDemographicQuestions(Guid visitId);

        /// <summary>
        /// This operation has several body parameters, so the request body must be Wrapped, with
        /// members named visit, currentDemographicQuestions, questionResponse, question and
        /// newValue.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "DemographicQuestion")]
        DemographicQuestion[] AnswerDemographicQuestion(Visit visit, DemographicQuestion[] currentDemographicQuestions, DemographicQuestionAnswer questionResponse, DemographicQuestion question, string newValue);
        
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AdditionalQuestions?visitId={visitId}")]
        AdditionalQuestion[] GetAdditionalQuestions(Guid visitId);

        [OperationContract]
        [WebInvoke(Method = "POST", BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "AnswerQuestion")]
        AdditionalQuestion[] AnswerAdditionalQuestion(Visit visit, AdditionalQuestion[] currentAdditionalQuestions, AdditionalQuestion existingAdditionalQuestion, string mappingKey);

        /// <summary>
        /// Returns pick-list entries as MVC SelectListItem objects, so the JSON carries their Value
        /// and Text properties.
        /// </summary>
        [OperationContract]
        [WebGet(BodyStyle = WebMessageBodyStyle.Wrapped, ResponseFormat = WebMessageFormat.Json, UriTemplate = "PickListMappings?columnName={columnName}")]
        IEnumerable<SelectListItem> GetAllPickListMappings(string columnName);
    }
}
