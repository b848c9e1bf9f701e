/*
 * Turns a DataTable into CSV export rows, one per data row, with an optional first row of column
 * names. Each cell is converted to text through its column type's ToString and then passed through
 * the mapping component under the column's name. Rows are produced lazily, so the component lookup
 * and all conversions run only when the caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Spitfire.Services.Data;
using TrueClarity.Extensibility.ComponentModel;
using Spitfire.Components.Mapping;
using Spitfire.Sql;

namespace Spitfire.Extensions
{
    public static class DataTableExtensions
    {
        public static IEnumerable<CsvExportRow> AsCsvExportRows(this DataTable dt)
        {
            return dt.AsCsvExportRows(false);
        }

        public static IEnumerable<CsvExportRow> AsCsvExportRows(this DataTable dt, bool includeHeadings)
        {
            IMappingComponent mapping = ComponentLocator.Get<IMappingComponent>();

            if (includeHeadings)
            {
                yield return new CsvExportRow { Values = dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray() };
            }

            foreach (DataRow r in dt.Rows)
            {
                List<string> rowValues = new List<string>();

                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    try
                    {
                        object item = r[c];

                        // DateTime columns get a format argument: dd/MM/yyyy for a column named
                        // AppDate and dd/MM/yyyy HH:mm for any other. All other types use their
                        // parameterless ToString, resolved by reflection on the column's declared
                        // type.
                        string itemValue = (string)dt.Columns[c].DataType.InvokeMember("ToString", System.Reflection.BindingFlags.InvokeMethod,
                                null, item, dt.Columns[c].DataType == typeof(DateTime) ? dt.Columns[c].ColumnName.Equals("AppDate") ? new object[] { "dd/MM/yyyy" } : new object[] { "dd/MM/yyyy HH:mm" } : null);

                        rowValues.Add(mapping.GetExternalRepresentation(dt.Columns[c].ColumnName, itemValue));
                    }
                    catch //bit of a catch all here, but some tables don't have all the columns, so just return a blank cell if not found
                    {
                        // Any exception while reading, converting or mapping a cell leaves that
                        // cell empty, so every row keeps one value per column.
                        rowValues.Add(string.Empty);
                    }
                }

                // PatientId and Id come from columns of those names when present, and otherwise
                // become an empty string and "0". The heading row sets only Values.
                yield return new CsvExportRow
                {
                    PatientId = dt.Columns.Contains("PatientId") ? SqlGuard.GetSafeString(r["PatientId"]) : string.Empty,
                    Id = dt.Columns.Contains("Id") ? SqlGuard.GetSafeValue(r["Id"], 0).ToString() : "0",
                    Values = rowValues.ToArray()
                };
            }
        }

        
    }
}
