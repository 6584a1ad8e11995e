namespace AnyStoreManager.Views
{
    partial class ProductView
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProductView));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.htmlEditorControlSmall = new MSDN.Html.Editor.HtmlEditorControl();
            this.htmlEditorControlFull = new MSDN.Html.Editor.HtmlEditorControl();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControlProductInfo = new System.Windows.Forms.TabControl();
            this.tabPageDesc = new System.Windows.Forms.TabPage();
            this.tabPageImages = new System.Windows.Forms.TabPage();
            this.tabPageParameters = new System.Windows.Forms.TabPage();
            this.dataGridViewParams = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.paramsDataSet = new CyteBex.DataSets.ParamsDataSet();
            this.tabPageCombinations = new System.Windows.Forms.TabPage();
            this.dataGridViewCombinations = new System.Windows.Forms.DataGridView();
            this.recIdDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.referenceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.optionsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.qtyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.priceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.OpenAsProduct = new System.Windows.Forms.DataGridViewButtonColumn();
            this.combinationDataTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.combinationDataSet = new CyteBex.DataSets.CombinationDataSet();
            this.tabPageRowParams = new System.Windows.Forms.TabPage();
            this.attributesDataGridView = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.attributeTableBindingSource = new System.Windows.Forms.BindingSource(this.components);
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
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tabControlProductInfo.SuspendLayout();
            this.tabPageDesc.SuspendLayout();
            this.tabPageParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramTableBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsDataSet)).BeginInit();
            this.tabPageCombinations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCombinations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataTableBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataSet)).BeginInit();
            this.tabPageRowParams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.attributesDataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeTableBindingSource)).BeginInit();
            this.tabPageRow.SuspendLayout();
            this.tabPageConcurentsLink.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).BeginInit();
            this.contextMenuStripImages.SuspendLayout();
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
            this.htmlEditorControlSmall.Name = "htmlEditorControlSmall";
            this.htmlEditorControlSmall.ToolbarDock = System.Windows.Forms.DockStyle.Top;
            // 
            // htmlEditorControlFull
            // 
            resources.ApplyResources(this.htmlEditorControlFull, "htmlEditorControlFull");
            this.htmlEditorControlFull.InnerText = null;
            this.htmlEditorControlFull.Name = "htmlEditorControlFull";
            this.htmlEditorControlFull.ToolbarDock = System.Windows.Forms.DockStyle.Top;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            this.tabControlProductInfo.TabIndexChanged += new System.EventHandler(this.tabControlProductInfo_TabIndexChanged);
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
            // paramsDataSet
            // 
            this.paramsDataSet.DataSetName = "ParamsDataSet";
            this.paramsDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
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
            // priceDataGridViewTextBoxColumn
            // 
            this.priceDataGridViewTextBoxColumn.DataPropertyName = "Price";
            resources.ApplyResources(this.priceDataGridViewTextBoxColumn, "priceDataGridViewTextBoxColumn");
            this.priceDataGridViewTextBoxColumn.Name = "priceDataGridViewTextBoxColumn";
            // 
            // OpenAsProduct
            // 
            this.OpenAsProduct.DataPropertyName = "Button";
            resources.ApplyResources(this.OpenAsProduct, "OpenAsProduct");
            this.OpenAsProduct.Name = "OpenAsProduct";
            // 
            // combinationDataTableBindingSource
            // 
            this.combinationDataTableBindingSource.DataMember = "CombinationDataTable";
            this.combinationDataTableBindingSource.DataSource = this.combinationDataSet;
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
            // ProductView
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Name = "ProductView";
            this.ShowIcon = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProductView_FormClosing);
            this.Load += new System.EventHandler(this.ProductView_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tabControlProductInfo.ResumeLayout(false);
            this.tabPageDesc.ResumeLayout(false);
            this.tabPageParameters.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramTableBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsDataSet)).EndInit();
            this.tabPageCombinations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCombinations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataTableBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.combinationDataSet)).EndInit();
            this.tabPageRowParams.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.attributesDataGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.attributeTableBindingSource)).EndInit();
            this.tabPageRow.ResumeLayout(false);
            this.tabPageRow.PerformLayout();
            this.tabPageConcurentsLink.ResumeLayout(false);
            this.tabPageConcurentsLink.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPrice)).EndInit();
            this.contextMenuStripImages.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TabControl tabControlProductInfo;
        private System.Windows.Forms.TabPage tabPageDesc;
        private System.Windows.Forms.TabPage tabPageImages;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.NumericUpDown numericUpDownPrice;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBoxRef;
        public System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelProductRef;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripImages;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItemAdd;
        private System.Windows.Forms.ToolStripMenuItem imageToolStripMenuItemRemove;
        private System.Windows.Forms.SplitContainer splitContainer1;
        public MSDN.Html.Editor.HtmlEditorControl htmlEditorControlSmall;
        public MSDN.Html.Editor.HtmlEditorControl htmlEditorControlFull;
        private System.Windows.Forms.TabPage tabPageParameters;
        private System.Windows.Forms.DataGridView dataGridViewParams;
        private System.Windows.Forms.TabPage tabPageRow;
        private System.Windows.Forms.TextBox textBoxRowView;
        private System.Windows.Forms.TabPage tabPageConcurentsLink;
        private System.Windows.Forms.TextBox textBoxLinks;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.TabPage tabPageRowParams;
        private System.Windows.Forms.DataGridView attributesDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.BindingSource paramTableBindingSource;
        private CyteBex.DataSets.ParamsDataSet paramsDataSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.BindingSource attributeTableBindingSource;
        private System.Windows.Forms.TabPage tabPageCombinations;
        private System.Windows.Forms.Button buttonOpenInBrowser;
        private System.Windows.Forms.DataGridView dataGridViewCombinations;
        private System.Windows.Forms.BindingSource combinationDataTableBindingSource;
        private CyteBex.DataSets.CombinationDataSet combinationDataSet;
        private System.Windows.Forms.DataGridViewTextBoxColumn recIdDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn referenceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn optionsDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn qtyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn priceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewButtonColumn OpenAsProduct;
    }
}
