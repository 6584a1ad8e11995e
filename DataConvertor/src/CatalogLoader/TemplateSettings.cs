using System.Collections.Generic;

namespace CatalogLoader
{
    /// <summary>
    /// Settings of one professional Excel import: the workbook, the rules that map its cells to
    /// attributes, an optional category tree file, outline mode and an optional C# script.
    /// </summary>
    public class TemplateSettings
    {
        public string ExcelFile = "";
        public List<ExcelExtractionEntityConfig> Rules = new List<ExcelExtractionEntityConfig>();
        public bool TreeUse = false;
        public string TreeFile = "";
        public bool OutlineUse = false;
        public string Script = "";
    }
}
