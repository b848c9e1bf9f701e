/*
 * Lists pending ethnicity updates as CSV rows and marks a patient's update as exported.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IEthnicityService
    {
        CsvExportRow[] GetEthnicityUpdates();
        void EthnicityUpdateExported(string patientId);
    }
}
