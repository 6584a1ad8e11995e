/*
 * Imports an Excel workbook into a category tree and saves that tree as a .clp file. MainProcess
 * runs Init, which loads the optional script, passes the rules to the row loader and builds the
 * root with an "Unknown" category. It then dumps the workbook to a temporary delimited file and
 * reads it line by line. Each line is analysed by ExcelOneRowLoader: category rows move
 * _activeCategory through CategoryActiveSet, and product rows go through the custom script and are
 * added to the active category. At end of file the tree is logged and SaveResults converts it.
 * _activeCategory, _level2Cat and the id counters are shared across all lines of one run.
 */
using AnyStoreManager;
using CatalogLoader;
using CatalogLoader.Utils;
using CyteBex;
using LateBindingApi.Excel;
using LateBindingApi.VBIDE.Enums;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace DataConvertor.ExcelImporter
{
    public class ExcelImporter : Runnable
    {
        /// <summary>
        /// Must be filled before MainProcess. It supplies the workbook path, the script text, the
        /// extraction rules, the tree file switches and the outline switch.
        /// </summary>
        public TemplateSettings TemplateSettings = new TemplateSettings();
        readonly ExcelOneRowLoader _excelOneRowLoader = new ExcelOneRowLoader();
        Category _root = null;
        /// <summary>
        /// Receives the products of the following product rows. It starts as the Unknown category,
        /// so products that appear before any category row land there.
        /// </summary>
        Category _activeCategory = null;
        Category _unknownCategory = null;
        /// <summary>
        /// Ids for categories created in non-outline mode start at 1000 and grow by one per use.
        /// _productNewIdx works the same way for products that have no Art.
        /// </summary>
        int _categoryNewIdx = 1000;
        int _productNewIdx = 1000;
        /// <summary>
        /// Maps each level to the last category seen at that level. MainProcess sets level 0 to the
        /// root before reading, so a category at level n is attached under the latest category at
        /// level n-1.
        /// </summary>
        readonly Dictionary<int, Category> _level2Cat = new Dictionary<int,Category>();

        /// <summary>
        /// With an empty Script nothing is loaded. When compilation fails, the error is logged and
        /// the import continues without a script. The "CustomScript" instance is cast with as, so
        /// an object of another type leaves _customScript null and RunScript then does nothing.
        /// </summary>
        void ScriptLoad()
        {
            CSScriptLibrary.AsmHelper assembly = null;

            string errorMessage = "";

            if (string.IsNullOrEmpty(TemplateSettings.Script))
            {
                return;
            }

            if (CSharpScriptRunner.LoadScript(TemplateSettings.Script, out assembly, out errorMessage))
            {
                
                this._customScript = assembly.CreateObject("CustomScript") as CustomScriptBase;
            }
            else
            {
                m_ti.AddLogError("LoadCustomScript", errorMessage);
            }
        }

        /// <summary>
        /// m_ti must already be set, as the base MainProcess call does first, because the loader
        /// and the script loader log through it. The root comes from the tree file when TreeUse is
        /// set, otherwise a new root is created.
        /// </summary>
        void Init()
        {
            ScriptLoad();

            _excelOneRowLoader.m_ti = m_ti;
            _excelOneRowLoader.AttributeConfigs = TemplateSettings.Rules;

            if (TemplateSettings.TreeUse)
            {
                string viewIsUsed;
                _root = Category.LoadAsGrabCatalog(TemplateSettings.TreeFile, out viewIsUsed);
            }
            else
            {
                _root = Category.CreateRootCategory();
            }

            _unknownCategory = _root.AddCategory("Unknown");
            _unknownCategory.ID = "9999";
            _activeCategory = _unknownCategory;
        }

        /// <summary>
        /// long.MinValue marks that the counter has not been seeded yet.
        /// </summary>
        long _categoryIdGetNext = long.MinValue;

        /// <summary>
        /// The first call seeds the counter from the root's GetUniqCategoryId, and each call
        /// returns the current value and then increments it. If the seed is 57, the calls yield
        /// "57", "58", "59".
        /// </summary>
        public string CategoryIdGetNext()
        {
            if (this._categoryIdGetNext == long.MinValue)
            {
                this._categoryIdGetNext = _root.GetUniqCategoryId();
            }

            return this._categoryIdGetNext++.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Rows without category names leave the active category unchanged.
        /// </summary>
        void CategoryActiveSet()
        {
            if(_excelOneRowLoader.Categories.Count == 0)
            {
                return;
            }

            // In outline mode the path grows one name at a time, and any level missing from the
            // tree is created with a fresh id. For names A and B the loop checks "A", then "A->B",
            // and ends with "A->B->". The last "->" is trimmed so that "A->B" becomes the active
            // category.
            if (TemplateSettings.OutlineUse)
            {
                // long.MinValue here means no rule matched on this row, so no outline level was
                // read.
                if(_excelOneRowLoader.ActiveRow.OutlineLevel == long.MinValue) throw new Exception("ActiveRow.OutlineLevel is now defined...");

                string path = "";

                foreach (Category category in _excelOneRowLoader.Categories)
                {
                    if (string.IsNullOrEmpty(category.Name)) return;

                    path += category.Name;

                    var categoryFound = _root.FindCategoryByPath(path);
                    if (categoryFound == null)
                    {
                        categoryFound = _root.CreateSubcategoriesFromString(path);
                        categoryFound.ID = CategoryIdGetNext();
                    }

                    path += "->";
                }

                path = path.Substring(0, path.LastIndexOf("->"));
                _activeCategory = _root.FindCategoryByPath(path);
            }
            else
            {
                // Non-outline mode first prefers a category on the row exactly one level below the
                // active one.
                Category cat = null;

                foreach (Category category in _excelOneRowLoader.Categories)
                {
                    if (category.Level == _activeCategory.Level+1)
                    {
                        cat = category;
                        break;
                    }
                }

                // With no such child, an active category that has no products yet is replaced by
                // the deepest category on the row, which is last because levels ascend. Otherwise
                // the shallowest one is used. For example, with the active category at level 2 and
                // names at levels 1 and 2, the choice is level 2 while the active category is
                // still empty, and level 1 once it has products.
                if (cat==null)
                {
                    if(_activeCategory.Products.Count == 0)
                    {
                        cat = _excelOneRowLoader.Categories[_excelOneRowLoader.Categories.Count-1];
                    }
                    else
                    {
                        cat = _excelOneRowLoader.Categories[0];
                    }
                }
                

                _activeCategory = cat;

                if(string.IsNullOrEmpty(_activeCategory.ID))
                {
                    _activeCategory.ID = _categoryNewIdx.ToString();
                    _categoryNewIdx++;
                }

                // With a tree file the row's category is swapped for the tree category of the same
                // name. An unknown name is logged and added directly under the root with a new id.
                if (TemplateSettings.TreeUse)
                {
                    var catFound = _root.FindCategoryByName(_activeCategory.Name);
                    if (catFound == null)
                    {
                        m_ti.AddLogError(string.Format("Did not find Category '{0}' in TreeFile.", _activeCategory.Name));
                        _activeCategory = _root.AddCategory(_activeCategory.Name);
                        _activeCategory.ID = _categoryNewIdx.ToString();
                        _categoryNewIdx++;
                    }
                    else
                    {
                        _activeCategory = catFound;
                    }
                }
                else
                {
                    //to produce valid structure adding correct sequence
                    //AddSubcategory before products
                    _level2Cat[_activeCategory.Level] = _activeCategory;
                    // A category whose parent level has never been seen, such as a level 3 name
                    // before any level 2 name, makes the dictionary lookup throw. That error is
                    // rethrown with the offending level.
                    try
                    {
                        _level2Cat[_activeCategory.Level - 1].AddCategory(_activeCategory);
                    }
                    catch(System.Exception ex)
                    {
                        throw new System.Exception(
                                string.Format("Invalid sequence in categories . Level {0}. Error {1}.",
                                _activeCategory.Level,
                                ex.Message));
                    }
                    
                }

                m_ti.AddLogInfo("Category detected. " + _activeCategory.ToString() + ". " + _activeCategory.GetFullName());
            }
        }

        /// <summary>
        /// The temporary dump is deleted both before the export and after reading.
        /// </summary>
        string _csvTempFile = "";
        CsvSmartReader _csvReader = new CsvSmartReader();

        /// <summary>
        /// Writes the workbook named in TemplateSettings to the given file through ExcelNpoiHelper.
        /// Its result object is ignored.
        /// </summary>
        public void CsvExport(string exportToCsvFile)
        {
            var excelNpoiHelper = new ExcelNpoiHelper();
            excelNpoiHelper.m_ti = m_ti;
            excelNpoiHelper.ExcelFile = TemplateSettings.ExcelFile;
            excelNpoiHelper.ExcelFileDump = exportToCsvFile;
            excelNpoiHelper.MainProcess(null, out object dummy);
        }

        /// <summary>
        /// Drives Excel through late binding. It opens the workbook, adds a VBA module with the
        /// export macro from the resources, puts the target file in place of the path written in
        /// the macro text, runs the macro and closes the workbook.
        /// </summary>
        public void CsvExportOld(string exportToCsvFile)
        {
            Application excel = new Application();
            // Excel is quit, and so the workbook closed, when a step below fails too.
            try
            {
                excel.DisplayAlerts = false;
                excel.Workbooks.Open(TemplateSettings.ExcelFile);
                Workbook thisWorkbook = excel.Workbooks[1];
                LateBindingApi.VBIDE.VBComponent vbaModule = thisWorkbook.VBProject.VBComponents.Add(
                    LateBindingApi.VBIDE.Enums.Vbext_ComponentType.vbext_ct_StdModule);
                vbaModule.Name = "MyNewCodeModule";
                string myCode = CatalogLoader.Properties.Resources.ExcelCsvExport;
                myCode = myCode.Replace(@"d:\test.txt", exportToCsvFile);
                vbaModule.CodeModule.InsertLines(1, myCode);
                // Every optional macro argument is passed as Missing.Value.
                excel.Run("CatalogLoader_ExcelCsvExport", Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value, Missing.Value,
                    Missing.Value);
                thisWorkbook.Close();
            }
            finally
            {
                excel.Quit();
            }
        }

        /// <summary>
        /// Steps run in this order: base setup, the stale dump is removed, Init, the export, reader
        /// setup, handler wiring, the level 0 root, and then Read, which raises the handlers
        /// synchronously for each line and at end of file.
        /// </summary>
        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);

            try
            {
                _csvTempFile = Path.Combine(UtilSmall.ApplicationDataDirectory,
                  Path.GetFileNameWithoutExtension(TemplateSettings.ExcelFile) + "csv");

                if (File.Exists(_csvTempFile))
                {
                    File.Delete(_csvTempFile);
                }

                Init();
                CsvExport(_csvTempFile);

                // Fields are split on '^', with '~' as the wrapper, and read with the system
                // default encoding.
                _csvReader.CsvDelimeter = '^';
                _csvReader.CsvWrapper = '~';
                _csvReader.Enc = System.Text.Encoding.Default;
                _csvReader.SourceFile = _csvTempFile;


                // Each line gets a new row object, so the per-row cell cache and outline level
                // start empty. Fields are collected until GetCsvValue fails.
                _csvReader.OnLineRead += ((reader) =>
                {
                    _excelOneRowLoader.ActiveRow = new ExcellRow();
                    _excelOneRowLoader.ActiveRow.Idx = (int)_csvReader._csvReader.CurrentRecordIndex;
                    _excelOneRowLoader.Columns = new List<string>();


                    for (int i = 0; i < _csvReader._csvReader.FieldCount; i++)
                    {
                        string cellStringVal = "";
                        if (!_csvReader.GetCsvValue(i, out cellStringVal))
                        {
                            break;
                        }

                        _excelOneRowLoader.Columns.Add(cellStringVal);
                    }

                    _excelOneRowLoader.Analyse();


                    bool rowProcessed = false;
                    // A row can be both a category and a product. The category is handled first,
                    // so the product goes into the category set on that same row.
                    if (_excelOneRowLoader.IsCategory)
                    {
                        rowProcessed = true;
                        CategoryActiveSet();
                    }

                    if (_excelOneRowLoader.IsProduct)
                    {
                        rowProcessed = true;
                        // The script runs before the Exportable check, so it can change the
                        // product or its availability.
                        RunScript();

                        if (_excelOneRowLoader.Product.Exportable)
                        {
                            // Products without Art are numbered from the counter: 1000, 1001 and
                            // so on.
                            if (string.IsNullOrEmpty(_excelOneRowLoader.Product.Art))
                            {
                                _excelOneRowLoader.Product.Art = this._productNewIdx++.ToString();
                            }

                            m_ti.AddLogProduct(_excelOneRowLoader.Product, "");
                            _activeCategory.ProductsAdd(_excelOneRowLoader.Product);
                        }
                        else
                        {
                            m_ti.AddLogInfo("Product is not available. " + _excelOneRowLoader.Product.ToString());
                        }
                    }

                    if (!rowProcessed)
                    {
                        m_ti.AddLogError("Unknown row", _excelOneRowLoader.ActiveRow.ToString());
                    }
                });

                _csvReader.OnFileFinished += ((reader) =>
                {
                    m_ti.AddLogInfo("Categories tree:");
                    m_ti.AddLogInfo(_root.DumpTree("#", null));

                    SaveResults();
                });

                // Must be set before Read so that level 1 categories attach to the root.
                _level2Cat[0] = _root;

                _csvReader.Read();

                return;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Failures while deleting the temporary file are swallowed, so cleanup never
                // replaces the main outcome.
                try
                {
                    if (File.Exists(_csvTempFile))
                    {
                        File.Delete(_csvTempFile);
                    }
                }
                catch
                {
                }
            }
        }

        CustomScriptBase _customScript = null;

        /// <summary>
        /// The script receives the active category, the current product and this process.
        /// </summary>
        private void RunScript()
        {
            if (_customScript == null)
            {
                return;
            }

            var param = new RunProductScriptParameters()
            {
                Category = _activeCategory,
                Product = _excelOneRowLoader.Product,
                Process = this
            };

            _customScript.RunProduct(param);
        }

        /// <summary>
        /// Converts the whole tree, Unknown included, into a new .clp file in the application data
        /// directory. The file is named after the workbook plus a time label.
        /// </summary>
        void SaveResults()
        {
            m_ti.AddLogInfo(">>>>> Convertion started");
            string newClpFilePath = Path.Combine(UtilSmall.ApplicationDataDirectory,
                Path.GetFileNameWithoutExtension(TemplateSettings.ExcelFile)
                + UtilSmall.TimeLabelGet() + ".clp");
            DatabaseConverterHelper.ConvertCategory2Clp(_root, newClpFilePath,  null  );
            m_ti.AddLogInfo(newClpFilePath);
            m_ti.AddLogInfo("<<<<< Convertion finished");
        }

        public string TargetClpFile = "";

        /// <summary>
        /// Opens or creates the .clp at newClp as the category source. It then runs
        /// CatalogLoaderDbUpdater with targetClp as its HttpTunnelLink, so the target catalog is
        /// updated from the new file.
        /// </summary>
        public static void ClpFileUpdate(TaskInfo m_ti, string targetClp, string newClp)
        {
            string errorMessage = "";

            EmbProviderSql sqlProviderConfNewClp = ProjectHelper.CreateNewEmbProviderSql();
            sqlProviderConfNewClp.ClpFile = newClp;
            // db initialization (create new if does not exist)
            sqlProviderConfNewClp.Init(out errorMessage);

            var categoryProvider = new CategoryProviderInDb();
            categoryProvider.Provider = sqlProviderConfNewClp;

            var updater = new CatalogLoader.CatalogLoaderDbUpdater();
            updater.m_categoryProvider = categoryProvider;

            updater.m_webShopAccess = new CatalogLoader.WebShopAccessSettings();
            // target clp has to be updated
            updater.m_webShopAccess.HttpTunnelLink = targetClp;

            updater.Init();
            updater.m_ti = m_ti;

            object dummy;
            updater.MainProcess(null, out dummy);
        }
    }
}
