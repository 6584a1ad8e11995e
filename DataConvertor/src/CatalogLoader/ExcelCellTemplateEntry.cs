using System;
using System.Collections.Generic;

namespace CatalogLoader
{
    /// <summary>
    /// Template of an Excel cell. A rule reads "column=3;outline=1" (column 1-based, outline is
    /// the row's outline level, 0 for an ungrouped row); the dump carries the same text after
    /// "[[[" in every cell. A key that a rule leaves out matches any value.
    /// </summary>
    public class ExcelCellTemplateEntry
    {
        public int Column = 0;
        public long Outline = long.MinValue;

        public static ExcelCellTemplateEntry CreateFromString(string rule)
        {
            var entry = Parse(rule);
            if (entry.Column < 1)
            {
                throw new FormatException(string.Format("Rule '{0}' has no column (e.g. column=1;outline=0).", rule));
            }
            return entry;
        }

        static ExcelCellTemplateEntry Parse(string text)
        {
            var entry = new ExcelCellTemplateEntry();
            foreach (string part in (text ?? "").Split(';'))
            {
                string[] keyValue = part.Split('=');
                if (keyValue.Length != 2) continue;
                string key = keyValue[0].Trim().ToLowerInvariant();
                if (key == "column") entry.Column = int.Parse(keyValue[1].Trim());
                else if (key == "outline") entry.Outline = long.Parse(keyValue[1].Trim());
            }
            return entry;
        }

        /// <summary>
        /// The entry of the 1-based column from one dump record; a cell without "[[[" or past the
        /// end has no outline.
        /// </summary>
        public static ExcelCellTemplateEntry ReadExcelCellTemplateEntryFromCsv(int column, List<string> columns)
        {
            var entry = new ExcelCellTemplateEntry();
            if (column >= 1 && column <= columns.Count)
            {
                string cell = columns[column - 1];
                int index = cell.IndexOf("[[[");
                if (index >= 0) entry = Parse(cell.Substring(index + 3));
            }
            entry.Column = column;
            return entry;
        }

        /// <summary>
        /// With ignoreUndefined, an outline this template leaves out matches any outline.
        /// </summary>
        public bool IsTheSame(ExcelCellTemplateEntry entry, bool ignoreUndefined)
        {
            return entry != null && Column == entry.Column
                && ((ignoreUndefined && Outline == long.MinValue) || Outline == entry.Outline);
        }

        public override string ToString()
        {
            return Outline == long.MinValue
                ? string.Format("column={0}", Column)
                : string.Format("column={0};outline={1}", Column, Outline);
        }
    }
}
