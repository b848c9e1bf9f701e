/*
 * Maps one clinic location data row to a ClinicLocation. Each column is read through
 * SqlGuard.GetSafeString, and the waiting-area and demographics-changed text keys and image urls
 * are grouped into two FinishPageContent objects.
 */
namespace Spitfire.Services.Assemblers
{
    using System.Data;

    using Spitfire.Domain;
    using Spitfire.Sql;

    public static class ClinicLocationAssembler
    {
        /// <summary>
        /// Assembles a clinic location from a given datarow.
        /// </summary>
        /// <param name="row">DataRow with clinic location data.</param>
        /// <returns>A clinic location instance.</returns>
        public static ClinicLocation FromDataRow(DataRow row)
        {
            // Column names must match the query that produced the row, because indexing a DataRow
            // by a column name it lacks throws ArgumentException.
            return new ClinicLocation
            {
                Name = SqlGuard.GetSafeString(row["Location"]),
                LocationCode = SqlGuard.GetSafeString(row["LocationCode"]),
                AreaCode = SqlGuard.GetSafeString(row["AreaCode"]),
                WaitingArea = new FinishPageContent
                    {
                        TextResourceKey = SqlGuard.GetSafeString(row["WaitingAreaText"]),
                        ImageUrl = SqlGuard.GetSafeString(row["WaitingAreaImage"])
                    },
                DemographicsChanged = new FinishPageContent
                    {
                        TextResourceKey = SqlGuard.GetSafeString(row["DemographicChangeText"]),
                        ImageUrl = SqlGuard.GetSafeString(row["DemographicChangeImage"])
                    }
            };
        }
    }
}
