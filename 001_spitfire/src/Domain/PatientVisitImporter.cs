using System;
using System.Linq;
using Spitfire.Services.Contracts;
using TrueClarity.Extensibility.ComponentModel;

namespace Spitfire.Domain
{
    /// <summary>
    /// Imports new patient visits.
    /// </summary>
    public class PatientVisitImporter
    {
        [Locator]
        protected IExtendedAppointmentService _extendedAppointmentService = null;

        [Locator]
        protected IUserService _userService = null;

        [Locator]
        protected IPatientService _patientService = null;

        [Locator]
        protected IVisitService _visitService = null;

        /// <summary>
        /// Executes the particularized function for processing an extended appointment.
        /// </summary>
        /// <param name="hoursLimit">A number of hours to scan for.</param>
        public void Run(int hoursLimit)
        {
            // A cap of 0 means every appointment in the window is processed.
            Run(0, hoursLimit);
        }

        public void Run(int cap, int hoursLimit)
        {
            //  if ever it is required to run a limited number of patient visits to be processed at a time - this is for testing
            var extendedAppointments = _extendedAppointmentService.GetAllExtendedAppointmentData(hoursLimit);

            if (cap > 0)
            {
                // Only the first cap appointments, in the order the service returns them, are
                // processed; for example, a cap of 5 handles 5.
                extendedAppointments = extendedAppointments.Take(cap);
            }

            foreach (var extendedAppointmentDataItem in extendedAppointments)
            {
                var patientData = _patientService.GetPatient(extendedAppointmentDataItem.PatientId);

                //  if the patient data could not be found or do not exists
                if (patientData == null)
                {
                    // Creates the patient from the appointment data, then reads it back so the
                    // steps below work from the stored record.
                    _patientService.UpdatePatient(extendedAppointmentDataItem);
                    patientData = _patientService.GetPatient(extendedAppointmentDataItem.PatientId);
                }

                //  get the visits the patient has received so far
                var patientVisits = _visitService.GetPatientVisits(patientData.PatientId);

                //  if there are no visits for this patient then we know we will be
                //  creating a new visit     
                if (patientVisits.Count() == 0)
                {
                    //  then create their visit for today and assign the current appointment to it
                    _visitService.CreateNewVisit(patientData.PatientId, extendedAppointmentDataItem.AppointmentDateTime.Date, extendedAppointmentDataItem.BpoutpatId);
                }
                else
                {
                    //  otherwise lets find the visit with the appointment we are currently processing
                    var visitWithTheTodaysAppointment = patientVisits.Where(v => v.Appointments != null && v.Appointments.Where(va => va.AppointmentID == extendedAppointmentDataItem.AppointmentId).Count() > 0).FirstOrDefault();

                    //  if null, we compare against whether a visit exists for the same date as
                    //  the appointment datetime                
                    if (visitWithTheTodaysAppointment == null)
                    {
                        // Dates are compared without the time, so an appointment at any hour
                        // matches a visit on that day. If several visits share the date, the first
                        // one is used.
                        var visitWithTheTodaysDate = patientVisits.Where(v => v.VisitDate == extendedAppointmentDataItem.AppointmentDateTime.Date).FirstOrDefault();

                        //  if there is a visit with the same date, assign the appointment to it
                        if (visitWithTheTodaysDate != null)
                        {
                            // Appointments are found by AppointmentId but are attached, moved and
                            // removed by BpoutpatId.
                            _visitService.AddAppointmentToVisit(visitWithTheTodaysDate.VisitId, extendedAppointmentDataItem.BpoutpatId);
                        }
                        else
                        {
                            //  otherwise create a new visit
                            _visitService.CreateNewVisit(patientData.PatientId, extendedAppointmentDataItem.AppointmentDateTime.Date, extendedAppointmentDataItem.BpoutpatId);
                        }
                    }
                    else
                    {
                        //  if a visit was found update its date if visit date is different from appointment date
                        if (visitWithTheTodaysAppointment.VisitDate != extendedAppointmentDataItem.AppointmentDateTime.Date)
                        {
                            var visitWithTheTodaysDate = patientVisits.Where(v => v.VisitDate == extendedAppointmentDataItem.AppointmentDateTime.Date).FirstOrDefault();

                            if (visitWithTheTodaysDate != null)
                            {
                                // The appointment joins the visit already on the new date rather
                                // than creating a second visit for that day.
                                _visitService.MoveAppointmentBetweenVisits(visitWithTheTodaysAppointment, visitWithTheTodaysDate, extendedAppointmentDataItem.BpoutpatId);
                            }
                            else
                            {
                                // The new visit is created before the appointment is removed from
                                // the old one, so a failure here leaves it still attached to a
                                // visit.
                                _visitService.CreateNewVisit(patientData.PatientId, extendedAppointmentDataItem.AppointmentDateTime.Date, extendedAppointmentDataItem.BpoutpatId);

                                _visitService.RemoveAppointmentFromVisit(visitWithTheTodaysAppointment.VisitId, extendedAppointmentDataItem.BpoutpatId);
                            }
                        }
                    }
                }
            }
        }
    }
}
