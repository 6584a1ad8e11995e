/*
 * A WinForms control that shows one Product for editing and builds a new Product back from what
 * the user typed. ProductShow stores the product, clears every field through ContentClear, then
 * fills the text boxes, the price, two HTML editors and the images, dynamic-parameter, attribute
 * and combination views. ProductFromUI reads those fields back into a fresh Product and copies
 * Category and IdClpDb from the stored one. Saving, adding or removing images, name changes and
 * link or image clearing are raised as events for the host, and a save handler may return a
 * replacement product. Most show methods read the stored product without a null check, so
 * ProductShow must first be called with a product.
 */
using CyteBex.DataSets;

using HtmlAgilityPack;

using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Net;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Globalization;

namespace CyteBex.Controls.ProductViewControl
{
    public class ProductViewUserControl : UserControl
    {
        /// <summary>
        /// Контент HTML редактора если хотябы один символ считать, что тегов нет
        /// </summary>
        public const string CNT_EMPTY_AFTER_DELETIONIN_EDITOR = "<P>&nbsp;</P>";
        /// <summary>
        /// Сохранение местоположение курсора
        /// </summary>
        public Point _menuPositionPoint;
        /// <summary>
        /// Изображения на будующее - пусть редактироется тут, потом отдается наружу
        /// Тут же их можно чистить и т.д.
        /// </summary>
        public WebBrowser _webBrowserImages = new WebBrowser();
        /// <summary>
        /// Не скрывать окно
        /// </summary>
        public bool CloseAllow = false;
        /// <summary>
        /// Текущий продукт в интерфейсе (не возможно чтото с ним делать)
        /// </summary>
        private Product _product;
        /// <summary>
        /// Текущий продукт в интерфейсе (возможно редактирование)
        /// </summary>
        private Product OriginalUiProduct
        {
            get
            {
                return _product;
            }
            set
            {
                _product = value;
            }
        }

        /// <summary>
        /// Both handler types receive the editor whose toolbar button was clicked, so one
        /// subscriber can serve the small and the full editor alike.
        /// </summary>
        public delegate void LinksClearHandler(MSDN.Html.Editor.HtmlEditorControl c);
        public delegate void ImagesClearHandler(MSDN.Html.Editor.HtmlEditorControl c);

        /// <summary>
        /// These are raised only when a subscriber exists; with none, the matching toolbar button
        /// does nothing.
        /// </summary>
        public event LinksClearHandler OnLinksClear;
        public event ImagesClearHandler OnImagesClear;
        /// <summary>
        /// Добавить в панель редактора кнопки удаления ссылок, изображений и CSS классов
        /// </summary>
        private void HtmlEditorInit(MSDN.Html.Editor.HtmlEditorControl ctrl)
        {
            // The constructor calls this once per editor, so each editor gets its own three
            // buttons; calling it again on the same editor would add a second set.
            var linksRemoveItem = ctrl.toolStripCustomTools.Items.Add("Links remove");
            var imagesRemoveItem = ctrl.toolStripCustomTools.Items.Add("Images remove");
            var cssClassesRemoveItem = ctrl.toolStripCustomTools.Items.Add("CSS classes remove");

            linksRemoveItem.Click += delegate (object sender, EventArgs args)
            {
                if (OnLinksClear != null)
                    OnLinksClear(ctrl);
            };

            imagesRemoveItem.Click += delegate(object sender, EventArgs args)
            {
                if (OnImagesClear != null)
                    OnImagesClear(ctrl);
            };

            cssClassesRemoveItem.Click += delegate (object sender, EventArgs args)
            {
                try
                {
                    // The pattern removes a class attribute with one leading whitespace character
                    // and a single- or double-quoted value, e.g. <p class="x">a</p> becomes
                    // <p>a</p>; an unquoted class=x is not matched. The editor's InnerHtml is read
                    // and the result is written back through BodyHtml.
                    var mask = @"\s{1}class='[^']*'|\s{1}class=""[^""]*""";
                    var matcher = new Regex(mask, RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    ctrl.BodyHtml = matcher.Replace(ctrl.InnerHtml, "");
                }
                catch (Exception e)
                {
                    // An editor error goes only to debug output; the user sees no message.
                    Debug.Print(e.Message);
                }
            };
        }
        /// <summary>
        /// The buttons are added before Init, so an override of the virtual Init finds both editors
        /// already set up; as with any virtual call from a base constructor, that override runs
        /// before the derived class's own constructor body.
        /// </summary>
        public ProductViewUserControl()
        {
            InitializeComponent();

            HtmlEditorInit(htmlEditorControlFull);
            HtmlEditorInit(htmlEditorControlSmall);

            Init();
        }

        public virtual void Init()
        {
        }
        /// <summary>
        /// Обнулить контент
        /// </summary>
        public void ContentClear()
        {
            // Only the visible fields are reset here; the stored product and the dataset tables
            // behind the grids are left as they are, and the show methods clear those tables
            // themselves.
            textBoxLinks.Text = "";
            tabPageImages.Text = "Images()";
            textBoxRef.Text = "";
            textBoxName.Text = "";
            numericUpDownPrice.Value = 0;
            _webBrowserImages.DocumentText = "";
            textBoxRowView.Text = "";
            // The two editor setters share one try, so if the small editor throws, the full editor
            // is not cleared.
            try
            {
                htmlEditorControlSmall.BodyHtml = "";
                htmlEditorControlFull.BodyHtml = "";
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
            }
        }
        /// <summary>
        /// Задать продукт в интерфейс для изменения
        /// </summary>
        public void ProductShow(Product p)
        {
            // The product is stored before the null check, so ProductShow(null) also drops the
            // stored product and a later ProductFromUI returns null.
            OriginalUiProduct = p;
            ContentClear();

            // Если продукт не задан - запретить редактирование
            if (p == null)
            {
                // A disabled control disables all its children, which also keeps the save button
                // from being clicked while no product is shown.
                Enabled = false;
                return;
            }

            Enabled = true;

            textBoxRef.Text = p.Art;
            textBoxName.Text = p.Name;

            // Если цена не задана очищаем поле 
            numericUpDownPrice.Value = -1;
            // The field was just set to -1, which ProductFromUI reads as no price and then leaves
            // Price unset; the designer's Minimum is negative, so -1 is accepted. The cast throws
            // OverflowException for a double outside decimal range, and the setter throws when the
            // value is outside Minimum..Maximum.
            if (p.PriceIsOk)
                numericUpDownPrice.Value = (decimal)p.PriceDoubleUnsafe;

            htmlEditorControlSmall.BodyHtml = p.SmallDescription;
            htmlEditorControlFull.BodyHtml = p.FullDescription;
            textBoxRowView.Text = p.Dump();
            textBoxLinks.Text = p.UrlsExtra;

            // These four methods each read OriginalUiProduct, which is why it was stored at the
            // top before anything else.
            ImagesShow();
            ParamsDynamicShow();
            AttributesShow();
            CombinationsShow();
        }
        #region AttributesControl
        /// <summary>
        /// Rebuilds the attribute table with one row per Attributes entry, key as name and value as
        /// value; the grid sees the rows through attributeTableBindingSource.
        /// </summary>
        private void AttributesShow()
        {
            paramsDataSet.AttributeTable.Rows.Clear();
            foreach (var n in OriginalUiProduct.Attributes)
                paramsDataSet.AttributeTable.AddAttributeTableRow(n.Key, n.Value);

            attributesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
        #endregion

        #region Combinations

        private void CombinationsShow()
        {
            // Each combination becomes one grid row, in the order this list returns them;
            // dataGridViewCombinations_CellContentClick relies on that order to match a row index
            // to a combination.
            var combinations = OriginalUiProduct.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);
            // Очистить таблицу перед вставкой
            combinationDataSet.CombinationDataTable.Rows.Clear();
            // Вставить элементы продукта
            foreach (var combination in combinations)
            {
                // Строка со всеми атрибутами
                string options = "";
                // Builds the Options text as key=value| per dynamic attribute, e.g. Color→red and
                // Size→M give "Color=red|Size=M|". AttributesSelectedCombinationParse reads this
                // back on deletion and drops any pair that does not split into exactly two parts
                // on '=', so a key or value containing '=' or '|' does not come back unchanged.
                foreach (var attribute in combination.GetDynamicAttributes())
                {
                    options += $"{attribute.Key}={combination.GetAttributeValue(attribute.Value, "")}|";
                }

                // Values are passed in table column order; the fourth value is the text shown on
                // the button column, and the image count is formatted with the invariant culture.
                combinationDataSet.CombinationDataTable.AddCombinationDataTableRow
                (
                    combination.Art,
                    combination.Name,
                    options,
                    "As product...", 
                    combination.Quantity, 
                    combination.Price,
                    combination.ImagesCount.ToString(CultureInfo.InvariantCulture)
                );
            }

            // Only the resize is posted to the UI thread with BeginInvoke; the table itself was
            // filled on the calling thread above.
            if (dataGridViewCombinations.InvokeRequired)
            {
                dataGridViewCombinations.BeginInvoke(new MethodInvoker(delegate ()
                {
                    dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                }));
            }
            else
            {
                dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            }
        }

        private void CombinationFromUIRemove(object obj, DataGridViewRowCancelEventArgs args)
        {
            
        }
        #endregion

        /// <summary>
        /// Отображение групп динамических параметров
        /// </summary>
        private void ParamsDynamicShow()
        {
            // Очистить таблицу перед вставкой
            paramsDataSet.ParamTable.Rows.Clear();

            // Вставить элементы продукта
            var dict = OriginalUiProduct.GetDynamicAttributes();
            // One row per dynamic attribute, with a missing value shown as an empty string.
            foreach (var n in dict)
            {
                string value = OriginalUiProduct.GetAttributeValue(n.Value, "");
                paramsDataSet.ParamTable.AddParamTableRow(n.Key, value);
            }

            dataGridViewParams.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
        /// <summary>
        /// Добавить изображение в продукт 
        /// </summary>
        public void ImageAdd(string url, string name = "")
        {
            // Does nothing when no product is shown.
            if (OriginalUiProduct != null)
            {
                // ProductShow clears and redraws every field from the stored product, so the
                // product is taken from the UI first and unsaved edits are kept.
                OriginalUiProduct = ProductFromUI();
                // The image is added to the rebuilt product, which from here on is the stored one,
                // replacing the object ProductShow was given.
                OriginalUiProduct.ImageAdd(url, name);
                ProductShow(OriginalUiProduct);
                ImagesShow();
            }
        }
        /// <summary>
        /// Отображение изображений в HTML
        /// </summary>
        public void ImagesShow()
        {
            // Each entry's Key is used as the image URL and its Value as the name; the tab title
            // shows the count, e.g. "Images(3)".
            var images = OriginalUiProduct.ImagesGet();
            tabPageImages.Text = $"Images({images.Count})";

            string html = $"Число изображений={images.Count}";
            int i = 0;
            foreach (var n in images)
            {
                // Name and URL are HTML-encoded and null becomes empty, so quotes or angle
                // brackets in them cannot break the markup; idx is the zero-based position, e.g.
                // the second image gets idx=1.
                html += @"
                <br>
                Name: {Name}
                <br>
                Url: {src}
                <br>
                <img src=""{src}"" max-width=400 idx={idx}>".Replace("{Name}", WebUtility.HtmlEncode(n.Value ?? ""))
 .Replace("{src}",  WebUtility.HtmlEncode(n.Key ?? ""))
 .Replace("{idx}",  i.ToString(CultureInfo.InvariantCulture));
                i++;
            }

            // Setting DocumentText replaces the whole page each time.
            _webBrowserImages.DocumentText = html;
            // The browser may already be on the tab from ProductView_Load, so it is added only
            // when missing.
            if (!tabPageImages.Controls.Contains(_webBrowserImages))
            {
                _webBrowserImages.Dock = DockStyle.Fill;
                tabPageImages.Controls.Add(_webBrowserImages);
            }
        }
        /// <summary>
        /// Конфертировать то что насыпали в редакторе в то что можно отдавать
        /// </summary>
        private string HtmlEditorAfterFilter(string str)
        {
            // Only an exact, case-sensitive match of the constant becomes empty; "<p>&nbsp;</p>"
            // in lower case or with extra whitespace is returned unchanged.
            var result = str;
            // На случай если удалены все теги
            if (result == CNT_EMPTY_AFTER_DELETIONIN_EDITOR)
                result = "";

            return result;
        }
        /// <summary>
        /// Создать продукт из интерфейса
        /// </summary>
        public Product ProductFromUI()
        {
            if (OriginalUiProduct == null)
                return null;

            // A new object, not a copy: only the fields set below carry over from the stored
            // product and the UI.
            var p    = new Product();

            // Сначала атрибуты
            ProductUpdateAttributesFromUI(p);
            // Категории, описания
            p.Category         = OriginalUiProduct.Category;
            // Category and IdClpDb have no field in the UI, so they are taken from the stored
            // product.
            p.IdClpDb          = OriginalUiProduct.IdClpDb;
            p.Art              = textBoxRef.Text;
            p.Name             = textBoxName.Text;
            // InnerHtml may be null, which is turned into an empty string before the empty-editor
            // check.
            p.FullDescription  = HtmlEditorAfterFilter(htmlEditorControlFull.InnerHtml  ?? "");
            p.SmallDescription = HtmlEditorAfterFilter(htmlEditorControlSmall.InnerHtml ?? "");
            p.UrlsExtra        = textBoxLinks.Text;

            // -1 is the no-price value set by ProductShow. The decimal is turned into text with
            // the current culture, so the decimal separator follows the machine's settings, e.g.
            // "12,50" or "12.50".
            if (numericUpDownPrice.Value != -1)
                p.Price = numericUpDownPrice.Value.ToString();

            // Dynamic parameters are written after the attributes table; that method first clears
            // the product's dynamic attributes, so only the grid's rows remain.
            ProductUpdateDynParametersFromUI(p);
            return p;
        }

        private void ProductUpdateAttributesFromUI(Product product)
        {
            // Deleted rows are skipped because reading a field of a deleted DataRow throws
            // DeletedRowInaccessibleException; rows without a name are ignored and a null value
            // becomes an empty string.
            foreach (ParamsDataSet.AttributeTableRow row in paramsDataSet.AttributeTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                if (!row.IsNameNull())
                    product.SetAttributeValue(row.Name, row.IsValueNull() ? "" : row.Value, true);
            }
        }
        private void ProductUpdateDynParametersFromUI(Product product)
        {
            product.DynamicAttributesClear();
            foreach (ParamsDataSet.ParamTableRow row in paramsDataSet.ParamTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;

                if (!row.IsNameNull())
                    product.AddDynamicAttribute(row.Name, row.IsValueNull() ? "" : row.Value);
            }
        }

        /// <summary>
        /// Cancels a close started by the user unless CloseAllow is set; a close for any other
        /// reason goes through.
        /// </summary>
        private void ProductView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CloseAllow)
                return;

            if (e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
        }

        /// <summary>
        /// The browser's own context menu is turned off so that right-clicking the image page opens
        /// contextMenuStripImages instead.
        /// </summary>
        private void ProductView_Load(object sender, EventArgs e)
        {
            tabPageImages.Controls.Add(_webBrowserImages);
            _webBrowserImages.Dock = DockStyle.Fill;
            _webBrowserImages.ContextMenuStrip = contextMenuStripImages;
            _webBrowserImages.IsWebBrowserContextMenuEnabled = false;
            ContentClear();
        }

        private void contextMenuStripImages_Opened(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates; the field is public so a handler of
            // OnImageAdd or OnImageRemove can read where the menu was opened.
            _menuPositionPoint = Cursor.Position;
        }

        /// <summary>
        /// The menu items only raise these events; adding or removing the image is left to the
        /// subscriber.
        /// </summary>
        public delegate void ImageAddHandler();
        public event ImageAddHandler OnImageAdd;



        private void imageToolStripMenuItemAdd_Click(object sender, EventArgs e)
        {
            if (OnImageAdd != null)
                OnImageAdd();
        }

        public delegate void ImageRemoveHandler();
        public event ImageRemoveHandler OnImageRemove;

        private void imageToolStripMenuItemRemove_Click(object sender, EventArgs e)
        {
            if (OnImageRemove != null)
                OnImageRemove();
        }
        /// <summary>
        /// Удалить изображение продукта по индексу
        /// </summary>
        public void ImageRemove(int idx)
        {
            // Removes the image from the stored product only; unsaved edits in the UI are not read
            // and the image page is not redrawn here.
            if (OriginalUiProduct == null)
                return;

            OriginalUiProduct.ImageRemove(idx);
        }

        public delegate void ProductNameChangedHandler(string text);
        public event ProductNameChangedHandler OnProductNameChanged;
        /// <summary>
        /// TextChanged also fires when ProductShow or ContentClear set the text, so subscribers are
        /// called on loading as well as on typing.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (OnProductNameChanged != null)
                OnProductNameChanged(textBoxName.Text);
        }

        /// <summary>
        /// The handler's returned product is ignored by the save button but kept by the combination
        /// delete handler.
        /// </summary>
        public delegate Product ProductSaveHandler(Product p);
        public event ProductSaveHandler OnProductSave;
        private void buttonSave_Click(object sender, EventArgs e)
        {
            // The product is built from the UI only when someone is subscribed.
            if (OnProductSave != null)
            {
                var p = ProductFromUI();
                OnProductSave(p);
            }
        }

        public delegate Product ProductByIdSearch(string Id);
        /// <summary>
        /// Поиск продукта в списке по ID
        /// </summary>
        public event ProductByIdSearch SearchProductInClpById;
        private bool _combinationHandlersSet;

        private void tabControlProductInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both row-deletion lambdas below capture this one local, so the product built while a
            // row is being deleted is what UserDeletedRow shows afterwards, for every later
            // deletion as well.
            Product product = null;
            {
                #region DataGridViewCombination EVENTS
                    // Each grid is resized to its contents when its tab becomes selected.
                    if (tabControlProductInfo.SelectedTab == tabPageParameters)
                    {
                        dataGridViewParams.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    }
                    else
                   if (tabControlProductInfo.SelectedTab == tabPageRowParams)
                    {
                        attributesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
                    }
                    else
                    if (tabControlProductInfo.SelectedTab == tabPageCombinations)
                    {
                        dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

                        // These handlers are attached on the first selection of the variants tab
                        // only, so a deletion runs them once.
                        if (_combinationHandlersSet)
                            return;
                        _combinationHandlersSet = true;
                        // UserDeletingRow fires before the row is removed, so its Options cell can
                        // still be read.
                        dataGridViewCombinations.UserDeletingRow += (obj, args) =>
                        {
                            try
                            {
                                var grid = (obj as DataGridView);
                                if (grid.SelectedRows.Count > 0)
                                {
                                    // The product is rebuilt from the UI once, so every selected
                                    // row is removed from that same object.
                                    product = ProductFromUI();

                                    foreach (DataGridViewRow row in grid.SelectedRows)
                                    {
                                        // Index 2 is the Options column because of the column
                                        // order in InitializeComponent; a null cell value throws
                                        // here and ends up in the catch below.
                                        var options = dataGridViewCombinations.Rows[row.Index]
                                                        .Cells[2]
                                                        .Value
                                                        .ToString();

                                        var wanted = AttributesSelectedCombinationParse(options);

                                        // Искать и удалить комбинацию в продукте 
                                        var combinations = product.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);
                                        // If no combination matches, selected is null, Remove
                                        // finds nothing to remove and the list is re-added
                                        // unchanged.
                                        var selected = SelectedCombinationInListSearch(wanted, combinations);

                                        // The product's combinations are all removed and then
                                        // re-added from the shortened list, so the product ends up
                                        // holding exactly this list.
                                        combinations.Remove(selected);
                                        // Переинсталировать Комбинации в продукт
                                        product.CombinationsRemove();
                                        product.CombinationsAdd(combinations);
                                    }

                                    // With a subscriber, the product it returns replaces the local
                                    // one and is the one shown after deletion; without one, the
                                    // changed product is shown but not saved.
                                    if (OnProductSave != null)
                                        product = OnProductSave(product);
                                }
                            }
                            catch(Exception e1)
                            {
                                // args.Cancel is not set, so the grid row is still deleted after
                                // an error is reported.
                                LogView.MsgBoxStop(e1.Message);
                            }
                        };

                        dataGridViewCombinations.UserDeletedRow += (obj, args) =>
                        {
                            // If the deleting handler did not assign product (no selected rows, or
                            // an exception before it), this shows whatever the variable held, and
                            // null disables the control.
                            dataGridViewCombinations.ClearSelection();
                            // Открыть продукт в UI
                            ProductShow(product);
                        };
                    }
                #endregion
            }
        }



        /// <summary>
        /// For each combination, counts the wanted pairs that equal one of its dynamic attributes
        /// by key and value, using case-sensitive ordinal comparison, and returns the first whose
        /// count equals the number of wanted pairs. For example, wanted {Color=red, Size=M} matches
        /// a combination with Color=red, Size=M and Material=wool. An empty dictionary matches the
        /// first combination, and a null list gives null.
        /// </summary>
        private Combination SelectedCombinationInListSearch(Dictionary<string, string> attr2Val, List<Combination> list)
        {
            if (list == null)
                return null;

            foreach (var combination in list)
            {
                int found = 0;

                foreach (var attribute in combination.GetDynamicAttributes())
                {
                    foreach (var wanted in attr2Val)
                    {
                        bool keyEqual =wanted.Key.Equals(attribute.Key);
                        bool valueEqual = wanted.Value.Equals(combination.GetAttributeValue(attribute.Value, ""));
                        if (keyEqual && valueEqual)
                        {
                            found++;
                        }
                    }
                }

                if (attr2Val.Count == found)
                    return combination;
            }

            return null;
        }
        /// <summary>
        /// Turns an Options text back into pairs, e.g. "Color=red|Size=M|" gives {Color: red, Size:
        /// M}; the empty piece after the trailing '|' is skipped and "a=b=c" is dropped. A repeated
        /// key makes Dictionary.Add throw ArgumentException.
        /// </summary>
        private Dictionary<string, string> AttributesSelectedCombinationParse(string combinationAttributes)
        {
            var pairs = combinationAttributes.Split('|');
            var attr = new Dictionary<string, string>(pairs.Count());
            foreach (var n in pairs)
            {
                if (!string.IsNullOrEmpty(n))
                {
                    var parts = n.Split('=');
                    if (parts.Length == 2)
                    {
                        attr.Add(parts[0], parts[1]);
                    }
                }
            }

            return attr;
        }

        private void buttonOpenInBrowser_Click(object sender, EventArgs e)
        {
            // Uses the stored product's Url, not anything edited in the UI.
            if (_product != null && !string.IsNullOrEmpty(_product.Url))
            {
                UtilSmall.Start(_product.Url);
            }
        }

        /// <summary>
        /// RowIndex is -1 for a header click, which the range check rejects. The row index is used
        /// directly as a list index, which holds only while the grid's row order matches the
        /// list's; sorting the grid would open a different combination.
        /// </summary>
        private void dataGridViewCombinations_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex == OpenAsProduct.Index)
            {
                if (_product != null)
                {
                    var combinations = _product.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);
                    if (e.RowIndex >= 0 && e.RowIndex < combinations.Count)
                    {
                        // The new window is created with CloseAllow set and is shown before the
                        // combination is loaded into it.
                        var pv = new AnyStoreManager.Views.ProductView()
                        {
                            CloseAllow = true,
                            Text = combinations[e.RowIndex].ToString()
                        };

                        pv.Show();
                        pv.ProductShow(combinations[e.RowIndex]);
                    }
                }
            }
        }

        

        private void tabControlProductInfo_TabIndexChanged(object sender, EventArgs e)
        {
            
        }

        #region Component Designer generated code

        private IContainer components = null;

        /// <summary>
        /// The binding sources and the context menu were created with components, so they are
        /// disposed here; the image browser is disposed with the tab page's controls once it has
        /// been added.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds the parameter and attribute grids to paramsDataSet's ParamTable and AttributeTable
        /// and the combinations grid to combinationDataSet's CombinationDataTable, each through a
        /// BindingSource, with grid columns matched to table columns by DataPropertyName.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductViewUserControl));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.htmlEditorControlSmall = new MSDN.Html.Editor.HtmlEditorControl();
            this.htmlEditorControlFull = new MSDN.Html.Editor.HtmlEditorControl();
            this.OpenAsProduct = new System.Windows.Forms.DataGridViewButtonColumn();
            this.combinationDataSet = new CyteBex.DataSets.CombinationDataSet();
            this.tabPageRowParams = new System.Windows.Forms.TabPage();
            this.attributesDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.attributeTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.paramsDataSet = new CyteBex.DataSets.ParamsDataSet();
            this.tabPageRow = new System.Windows.Forms.TabPage();
            this.textBoxRowView = new System.Windows.Forms.TextBox();
            this.tabPageConcurentsLink = new System.Windows.Forms.TabPage();
            this.textBoxLinks = new System.Windows.Forms.TextBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.buttonOpenInBrowser = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.numericUpDownPrice = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.textBoxRef = new System.Windows.Forms.TextBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.labelProductRef = new System.Windows.Forms.Label();
            this.contextMenuStripImages = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.imageToolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.imageToolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.combinationDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControlProductInfo = new System.Windows.Forms.TabControl();
            this.tabPageDesc = new System.Windows.Forms.TabPage();
            this.tabPageImages = new System.Windows.Forms.TabPage();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.dataGridViewParams = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabPageCombinations = new System.Windows.Forms.TabPage();
            this.dataGridViewCombinations = new System.Windows.Forms.DataGridView();
            this.recIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.referenceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.optionsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qtyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.label3 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataSet)).BeginInit();
            this.tabPageRowParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.attributesDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeTableBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsDataSet)).BeginInit();
            this.tabPageRow.SuspendLayout();
            this.tabPageConcurentsLink.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            this.contextMenuStripImages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataTableBindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.tabControlProductInfo.SuspendLayout();
            this.tabPageDesc.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramTableBindingSource)).BeginInit();
            this.tabPageCombinations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCombinations)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this.htmlEditorControlSmall);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this.htmlEditorControlFull);
            // 
            // htmlEditorControlSmall
            // 
            resources.ApplyResources(this.htmlEditorControlSmall, "htmlEditorControlSmall");
            this.htmlEditorControlSmall.InnerText = null;
            ((System.Windows.Forms.Control)this.htmlEditorControlSmall).Name = "htmlEditorControlSmall";
            this.htmlEditorControlSmall.ToolbarDock = System.Windows.Forms.DockStyle.Top;
            // 
            // htmlEditorControlFull
            // 
            resources.ApplyResources(this.htmlEditorControlFull, "htmlEditorControlFull");
            this.htmlEditorControlFull.InnerText = null;
            ((System.Windows.Forms.Control)this.htmlEditorControlFull).Name = "htmlEditorControlFull";
            this.htmlEditorControlFull.ToolbarDock = System.Windows.Forms.DockStyle.Top;
            // 
            // OpenAsProduct
            // 
            this.OpenAsProduct.DataPropertyName = "Button";
            resources.ApplyResources(this.OpenAsProduct, "OpenAsProduct");
            this.OpenAsProduct.Name = "OpenAsProduct";
            // 
            // combinationDataSet
            // 
            this.combinationDataSet.DataSetName = "CombinationDataSet";
            this.combinationDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // tabPageRowParams
            // 
            resources.ApplyResources(this.tabPageRowParams, "tabPageRowParams");
            this.tabPageRowParams.Controls.Add(this.attributesDataGridView);
            this.tabPageRowParams.Name = "tabPageRowParams";
            this.tabPageRowParams.UseVisualStyleBackColor = true;
            // 
            // attributesDataGridView
            // 
            resources.ApplyResources(this.attributesDataGridView, "attributesDataGridView");
            this.attributesDataGridView.AutoGenerateColumns = false;
            this.attributesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.attributesDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.attributesDataGridView.DataSource = this.attributeTableBindingSource;
            this.attributesDataGridView.Name = "attributesDataGridView";
            this.attributesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Value";
            resources.ApplyResources(this.dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // attributeTableBindingSource
            // 
            this.attributeTableBindingSource.DataMember = "AttributeTable";
            this.attributeTableBindingSource.DataSource = this.paramsDataSet;
            // 
            // paramsDataSet
            // 
            this.paramsDataSet.DataSetName = "ParamsDataSet";
            this.paramsDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // tabPageRow
            // 
            resources.ApplyResources(this.tabPageRow, "tabPageRow");
            this.tabPageRow.Controls.Add(this.textBoxRowView);
            this.tabPageRow.Name = "tabPageRow";
            this.tabPageRow.UseVisualStyleBackColor = true;
            // 
            // textBoxRowView
            // 
            resources.ApplyResources(this.textBoxRowView, "textBoxRowView");
            this.textBoxRowView.Name = "textBoxRowView";
            // 
            // tabPageConcurentsLink
            // 
            resources.ApplyResources(this.tabPageConcurentsLink, "tabPageConcurentsLink");
            this.tabPageConcurentsLink.Controls.Add(this.textBoxLinks);
            this.tabPageConcurentsLink.Name = "tabPageConcurentsLink";
            this.tabPageConcurentsLink.UseVisualStyleBackColor = true;
            // 
            // textBoxLinks
            // 
            resources.ApplyResources(this.textBoxLinks, "textBoxLinks");
            this.textBoxLinks.Name = "textBoxLinks";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.buttonOpenInBrowser);
            this.panel2.Controls.Add(this.buttonSave);
            this.panel2.Controls.Add(this.numericUpDownPrice);
            this.panel2.Controls.Add(this.label5);
            this.panel2.Controls.Add(this.textBoxRef);
            this.panel2.Controls.Add(this.textBoxName);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.labelProductRef);
            this.panel2.Name = "panel2";
            // 
            // buttonOpenInBrowser
            // 
            resources.ApplyResources(this.buttonOpenInBrowser, "buttonOpenInBrowser");
            this.buttonOpenInBrowser.Name = "buttonOpenInBrowser";
            this.buttonOpenInBrowser.UseVisualStyleBackColor = true;
            this.buttonOpenInBrowser.Click += new System.EventHandler(this.buttonOpenInBrowser_Click);
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // numericUpDownPrice
            // 
            resources.ApplyResources(this.numericUpDownPrice, "numericUpDownPrice");
            this.numericUpDownPrice.DecimalPlaces = 2;
            this.numericUpDownPrice.Maximum = new decimal(new int[] {
            1241513983,
            370409800,
            542101,
            0});
            this.numericUpDownPrice.Minimum = new decimal(new int[] {
            1241513983,
            370409800,
            542101,
            -2147483648});
            this.numericUpDownPrice.Name = "numericUpDownPrice";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // textBoxRef
            // 
            resources.ApplyResources(this.textBoxRef, "textBoxRef");
            this.textBoxRef.Name = "textBoxRef";
            // 
            // textBoxName
            // 
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // labelProductRef
            // 
            resources.ApplyResources(this.labelProductRef, "labelProductRef");
            this.labelProductRef.Name = "labelProductRef";
            // 
            // contextMenuStripImages
            // 
            resources.ApplyResources(this.contextMenuStripImages, "contextMenuStripImages");
            this.contextMenuStripImages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imageToolStripMenuItemAdd,
            this.imageToolStripMenuItemRemove});
            this.contextMenuStripImages.Name = "contextMenuStripImages";
            this.contextMenuStripImages.Opened += new System.EventHandler(this.contextMenuStripImages_Opened);
            // 
            // imageToolStripMenuItemAdd
            // 
            resources.ApplyResources(this.imageToolStripMenuItemAdd, "imageToolStripMenuItemAdd");
            this.imageToolStripMenuItemAdd.Name = "imageToolStripMenuItemAdd";
            this.imageToolStripMenuItemAdd.Click += new System.EventHandler(this.imageToolStripMenuItemAdd_Click);
            // 
            // imageToolStripMenuItemRemove
            // 
            resources.ApplyResources(this.imageToolStripMenuItemRemove, "imageToolStripMenuItemRemove");
            this.imageToolStripMenuItemRemove.Name = "imageToolStripMenuItemRemove";
            this.imageToolStripMenuItemRemove.Click += new System.EventHandler(this.imageToolStripMenuItemRemove_Click);
            // 
            // combinationDataTableBindingSource
            // 
            this.combinationDataTableBindingSource.DataMember = "CombinationDataTable";
            this.combinationDataTableBindingSource.DataSource = this.combinationDataSet;
            // 
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            resources.ApplyResources(this.priceDataGridViewTextBoxColumn, "priceDataGridViewTextBoxColumn");
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tabControlProductInfo);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Name = "panel1";
            // 
            // tabControlProductInfo
            // 
            resources.ApplyResources(this.tabControlProductInfo, "tabControlProductInfo");
            this.tabControlProductInfo.Controls.Add(this.tabPageDesc);
            this.tabControlProductInfo.Controls.Add(this.tabPageImages);
            this.tabControlProductInfo.Controls.Add(this.tabPageParameters);
            this.tabControlProductInfo.Controls.Add(this.tabPageCombinations);
            this.tabControlProductInfo.Controls.Add(this.tabPageRowParams);
            this.tabControlProductInfo.Controls.Add(this.tabPageRow);
            this.tabControlProductInfo.Controls.Add(this.tabPageConcurentsLink);
            this.tabControlProductInfo.Name = "tabControlProductInfo";
            this.tabControlProductInfo.SelectedIndex = 0;
            this.tabControlProductInfo.SelectedIndexChanged += new System.EventHandler(this.tabControlProductInfo_SelectedIndexChanged);
            // 
            // tabPageDesc
            // 
            resources.ApplyResources(this.tabPageDesc, "tabPageDesc");
            this.tabPageDesc.Controls.Add(this.splitContainer1);
            this.tabPageDesc.Name = "tabPageDesc";
            this.tabPageDesc.UseVisualStyleBackColor = true;
            // 
            // tabPageImages
            // 
            resources.ApplyResources(this.tabPageImages, "tabPageImages");
            this.tabPageImages.Name = "tabPageImages";
            this.tabPageImages.UseVisualStyleBackColor = true;
            // 
            // tabPageParameters
            // 
            resources.ApplyResources(this.tabPageParameters, "tabPageParameters");
            this.tabPageParameters.Controls.Add(this.dataGridViewParams);
            this.tabPageParameters.Name = "tabPageParameters";
            this.tabPageParameters.UseVisualStyleBackColor = true;
            // 
            // dataGridViewParams
            // 
            resources.ApplyResources(this.dataGridViewParams, "dataGridViewParams");
            this.dataGridViewParams.AutoGenerateColumns = false;
            this.dataGridViewParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn1,
            this.dataGridViewTextBoxColumn2});
            this.dataGridViewParams.DataSource = this.paramTableBindingSource;
            this.dataGridViewParams.Name = "dataGridViewParams";
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Name";
            resources.ApplyResources(this.dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Value";
            resources.ApplyResources(this.dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // paramTableBindingSource
            // 
            this.paramTableBindingSource.DataMember = "ParamTable";
            this.paramTableBindingSource.DataSource = this.paramsDataSet;
            // 
            // tabPageCombinations
            // 
            resources.ApplyResources(this.tabPageCombinations, "tabPageCombinations");
            this.tabPageCombinations.Controls.Add(this.dataGridViewCombinations);
            this.tabPageCombinations.Name = "tabPageCombinations";
            this.tabPageCombinations.UseVisualStyleBackColor = true;
            // 
            // dataGridViewCombinations
            // 
            resources.ApplyResources(this.dataGridViewCombinations, "dataGridViewCombinations");
            this.dataGridViewCombinations.AutoGenerateColumns = false;
            this.dataGridViewCombinations.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewCombinations.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.recIdDataGridViewTextBoxColumn,
            this.referenceDataGridViewTextBoxColumn,
            this.optionsDataGridViewTextBoxColumn,
            this.Column1,
            this.qtyDataGridViewTextBoxColumn,
            this.priceDataGridViewTextBoxColumn,
            this.OpenAsProduct});
            this.dataGridViewCombinations.DataSource = this.combinationDataTableBindingSource;
            this.dataGridViewCombinations.Name = "dataGridViewCombinations";
            this.dataGridViewCombinations.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCombinations_CellContentClick);
            // 
            // recIdDataGridViewTextBoxColumn
            // 
            this.recIdDataGridViewTextBoxColumn.DataPropertyName = "RecId";
            resources.ApplyResources(this.recIdDataGridViewTextBoxColumn, "recIdDataGridViewTextBoxColumn");
            this.recIdDataGridViewTextBoxColumn.Name = "recIdDataGridViewTextBoxColumn";
            // 
            // referenceDataGridViewTextBoxColumn
            // 
            this.referenceDataGridViewTextBoxColumn.DataPropertyName = "Reference";
            resources.ApplyResources(this.referenceDataGridViewTextBoxColumn, "referenceDataGridViewTextBoxColumn");
            this.referenceDataGridViewTextBoxColumn.Name = "referenceDataGridViewTextBoxColumn";
            // 
            // optionsDataGridViewTextBoxColumn
            // 
            this.optionsDataGridViewTextBoxColumn.DataPropertyName = "Options";
            resources.ApplyResources(this.optionsDataGridViewTextBoxColumn, "optionsDataGridViewTextBoxColumn");
            this.optionsDataGridViewTextBoxColumn.Name = "optionsDataGridViewTextBoxColumn";
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Images";
            resources.ApplyResources(this.Column1, "Column1");
            this.Column1.Name = "Column1";
            // 
            // qtyDataGridViewTextBoxColumn
            // 
            this.qtyDataGridViewTextBoxColumn.DataPropertyName = "Qty";
            resources.ApplyResources(this.qtyDataGridViewTextBoxColumn, "qtyDataGridViewTextBoxColumn");
            this.qtyDataGridViewTextBoxColumn.Name = "qtyDataGridViewTextBoxColumn";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // ProductViewUserControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Name = "ProductViewUserControl";
            this.Load += new System.EventHandler(this.ProductView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataSet)).EndInit();
            this.tabPageRowParams.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.attributesDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeTableBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsDataSet)).EndInit();
            this.tabPageRow.ResumeLayout(false);
            this.tabPageRow.PerformLayout();
            this.tabPageConcurentsLink.ResumeLayout(false);
            this.tabPageConcurentsLink.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            this.contextMenuStripImages.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataTableBindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.tabControlProductInfo.ResumeLayout(false);
            this.tabPageDesc.ResumeLayout(false);
            this.tabPageParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramTableBindingSource)).EndInit();
            this.tabPageCombinations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCombinations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Its Index is what dataGridViewCombinations_CellContentClick compares to find clicks on
        /// the open button.
        /// </summary>
        private System.Windows.Forms.DataGridViewButtonColumn OpenAsProduct;
        private CyteBex.DataSets.CombinationDataSet combinationDataSet;
        private System.Windows.Forms.TabPage tabPageRowParams;
        private System.Windows.Forms.DataGridView attributesDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.BindingSource attributeTableBindingSource;
        private CyteBex.DataSets.ParamsDataSet paramsDataSet;
        private System.Windows.Forms.TabPage tabPageRow;
        private System.Windows.Forms.TextBox textBoxRowView;
        private System.Windows.Forms.TabPage tabPageConcurentsLink;
        private System.Windows.Forms.TextBox textBoxLinks;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button buttonOpenInBrowser;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxRef;
        /// <summary>
        /// Public, unlike most fields, so code outside the control can reach the name box directly.
        /// </summary>
        public System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelProductRef;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripImages;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItemRemove;
        private System.Windows.Forms.BindingSource combinationDataTableBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControlProductInfo;
        private System.Windows.Forms.TabPage tabPageDesc;
        private System.Windows.Forms.SplitContainer splitContainer1;
        /// <summary>
        /// Both editors are public, and each gets the three extra toolbar buttons from
        /// HtmlEditorInit.
        /// </summary>
        public MSDN.Html.Editor.HtmlEditorControl htmlEditorControlSmall;
        public MSDN.Html.Editor.HtmlEditorControl htmlEditorControlFull;
        private System.Windows.Forms.TabPage tabPageImages;
        private System.Windows.Forms.TabPage tabPageParameters;
        private System.Windows.Forms.DataGridView dataGridViewParams;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.BindingSource paramTableBindingSource;
        private System.Windows.Forms.TabPage tabPageCombinations;
        /// <summary>
        /// Its columns are added in the order RecId, Reference, Options, Images, Qty, Price,
        /// button; the delete handler's Cells[2] depends on Options staying third.
        /// </summary>
        private System.Windows.Forms.DataGridView dataGridViewCombinations;
        private System.Windows.Forms.DataGridViewTextBoxColumn recIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn referenceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn optionsDataGridViewTextBoxColumn;
        /// <summary>
        /// Despite its name, this column is bound to the Images count.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn qtyDataGridViewTextBoxColumn;
        private System.Windows.Forms.Label label3;

        #endregion
    }
}
