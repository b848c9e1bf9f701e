// Stand-in for TrueClarity.Parser.Csv (CsvReader), which can't be had here; hands on to CsvHelper.
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using CsvHelper;
using CsvHelper.Configuration;

namespace TrueClarity.Parser.Csv
{
    public class CsvReader : IDisposable
    {
        private readonly StreamReader _reader;

        public CsvReader(string path, Encoding encoding)
        {
            _reader = new StreamReader(path, encoding);
        }

        /// <summary>Every line of the file as a row (the file has no header line); columns are named by position.</summary>
        public DataTable GetTable()
        {
            var table = new DataTable();
            using (var parser = new CsvParser(_reader, new CsvConfiguration(CultureInfo.InvariantCulture), true))
            {
                while (parser.Read())
                {
                    var record = parser.Record;
                    while (table.Columns.Count < record.Length)
                    {
                        table.Columns.Add();
                    }
                    table.Rows.Add(record);
                }
            }
            return table;
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
