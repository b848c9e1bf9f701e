/*
 * Fetches a patient by numeric id or by PAS patient id string, and updates a patient from extended
 * appointment data.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IPatientService
    {
        Data.Patient GetPatient(int patientId);
        void UpdatePatient(ExtendedAppointmentData extendedAppointmentData);
        Data.Patient GetPatient(string pasPatientId);
    }
}
