/*
 * Turns the rows of InputData into Product objects as a Runnable task. RulesView supplies one
 * label cell per input column, and that label says which product attribute the column fills. Each
 * run builds a fresh category tree and puts every product that is kept under a single "Unknown"
 * category. When SaveToClp is set, it then writes the tree to a .clp file and records the file's
 * path in TargetClpFile.
 */
using CatalogLoader;
using CyteBex;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DataConvertor
{
    public class SimpleImporter:Runnable
    {
        /// <summary>
        /// Number of rows skipped at the start and end of InputData.
        /// </summary>
        public int IgnoreFirstLinesCount { get; set; }
        public int IgnoreLastLinesCount { get; set; }
        /// <summary>
        /// Cell j labels input column j; a blank label means the column is not mapped to an
        /// attribute.
        /// </summary>
        public DataGridViewRow RulesView { get; set; }
        /// <summary>
        /// Used only outside price-updater mode: it maps each label to an attribute name, and a
        /// label with no entry throws inside the try block, so that cell is logged and skipped.
        /// </summary>
        public Dictionary<string,string> UserName2Clp { get; set; }
        public DataTable InputData { get; set; }
        public bool PriceUpdaterIsRun { get; set; }
        public bool DemoMode { get; set; }
        public string PathForSaveClp { get; set; }

        public override string GetName()
        {
            return "Import";
        }

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);

            RootDataCategory = Category.CreateRootCategory();
            _unknownCategory = RootDataCategory.AddCategory("Unknown");
            _unknownCategory.ID = "9999";
            _pList = new List<Product>();

            int percent = 1;
            int lastProgress = 1;
            // The goal counts all rows, including the ignored ones, so progress may never reach
            // its cap.
            int goal = InputData.Rows.Count;



            // go by input rows (lines)
            for (int i = IgnoreFirstLinesCount; i < InputData.Rows.Count - IgnoreLastLinesCount; i++)
            {
                // Demo mode stops after ten rows: i runs from IgnoreFirstLinesCount to
                // IgnoreFirstLinesCount + 9.
                bool bBreakDemovership = (DemoMode && i > (IgnoreFirstLinesCount + 9));
                if (!m_ti.CanContinue() || bBreakDemovership)
                {
                    break;
                }
                // new Product from parsed line
                Product p = new Product();
                // fill product attributes
                for (int j = 0; j < RulesView.Cells.Count; j++)
                {// go by rules view cells
                    // A cancel in the middle of a row leaves the product partly filled, and it can
                    // still be added below.
                    if (!m_ti.CanContinue())
                    {
                        break;
                    }
                    DataGridViewCell ruleCell = RulesView.Cells[j];
                    if (ruleCell != null)
                    {
                        try
                        {
                            string label = Convert.ToString(ruleCell.Value);
                            string inputStr = InputData.Rows[i][j].ToString();
                            // Any cell that starts with "http", in any letter case, is recorded as
                            // an external URL whether or not its column is labelled.
                            if (!string.IsNullOrEmpty(inputStr) && inputStr.ToUpper().StartsWith("HTTP"))
                            {
                                p.UrlsOfExternalProduct.Add(inputStr);
                            }
                            if (!string.IsNullOrWhiteSpace(label))//if column has label
                            {
                                // In price-updater mode the label itself is used as the attribute
                                // name.
                                if (PriceUpdaterIsRun)
                                {
                                    //add column to product
                                    string clpAttribute = ruleCell.Value.ToString();
                                    p.SetAttributeValue(clpAttribute, InputData.Rows[i][j].ToString(), true);
                                    if (clpAttribute == "SYS_PRODUCT_SKU") {
                                        m_ti.AddLogInfo("Import product " + p.Art);
                                    }
                                    
                                }
                                else
                                {
                                    //add column to product
                                    string clpAttribute = UserName2Clp[label];
                                    // Four fixed display names are mapped to SYS_ attribute codes;
                                    // any other name is used unchanged.
                                    if (clpAttribute.Equals("Имя товара")) clpAttribute = "SYS_PRODUCT_NAME";
                                    else if (clpAttribute.Equals("Артикул")) clpAttribute = "SYS_PRODUCT_SKU";
                                    else if (clpAttribute.Equals("Цена")) clpAttribute = "SYS_PRODUCT_PRICE";
                                    else if (clpAttribute.Equals("Ссылка на карточку товара")) clpAttribute = "SYS_PRODUCT_ORIG_URL";
                                    p.SetAttributeValue(clpAttribute, InputData.Rows[i][j].ToString(), true);
                                    if (clpAttribute == "SYS_PRODUCT_NAME") {
                                        m_ti.AddLogInfo("Import product " + p.Name);
                                    }

                                }
                            }
                        }
                        catch (Exception e)
                        {
                            m_ti.AddLogError(e.Message);
                        }
                    }
                }// go by rules view cells
                // A product is kept if, in price-updater mode, it has a non-blank Art, or, in any
                // mode, it has a non-blank Name; products with neither are dropped.
                if (PriceUpdaterIsRun && (p.Art != null && !String.IsNullOrWhiteSpace(p.Art)))
                {
                    _pList.Add(p);
                }
                else if ((p.Name != null && !String.IsNullOrWhiteSpace(p.Name)))
                {
                    _pList.Add(p);
                }
                // percent starts at 1 and is incremented before use. For example, with goal 200,
                // the 9th row gives 10/200, which is 5%, and that is reported. Progress is capped
                // at 90 and reported only at new multiples of 5.
                percent++;
                int progress = Convert.ToInt32(((double)percent / goal) * 100);
                progress = progress > 90 ? 90 : progress;
                if (progress % 5 == 0 && progress != lastProgress)
                {
                    m_ti.PercentValueSet(progress, 0, 0);
                    lastProgress = progress;
                }
            }



            _unknownCategory.ProductsAdd(_pList);

            if (SaveToClp)
            {
                SaveResults(RootDataCategory, PathForSaveClp);
            }
            result = null;
            FinishSuccessSet();
        }

        public CyteBex.Category RootDataCategory = null;
        private Category _unknownCategory = null;
        private List<Product> _pList = null;
        public string TargetClpFile = "";

        public bool SaveToClp = true;

        /// <summary>
        /// With no target path, the file is named "Test" plus a time label plus ".clp" and placed
        /// in the application's startup folder.
        /// </summary>
        private void SaveResults(Category c, string clpFile = null)
        {
            m_ti.AddLogInfo(">>>>> Convertion started");
            string fn;
            if (string.IsNullOrEmpty(clpFile))
            {
                fn = Path.Combine(Application.StartupPath, "Test" + UtilSmall.TimeLabelGet() + ".clp");
            }
            else {
                fn = clpFile;
            }
            DatabaseConverterHelper.ConvertCategory2Clp(c, fn, m_ti);
            m_ti.AddLogInfo(fn);
            TargetClpFile = fn;
            m_ti.AddLogInfo("<<<<< Convertion finished");
        }
    }
}
