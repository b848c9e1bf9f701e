/*
 * Lists pending arrival updates as CSV rows and marks each one exported by patient and Id.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IArrivalService
    {
        CsvExportRow[] GetArrivalUpdates();
        void ArrivalUpdateExported(string patientId, string Id);
    }
}
