// Stand-in for ExcelLibrary (DataSetHelper), which can't be had here; hands on to NPOI for the .xls workbooks.
using System.Data;
using System.Globalization;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelLibrary
{
    public static class DataSetHelper
    {
        /// <summary>One table per sheet, holding every row of the sheet (the first one too) as text; columns are named by position.</summary>
        public static DataSet CreateDataSet(string filePath)
        {
            IWorkbook workbook;
            using (var stream = File.OpenRead(filePath))
            {
                workbook = new HSSFWorkbook(stream);
            }
            var formatter = new DataFormatter(CultureInfo.InvariantCulture);
            var dataSet = new DataSet();
            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                var sheet = workbook.GetSheetAt(s);
                var table = dataSet.Tables.Add(sheet.SheetName);
                for (int r = 0; r <= sheet.LastRowNum && sheet.PhysicalNumberOfRows > 0; r++)
                {
                    var row = sheet.GetRow(r);
                    var cellCount = row == null ? 0 : (int)row.LastCellNum;
                    while (table.Columns.Count < cellCount)
                    {
                        table.Columns.Add();
                    }
                    var dataRow = table.NewRow();
                    for (int c = 0; c < cellCount; c++)
                    {
                        dataRow[c] = formatter.FormatCellValue(row.GetCell(c));
                    }
                    table.Rows.Add(dataRow);
                }
            }
            return dataSet;
        }

        /// <summary>Writes one sheet per table: a row of the column names, then the table's rows as text.</summary>
        public static void CreateWorkbook(string filePath, DataSet dataset)
        {
            var workbook = new HSSFWorkbook();
            foreach (DataTable table in dataset.Tables)
            {
                var sheet = workbook.CreateSheet(table.TableName);
                var header = sheet.CreateRow(0);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(table.Columns[c].ColumnName);
                }
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    var row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        row.CreateCell(c).SetCellValue(table.Rows[r][c].ToString());
                    }
                }
            }
            using (var stream = File.Create(filePath))
            {
                workbook.Write(stream);
            }
        }
    }
}
