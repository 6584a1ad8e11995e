/*
 * Edits one Product in a dockable window. ProductShow copies the product's fields, images, dynamic
 * parameters, attributes and combinations into text boxes, two HTML editors, a browser view and
 * three bound data tables, and ProductFromUI builds a new Product back from those controls. The
 * shown product is kept in _product, which ImageAdd, the combinations grid and the browser button
 * read. Image, link, save and name actions are raised as events for the host to handle, and the
 * view changes the stored product itself only on image add, image remove and combination deletion.
 * A close started by the user is refused unless CloseAllow is set.
 */
using CyteBex;
using CyteBex.DataSets;
using MSDN.Html.Editor;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace AnyStoreManager.Views
{
    public partial class ProductView : DockContent
    {
        /// <summary>
        /// This is the markup an HTML editor holds once its content is deleted.
        /// HtmlEditorAfterFilter maps exactly this string to an empty description.
        /// </summary>
        public const string CNT_EMPTY_AFTER_DELETIONIN_EDITOR = "<P>&nbsp;</P>";

        public delegate void ImagesClearHandler(HtmlEditorControl c);
        public delegate void ImageAddHandler();
        public delegate void ImageRemoveHandler();
        public delegate void LinksClearHandler(HtmlEditorControl c);
        public delegate void ProductNameChangedHandler(String text);
        /// <summary>
        /// Handlers return the saved product, and the combination deletion handler shows that
        /// returned product after the row is gone.
        /// </summary>
        public delegate Product ProductSaveHandler(Product p);
        public delegate Product ProductByIdSearch(String Id);
        /// <summary>
        /// Set from Cursor.Position each time the images context menu opens. It is public so
        /// handlers of the image events can read it.
        /// </summary>
        public System.Drawing.Point _menuPositionPoint;
        /// <summary>
        /// The browser that renders the image list is created here but is placed in the Images tab
        /// only in ProductView_Load.
        /// </summary>
        public WebBrowser _webBrowserImages = new WebBrowser();


        /// <summary>
        /// Редактируемый товар, в том числе с комбинациями и доп. параметрами
        /// </summary>
        private Product _product;
        /// <summary>
        /// Both this property and the _product field are in use: the browser button and the
        /// combination button read _product directly.
        /// </summary>
        private Product OriginalUiProduct { get { return _product; } set { _product = value; } }


        /// <summary>
        /// Does nothing when no product is shown.
        /// </summary>
        public void ImageAdd(String url, String name = "")
        {
            if (OriginalUiProduct != null)
            {
                // Taken from the UI first, so unsaved edits are shown again with the new image.
                OriginalUiProduct = ProductFromUI();
                OriginalUiProduct.ImageAdd(url, name);
                ProductShow(OriginalUiProduct);
                ImagesShow();
            }
        }



        /// <summary>
        /// When false, ProductView_FormClosing cancels a close the user starts. Windows opened for
        /// a combination set it to true so they can be closed.
        /// </summary>
        public bool CloseAllow = false;
        public event LinksClearHandler OnLinksClear;
        public event ImagesClearHandler OnImagesClear;
        private IContainer components = null;

        /// <summary>
        /// The editors get their extra toolbar items before Init runs, so an override of Init sees
        /// controls that are fully set up.
        /// </summary>
        public ProductView()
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
        /// Adds three items to the editor's custom toolbar. Link and image removal are passed to
        /// the OnLinksClear and OnImagesClear subscribers with this editor, while class removal is
        /// done here. Each delegate captures ctrl, so each editor's buttons act on that editor
        /// only.
        /// </summary>
        private void HtmlEditorInit(HtmlEditorControl ctrl)
        {
            ToolStripItem tsmi_links_remove, tsmi_images, tsmi_css_class;
            tsmi_links_remove = ctrl.toolStripCustomTools.Items.Add("Links remove");
            tsmi_images = ctrl.toolStripCustomTools.Items.Add("Images remove");
            tsmi_css_class = ctrl.toolStripCustomTools.Items.Add("CSS classes remove");
            tsmi_links_remove.Click += delegate (Object sender, EventArgs args)
            {
                if (OnLinksClear != null) OnLinksClear.Invoke(ctrl);
            };
            tsmi_images.Click += delegate (Object sender, EventArgs args)
            {
                if (OnImagesClear != null) OnImagesClear.Invoke(ctrl);
            };
            tsmi_css_class.Click += delegate (Object sender, EventArgs args)
            {
                try
                {
                    // Removes the class attributes of the form class='…' or class="…". For
                    // example, <p class="a" style='b'> becomes <p style='b'>.
                    String pattern = @"\s{1}class='[^']*'|\s{1}class=""[^""]*""";
                    // The pattern reads InnerHtml and writes the result to BodyHtml. A failure is
                    // only printed to debug output, so the editor keeps its content.
                    var rgx = new System.Text.RegularExpressions.Regex(pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
                    ctrl.BodyHtml = rgx.Replace(ctrl.InnerHtml, "");
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debug.Print(e.Message);
                }
            };
        }

        /// <summary>
        /// Resets the text fields, price, browser and editors, and sets the image tab title to
        /// "Images()". The data tables are not cleared here; the Show methods clear and refill
        /// them.
        /// </summary>
        public void ContentClear()
        {
            textBoxLinks.Text = "";

            tabPageImages.Text = "Images()";

            textBoxRef.Text = "";
            textBoxName.Text = "";
            numericUpDownPrice.Value = 0;
            _webBrowserImages.DocumentText = "";
            textBoxRowView.Text = "";
            try
            {
                htmlEditorControlSmall.BodyHtml = "";
                htmlEditorControlFull.BodyHtml = "";
            }
            catch (Exception e)
            {
                Debug.Print(e.Message);
            }
        }

        public void ProductShow(Product p)
        {
            // p is stored before anything else, so a null p leaves the view disabled with
            // OriginalUiProduct null, and ProductFromUI then returns null.
            OriginalUiProduct = p;

            ContentClear();

            if (p == null)
            {
                Enabled = false;
                return;
            }

            Enabled = true;

            textBoxRef.Text = p.Art;
            textBoxName.Text = p.Name;

            // -1 marks a missing price, and ProductFromUI leaves Price unset when it reads -1
            // back. For example, a product whose PriceIsOk is false shows -1 and saves with no
            // price assigned by this view.
            numericUpDownPrice.Value = -1;
            if (p.PriceIsOk)
                numericUpDownPrice.Value = (decimal)p.PriceDoubleUnsafe;
            htmlEditorControlSmall.BodyHtml = p.SmallDescription;
            htmlEditorControlFull.BodyHtml = p.FullDescription;
            textBoxRowView.Text = p.Dump();
            textBoxLinks.Text = p.UrlsExtra;

            // These four calls all read OriginalUiProduct, which was set at the top of this
            // method.
            ImagesShow();
            ParamsDynamicShow();
            AttributesShow();
            CombinationsShow();
        }

        /// <summary>
        /// Rebuilds the attribute table from the product's Attributes. AllCells resizing measures
        /// every row, not only the visible ones.
        /// </summary>
        private void AttributesShow()
        {
            paramsDataSet.AttributeTable.Rows.Clear();

            foreach (var kvp in OriginalUiProduct.Attributes)
            {
                paramsDataSet.AttributeTable.AddAttributeTableRow(kvp.Key, kvp.Value);
            }

            attributesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
        /// <summary>
        /// Adds one row per combination, and the Options cell joins its dynamic attributes as
        /// name=value|. For example, Size and Color resolving to S and Red give
        /// "Size=S|Color=Red|". AttributesSelectedCombinationParse reads this exact format back
        /// when a row is deleted, so the two must change together.
        /// </summary>
        private void CombinationsShow()
        {
            var combs = OriginalUiProduct.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);

            combinationDataSet.CombinationDataTable.Rows.Clear();

            foreach (var c in combs)
            {
                var options = "";

                foreach (var kvp in c.GetDynamicAttributes())
                {
                    // The dynamic attribute's value is passed to GetAttributeValue as a key, so
                    // the text shown is the combination's value stored under that key.
                    options += kvp.Key + "=" + c.GetAttributeValue(kvp.Value, "") + "|";
                }

                combinationDataSet.CombinationDataTable.AddCombinationDataTableRow(c.Art, c.Name, options, "As product...", c.Quantity, c.Price, c.ImagesCount.ToString(CultureInfo.InvariantCulture));
            }
            // When called off the UI thread, the resize is queued to the grid's thread with
            // BeginInvoke instead of run directly.
            if (dataGridViewCombinations.InvokeRequired)
            {
                dataGridViewCombinations.BeginInvoke((MethodInvoker)delegate ()
                {
                    dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
                });
            }
            else
            {
                dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
            }
        }

        private void CombinationFromUIRemove(Object obj, DataGridViewRowCancelEventArgs args)
        {
        }

        /// <summary>
        /// Each dynamic attribute's value is used as a key into the product's attributes, with ""
        /// as the default. The looked-up value is what the grid shows and lets the user edit.
        /// </summary>
        private void ParamsDynamicShow()
        {
            paramsDataSet.ParamTable.Rows.Clear();

            var pairs = OriginalUiProduct.GetDynamicAttributes();
            foreach (var kvp in pairs)
            {

                var value = OriginalUiProduct.GetAttributeValue(kvp.Value, "");
                paramsDataSet.ParamTable.AddParamTableRow(kvp.Key, value);
            }

            dataGridViewParams.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
        /// <summary>
        /// Builds one HTML page listing every image. Names and URLs are HTML-encoded, with null
        /// turned into empty, before insertion. Each img carries an idx attribute holding its
        /// zero-based position in the list.
        /// </summary>
        public void ImagesShow()
        {
            var images = OriginalUiProduct.ImagesGet();
            tabPageImages.Text = string.Format("Images({0})", images.Count);

            String html = "Число изображений=" + images.Count;

            int idx = 0;
            foreach (var kvp in images)
            {
                html += @"
                <br>
                Name: {Name}
                <br>
                Url: {src}
                <br>
                <img src=""{src}"" max-width=400 idx={idx}>"
                .Replace("{Name}", System.Net.WebUtility.HtmlEncode(kvp.Value ?? ""))
                .Replace("{src}", System.Net.WebUtility.HtmlEncode(kvp.Key ?? ""))
                .Replace("{idx}", idx.ToString(CultureInfo.InvariantCulture));

                idx++;
            }

            _webBrowserImages.DocumentText = html;

        }

        /// <summary>
        /// Only the exact string maps to an empty string. Any other content, such as
        /// "&lt;P&gt;&amp;nbsp;&lt;/P&gt;&lt;P&gt;x&lt;/P&gt;", passes through unchanged.
        /// </summary>
        private String HtmlEditorAfterFilter(String str)
        {
            String res = str;
            if (res == CNT_EMPTY_AFTER_DELETIONIN_EDITOR)
            {
                res = "";
            }
            return res;
        }

        /// <summary>
        /// Builds a fresh Product instead of editing OriginalUiProduct. Only Category and IdClpDb
        /// are carried over from the stored product; every other value this method sets comes from
        /// the controls and the two tables.
        /// </summary>
        public Product ProductFromUI()
        {
            if (OriginalUiProduct == null) return null;

            Product p = new Product();
            // Attributes from the grid are written first, before the fixed fields and before the
            // dynamic parameters are rebuilt at the end.
            ProductUpdateAttributesFromUI(p);

            p.Category = OriginalUiProduct.Category;
            p.IdClpDb = OriginalUiProduct.IdClpDb;
            p.Art = textBoxRef.Text;
            p.Name = textBoxName.Text;

            p.FullDescription = HtmlEditorAfterFilter(htmlEditorControlFull.InnerHtml ?? "");
            p.SmallDescription = HtmlEditorAfterFilter(htmlEditorControlSmall.InnerHtml ?? "");

            p.UrlsExtra = textBoxLinks.Text;

            if (numericUpDownPrice.Value != -1)
            {
                // decimal.ToString uses the current culture, so the decimal separator depends on
                // the machine's settings.
                p.Price = numericUpDownPrice.Value.ToString();
            }

            ProductUpdateDynParametersFromUI(p);

            return p;
        }

        /// <summary>
        /// Skips rows deleted in the grid and rows with no name, and a null value becomes "".
        /// </summary>
        private void ProductUpdateAttributesFromUI(Product product)
        {
            foreach (ParamsDataSet.AttributeTableRow row in paramsDataSet.AttributeTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (!row.IsNameNull())
                {
                    product.SetAttributeValue(row.Name, row.IsValueNull() ? "" : row.Value, true);
                }
            }
        }

        private void ProductUpdateDynParametersFromUI(Product product)
        {
            // Existing dynamic attributes are cleared first, so a row removed in the grid no
            // longer appears on the product.
            product.DynamicAttributesClear();

            foreach (ParamsDataSet.ParamTableRow row in paramsDataSet.ParamTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted)
                    continue;
                if (!row.IsNameNull())
                {
                    product.AddDynamicAttribute(row.Name, row.IsValueNull() ? "" : row.Value);
                }
            }


        }



        /// <summary>
        /// Only a close the user starts is cancelled. Closes for other reasons go ahead, and
        /// CloseAllow lets every close through.
        /// </summary>
        private void ProductView_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (CloseAllow)
            {
                return;
            }

            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The browser is added at load time and gets the images context menu instead of its own.
        /// </summary>
        private void ProductView_Load(object sender, EventArgs e)
        {
            this.tabPageImages.Controls.Add(this._webBrowserImages);
            this._webBrowserImages.Dock = DockStyle.Fill;

            _webBrowserImages.ContextMenuStrip = contextMenuStripImages;
            _webBrowserImages.IsWebBrowserContextMenuEnabled = false;
        }

        private void contextMenuStripImages_Opened(object sender, EventArgs e)
        {
            _menuPositionPoint = System.Windows.Forms.Cursor.Position;
        }


        public event ImageAddHandler OnImageAdd;
        private void imageToolStripMenuItemAdd_Click(object sender, EventArgs e)
        {
            // Raised with no data, and nothing happens when there are no subscribers.
            if (OnImageAdd != null) OnImageAdd();
        }

        public event ImageRemoveHandler OnImageRemove;
        private void imageToolStripMenuItemRemove_Click(object sender, EventArgs e)
        {
            if (OnImageRemove != null) OnImageRemove();
        }
        /// <summary>
        /// Changes the stored product only; the image view is not redrawn here.
        /// </summary>
        public void ImageRemove(int idx)
        {
            if (OriginalUiProduct == null) return;
            OriginalUiProduct.ImageRemove(idx);
        }


        public event ProductNameChangedHandler OnProductNameChanged;

        /// <summary>
        /// This event also fires when ProductShow and ContentClear set the text, not only on user
        /// typing.
        /// </summary>
        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (OnProductNameChanged != null)
            {
                OnProductNameChanged(textBoxName.Text);
            }
        }

        public event ProductSaveHandler OnProductSave;
        /// <summary>
        /// No product is built when nobody subscribes, and the product the handler returns is
        /// ignored here.
        /// </summary>
        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (OnProductSave != null)
            {
                var newP = ProductFromUI();
                OnProductSave(newP);
            }
        }

        public event ProductByIdSearch SearchProductInClpById;
        /// <summary>
        /// Set on the first visit to the combinations tab, so the deletion handlers are attached
        /// only once.
        /// </summary>
        private bool _combinationHandlersSet;

        private void tabControlProductInfo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Both deletion handlers below capture this one variable. UserDeletingRow stores the
            // saved product in it, and UserDeletedRow then shows it. Because the handlers are
            // attached on the first visit, the variable from that call is the one every later
            // deletion uses.
            Product product = null;

            if (tabControlProductInfo.SelectedTab == tabPageParameters)
            {
                dataGridViewParams.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
            else if (tabControlProductInfo.SelectedTab == tabPageRowParams)
            {
                attributesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
            }
            else if (tabControlProductInfo.SelectedTab == tabPageCombinations)
            {
                dataGridViewCombinations.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

                // The handlers are attached on the first visit only, so a deletion runs them once.
                if (_combinationHandlersSet)
                    return;
                _combinationHandlersSet = true;

                // для событий удаления строки комбинации
                dataGridViewCombinations.UserDeletingRow += delegate (Object obj, DataGridViewRowCancelEventArgs args)
                {
                    try
                    {
                        var dgv = (obj as DataGridView);
                        var items = dgv.SelectedRows;
                        if (items.Count > 0)
                        {
                            product = ProductFromUI();

                            foreach (DataGridViewRow row in items)
                            {
                                // Column 2 is the Options column. Its text is parsed back into a
                                // name-to-value dictionary to find the matching combination in a
                                // fresh copy of the list.
                                var options = dataGridViewCombinations.Rows[row.Index].Cells[2].Value.ToString();
                                var dictToFind = AttributesSelectedCombinationParse(options);

                                var combinations = product.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);
                                // ищем в списке комбинаций ту которую удалили
                                var c = SelectedCombinationInListSearch(dictToFind, combinations);

                                // и удаляем
                                combinations.Remove(c);
                                // The whole combination list is rewritten: the old combinations
                                // are removed and the remaining list is added back.
                                product.CombinationsRemove();
                                product.CombinationsAdd(combinations);
                            }
                            // сохраним
                            if (OnProductSave != null)
                            {
                                // The saved product replaces the local one, so UserDeletedRow
                                // shows what the host returned.
                                product = OnProductSave(product);
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        // The error is shown in a message box, and the row deletion still goes
                        // ahead because args.Cancel is never set.
                        LogView.MsgBoxStop(ex.Message);

                    }
                };

                // для перезагрузки данных после удаления
                dataGridViewCombinations.UserDeletedRow += delegate (Object obj, DataGridViewRowEventArgs args)
                {
                    // After deletion, the selection is cleared and the product is shown again,
                    // which refills every table.
                    dataGridViewCombinations.ClearSelection();
                    if (product != null)
                    {
                        ProductShow(product);
                    }
                };
            }
        }

        /// <summary>
        /// A combination matches when the number of its dynamic attributes whose name and looked-up
        /// value equal an entry of attr2Val equals attr2Val.Count. For example, {Size=S, Color=Red}
        /// matches a combination with Size S and Color Red, since 2 equals 2. Extra attributes on
        /// the combination do not stop a match. Returns the first match, or null.
        /// </summary>
        private Combination SelectedCombinationInListSearch(Dictionary<String, String> attr2Val, List<Combination> list)
        {
            if (list == null) return null;

            foreach (Combination c in list)
            {
                var matches = 0;
                foreach (var attribute in c.GetDynamicAttributes())
                {
                    foreach (var wanted in attr2Val)
                    {

                        // Равны ли ключи
                        if (wanted.Key.Equals(attribute.Key))
                        {
                            // Равны ли значения
                            if (wanted.Value.Equals(c.GetAttributeValue(attribute.Value, "")))
                            {
                                matches++;
                            }
                        }
                    }

                }
                if (attr2Val.Count == (matches))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Splits on '|' and then on '='. Empty pieces and pieces without exactly one '=' are
        /// skipped. For example, "Size=S|Color=Red|" gives Size to S and Color to Red, while
        /// "a=b=c" is dropped. A repeated name makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<String, String> AttributesSelectedCombinationParse(String combinationAttributes)
        {
            var pairs = combinationAttributes.Split('|');

            var res = new Dictionary<String, String>(pairs.Count());

            foreach (var pair in pairs)
            {
                if (string.IsNullOrEmpty(pair)) continue;

                var p = pair.Split('=');
                if (p.Length == 2)
                {
                    res.Add(p[0], p[1]);
                }
            }

            return res;
        }

        private void buttonOpenInBrowser_Click(object sender, EventArgs e)
        {
            // Does nothing when there is no product or its Url is empty.
            if (_product != null && !string.IsNullOrEmpty(_product.Url))
            {
                UtilSmall.Start(_product.Url);
            }
        }

        /// <summary>
        /// The clicked row index is used directly as an index into the product's combination list,
        /// so it depends on the grid rows staying in list order.
        /// </summary>
        private void dataGridViewCombinations_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Проверяем что нажали по кнопке открытия в новом окне
            if (e.ColumnIndex == OpenAsProduct.Index)
            {
                if (_product != null)
                {
                    var combs = _product.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);

                    // В пределах списка комбинаций и отображаемых строк одинаковое ли они количество?
                    if (e.RowIndex >= 0 && e.RowIndex < combs.Count)
                    {
                        // The new window can be closed freely, and it is shown before ProductShow
                        // fills it with the combination treated as a product.
                        ProductView pv = new ProductView()
                        {
                            CloseAllow = true,
                            Text = combs[e.RowIndex].ToString()
                        };
                        pv.Show();
                        pv.ProductShow(combs[e.RowIndex]);
                        pv.Activate();
                    }
                }
            }
        }

        private void tabControlProductInfo_TabIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
