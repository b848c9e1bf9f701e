/*
 * Returns extended appointment data within an hours limit; IPatientService.UpdatePatient takes one
 * such record.
 */
using System.Collections.Generic;

namespace Spitfire.Services.Contracts
{
    public interface IExtendedAppointmentService
    {
        IEnumerable<Spitfire.Services.Data.ExtendedAppointmentData> GetAllExtendedAppointmentData(int hoursLimit);
    }
}
