/*
 * Contract for storing one appointment described by an AddAppointmentData record.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IAppointmentService
    {
        void AddAppointment(AddAppointmentData data);
    }
}
