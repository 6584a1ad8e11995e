/*
 * Turns one delimited row into category and product data. ExcelOneRowLoader.Analyse applies each
 * extraction rule through ExcellRow.Check to fill an attribute bag. From that bag it reads
 * SYS_CATALOG_NAME1 to SYS_CATALOG_NAME6 as categories and SYS_PRODUCT_NAME as the sign of a
 * product. ExcellRow caches the parsed template entry per row and column and records the outline
 * level of the last matching cell.
 */
using System.Collections.Generic;
using CatalogLoader;
using CyteBex;

namespace DataConvertor.ExcelImporter
{
    public class ExcellEntry
    {
        public ExcelHelper ExcelHelper = null;
    }

    public class ExcellColumn : ExcellEntry
    {
        public int Idx = 1;
    }

    public class ExcellRow : ExcellEntry
    {
        public int Idx = 1;
        /// <summary>
        /// Keys are "row_column", for example "12_3". A new row object is made per line, so the
        /// cache lasts for one row.
        /// </summary>
        readonly Dictionary<string, ExcelCellTemplateEntry> _cellEntries = new Dictionary<string, ExcelCellTemplateEntry>();

        /// <summary>
        /// Stays long.MinValue until a rule matches a cell of this row.
        /// </summary>
        public long OutlineLevel = long.MinValue;

        public override string ToString()
        {
            string retVal = "";

            retVal = string.Format("Row: {0}. {1}", Idx, retVal);

            return retVal;
        }

        /// <summary>
        /// Compares the rule's template with the entry parsed from the row's column. On a match it
        /// stores that cell's outline level, and it returns true only when the column text is
        /// non-empty. Rule columns are 1-based, so column 3 reads columns[2].
        /// </summary>
        public bool Check(ExcelCellTemplateEntry cellTemplate, List<string> columns, out string cellTextVal)
        {
            cellTextVal = "";

            ExcelCellTemplateEntry cellEntry = null;

            string key = string.Format("{0}_{1}", Idx, cellTemplate.Column);
            if (_cellEntries.ContainsKey(key))
            {
                cellEntry = _cellEntries[key];
            }
            else
            {
                cellEntry = ExcelCellTemplateEntry.ReadExcelCellTemplateEntryFromCsv(cellTemplate.Column, columns);
                _cellEntries[key] = cellEntry;
            }

            if (cellTemplate.IsTheSame(cellEntry, true))
            {
                OutlineLevel = cellEntry.Outline;

                object value = ReadValue(columns, cellTemplate.Column-1);
                if (value != null)
                {
                    cellTextVal = value.ToString();
                }

                if (!string.IsNullOrEmpty(cellTextVal))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// An index beyond the row gives "". Text from the first "[[[" onward is cut off, so
        /// "Chair[[[x" becomes "Chair".
        /// </summary>
        string ReadValue(List<string> columns, int column)
        {
            string value = "";

            if (column < columns.Count)
            {
                value = columns[column];
                int index = value.IndexOf("[[[");
                if (index >= 0)
                {
                    value = value.Substring(0, index);
                }
            }

            return value;
        }
    }


    public class ExcelOneRowLoader : Runnable
    {
        public ExcellRow ActiveRow = null;

        public List<ExcelExtractionEntityConfig> AttributeConfigs = new List<ExcelExtractionEntityConfig>();
        public bool IsProduct { get { return Product != null; } }
        public Product Product = null;

        public bool IsCategory { get { return Categories.Count > 0; } }
        public List<Category> Categories = new List<Category>();

        AttributableItem _attributableItem = new AttributableItem();
        public List<string> Columns = new List<string>();

        /// <summary>
        /// Results are reset so that nothing carries over from the previous row. Attributes load
        /// first because both analyses read from the bag.
        /// </summary>
        public void Analyse()
        {
            Categories = new List<Category>();
            Product = null;

            AttributesLoad();

            AnalyseCategory();

            AnalyseProduct();
        }

        /// <summary>
        /// Each rule builds its template from its rule string. Only rules that match set their
        /// attribute on the new bag.
        /// </summary>
        void AttributesLoad()
        {
            _attributableItem = new AttributableItem();

            string cellTextVal = "";
            foreach (ExcelExtractionEntityConfig rConfig in AttributeConfigs)
            {
                var cellTemplate = ExcelCellTemplateEntry.CreateFromString(rConfig.Rule);

                if (ActiveRow.Check(cellTemplate, Columns, out cellTextVal))
                {
                    _attributableItem.SetAttributeValue(rConfig.AttributeName, cellTextVal, true);
                }
            }
        }

        /// <summary>
        /// A product is created only when SYS_PRODUCT_NAME is non-empty, and it is initialised from
        /// every loaded attribute.
        /// </summary>
        void AnalyseProduct()
        {
            var productName = _attributableItem.GetAttributeValue("SYS_PRODUCT_NAME", "");
            if (string.IsNullOrEmpty(productName))
            {
                return;
            }

            Product = new Product();
            Product.Init(_attributableItem, AttributableItem.LoadMode.LoadAll);
        }

        void AnalyseCategory()
        {
            // Empty names are skipped, so the list ascends by level and may have gaps. For
            // example, NAME1 and NAME3 give levels 1 and 3.
            for (int i = 1; i <= 6; i++)
            {
                string categoryName = _attributableItem.GetAttributeValue("SYS_CATALOG_NAME" + i.ToString(), "");
                if (string.IsNullOrEmpty(categoryName))
                {
                    continue;
                }

                var category = new Category();
                category.Name = categoryName;
                category.Level = i;

                Categories.Add(category);
            }
        }

     }
}
