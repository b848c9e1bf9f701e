// Stand-in for ExcelLibrary (DataSetHelper), which can't be had here.
using System;
using System.Data;

namespace ExcelLibrary
{
    public static class DataSetHelper
    {
        public static DataSet CreateDataSet(string filePath)
        {
            throw new NotImplementedException();
        }

        public static void CreateWorkbook(string filePath, DataSet dataset)
        {
            throw new NotImplementedException();
        }
    }
}
