/*
 * Looks up a clinic location by code, a kiosk area location by integer id, and a clinic either by
 * clinic and area code or by id. Both clinic lookups take the point in time as a string.
 */
namespace Spitfire.Services.Contracts
{
    public interface IClinicLocationService
    {
        Spitfire.Domain.ClinicLocation GetClinicLocation(string clinicLocationCode);
        Services.Data.KioskAreaLocation GetKioskAreaLocation(int kioskAreaLocationId);
        Services.Data.Clinic GetClinic(string clinicCode, string areaCode, string atDateTime);
        Services.Data.Clinic GetClinicById(int clinicId, string atDateTime);
    }
}
