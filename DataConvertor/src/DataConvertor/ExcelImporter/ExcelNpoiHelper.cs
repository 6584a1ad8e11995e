using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CatalogLoader;
using CyteBex;
using NPOI.SS.UserModel;

namespace DataConvertor.ExcelImporter
{
    /// <summary>
    /// Dumps the first sheet of ExcelFile (.xlsx or .xls) through NPOI into ExcelFileDump, one
    /// record per row: fields delimited by '^' and wrapped in '~' (a '~' inside is doubled), in
    /// Encoding.Default. Each field is the cell's shown text, "[[[" and its ExcelCellTemplateEntry
    /// (column and the row's outline level). Every record has as many fields as the widest row.
    /// </summary>
    public class ExcelNpoiHelper : Runnable
    {
        public string ExcelFile = "";
        public string ExcelFileDump = "";

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);

            if (!File.Exists(ExcelFile))
            {
                throw new FileNotFoundException("Excel file not found: '" + ExcelFile + "'", ExcelFile);
            }

            IWorkbook workbook;
            using (var stream = new FileStream(ExcelFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                workbook = WorkbookFactory.Create(stream);
            }

            ISheet sheet = workbook.GetSheetAt(0);
            var formatter = new DataFormatter();
            IFormulaEvaluator evaluator = workbook.GetCreationHelper().CreateFormulaEvaluator();

            int columnCount = 0;
            for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row != null) columnCount = Math.Max(columnCount, row.LastCellNum);
            }

            using (var writer = new StreamWriter(ExcelFileDump, false, Encoding.Default))
            {
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null) continue;

                    var fields = new List<string>();
                    for (int c = 0; c < columnCount; c++)
                    {
                        ICell cell = row.GetCell(c);
                        string text = cell == null ? "" : formatter.FormatCellValue(cell, evaluator);
                        var entry = new ExcelCellTemplateEntry { Column = c + 1, Outline = row.OutlineLevel };
                        fields.Add("~" + (text + "[[[" + entry).Replace("~", "~~") + "~");
                    }

                    writer.WriteLine(string.Join("^", fields));
                }
            }

            m_ti.AddLogInfo(string.Format("Excel sheet '{0}' dumped to {1}", sheet.SheetName, ExcelFileDump));
        }
    }
}
