/*
 * Lists pending residency updates as CSV rows and marks a patient's update as exported.
 */
using Spitfire.Services.Data;

namespace Spitfire.Services.Contracts
{
    public interface IResidencyService
    {
        CsvExportRow[] GetUpdates();
        void MarkUpdateAsExported(string patientId);
    }
}
