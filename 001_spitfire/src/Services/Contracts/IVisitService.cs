/*
 * Manages visits that group a patient's appointments by bpoutpat id. It authenticates a visit
 * reference, fetches visits, creates a visit for a date, and adds, moves or removes appointments
 * between visits.
 */
using System;
using System.Collections.Generic;
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IVisitService
    {
        Visit AuthenticateVisit(string visitReference, string gender, int monthOfBirth, int dayOfBirth, string postcode);
        /// <summary>
        /// This overload checks only the reference and an optional day of birth, while the one
        /// above also takes gender, birth month and postcode.
        /// </summary>
        Visit AuthenticateVisit(string visitReference, int? dayOfBirth);   
        Visit GetVisit(string visitReference);
        IEnumerable<Visit> GetPatientVisits(int patientId);
        void CreateNewVisit(int patientId, DateTime visitDate, int bpoutpatId);
        void AddAppointmentToVisit(Guid visitId, int bpoutpatId);
        void MoveAppointmentBetweenVisits(Visit mismatchedVisit, Visit newVisit, int bpoutpatId);
        void RemoveAppointmentFromVisit(Guid mismatchedVisitId, int bpoutpatId);
        Visit UpdateVisit(Visit visit);
        System.Collections.Generic.IEnumerable<Visit> GetVisits();
    }
}
