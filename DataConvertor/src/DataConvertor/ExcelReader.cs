using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using CatalogLoader.Utils;
using NPOI.SS.UserModel;

namespace DataConvertor
{
    /// <summary>
    /// Reads the first sheet of an .xls/.xlsx workbook (NPOI) or a delimited text file into a
    /// DataTable of strings. The text options are handed on by the simple view before each read.
    /// </summary>
    public class ExcelReader
    {
        public static char Delimiter = '\t';
        public static Encoding Encoding = Encoding.UTF8;
        public static bool HasHeader;
        // One character each; empty means none.
        public static string Quote = "\"";
        public static string Escape = "\"";
        public static string Comment = "#";

        /// <summary>
        /// Data rows read for the grid preview; the import reads all.
        /// </summary>
        public const int PreviewRowsMax = 100;

        /// <summary>
        /// readAll: false for the grid preview (at most PreviewRowsMax data rows), true for the import.
        /// With HasHeader the first row names the columns.
        /// </summary>
        public static DataTable GetDataTable(string fileName, bool readAll)
        {
            int max = readAll ? int.MaxValue : PreviewRowsMax + (HasHeader ? 1 : 0);
            var records = Path.GetExtension(fileName).ToLower().StartsWith(".xls")
                ? WorkbookRead(fileName, max)
                : TextRead(fileName, max);

            var dt = new DataTable();
            int columns = records.Count == 0 ? 0 : records.Max(r => r.Length);
            string[] header = HasHeader && records.Count > 0 ? records[0] : new string[0];
            for (int i = 0; i < columns; i++)
            {
                // Empty and repeated names get the table's default name "ColumnN".
                string name = i < header.Length ? header[i].Trim() : null;
                dt.Columns.Add(string.IsNullOrEmpty(name) || dt.Columns.Contains(name) ? null : name, typeof(string));
            }
            foreach (var record in records.Skip(header.Length > 0 ? 1 : 0))
            {
                dt.Rows.Add(record.Concat(Enumerable.Repeat("", columns - record.Length)).ToArray<object>());
            }
            return dt;
        }

        private static List<string[]> WorkbookRead(string fileName, int max)
        {
            var records = new List<string[]>();
            using (var stream = File.OpenRead(fileName))
            {
                IWorkbook workbook = WorkbookFactory.Create(stream);
                ISheet sheet = workbook.GetSheetAt(0);
                var formatter = new DataFormatter();
                var evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum && records.Count < max; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null || row.LastCellNum <= 0)
                        continue;
                    records.Add(Enumerable.Range(0, row.LastCellNum)
                        .Select(c => formatter.FormatCellValue(row.GetCell(c), evaluator)).ToArray());
                }
            }
            return records;
        }

        private static List<string[]> TextRead(string fileName, int max)
        {
            var records = new List<string[]>();
            using (var reader = new StreamReader(fileName, Encoding, true))
            {
                var csv = new CsvReaderStub(reader, false, Delimiter, CharGet(Quote), CharGet(Escape), CharGet(Comment));
                while (records.Count < max && csv.ReadNextRecord())
                    records.Add(Enumerable.Range(0, csv.FieldCount).Select(f => csv[f]).ToArray());
            }
            return records;
        }

        private static char? CharGet(string s)
        {
            return string.IsNullOrEmpty(s) ? (char?)null : s[0];
        }
    }
}
