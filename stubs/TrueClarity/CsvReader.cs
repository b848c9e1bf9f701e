// Stand-in for TrueClarity.Parser.Csv (CsvReader), which can't be had here.
using System;
using System.Data;
using System.Text;

namespace TrueClarity.Parser.Csv
{
    public class CsvReader : IDisposable
    {
        public CsvReader(string path, Encoding encoding)
        {
        }

        public DataTable GetTable()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
