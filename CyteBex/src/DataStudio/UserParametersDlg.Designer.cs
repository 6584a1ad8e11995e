namespace DataStudio
{
    partial class UserParametersDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserParametersDlg));
            this.buttonOk = new System.Windows.Forms.Button();
            this.dataGridViewParams = new System.Windows.Forms.DataGridView();
            this.keyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.valueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.paramsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.appDataSet = new CyteBex.CyteBexDataSet();
            this.textBoxCache = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numericUpDownDelay = new System.Windows.Forms.NumericUpDown();
            this.checkBoxProxy = new System.Windows.Forms.CheckBox();
            this.checkBoxCacheEnable = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownAttempsToLoad = new System.Windows.Forms.NumericUpDown();
            this.checkBoxSpecificCountOfProduct = new System.Windows.Forms.CheckBox();
            this.numericUpDownCountProductsInCategory = new System.Windows.Forms.NumericUpDown();
            this.labelCountOfMaxProductsInCat = new System.Windows.Forms.Label();
            this.checkBoxAdditionalSettings = new System.Windows.Forms.CheckBox();
            this.panelAdditionalSettings = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.appDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAttempsToLoad)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountProductsInCategory)).BeginInit();
            this.panelAdditionalSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // dataGridViewParams
            // 
            resources.ApplyResources(this.dataGridViewParams, "dataGridViewParams");
            this.dataGridViewParams.AllowUserToAddRows = false;
            this.dataGridViewParams.AllowUserToDeleteRows = false;
            this.dataGridViewParams.AutoGenerateColumns = false;
            this.dataGridViewParams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewParams.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.keyDataGridViewTextBoxColumn,
            this.valueDataGridViewTextBoxColumn});
            this.dataGridViewParams.DataSource = this.paramsBindingSource;
            this.dataGridViewParams.Name = "dataGridViewParams";
            // 
            // keyDataGridViewTextBoxColumn
            // 
            this.keyDataGridViewTextBoxColumn.DataPropertyName = "Key";
            resources.ApplyResources(this.keyDataGridViewTextBoxColumn, "keyDataGridViewTextBoxColumn");
            this.keyDataGridViewTextBoxColumn.Name = "keyDataGridViewTextBoxColumn";
            this.keyDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // valueDataGridViewTextBoxColumn
            // 
            this.valueDataGridViewTextBoxColumn.DataPropertyName = "Value";
            resources.ApplyResources(this.valueDataGridViewTextBoxColumn, "valueDataGridViewTextBoxColumn");
            this.valueDataGridViewTextBoxColumn.Name = "valueDataGridViewTextBoxColumn";
            // 
            // paramsBindingSource
            // 
            this.paramsBindingSource.DataMember = "Params";
            this.paramsBindingSource.DataSource = this.appDataSet;
            // 
            // appDataSet
            // 
            this.appDataSet.DataSetName = "AppDataSet";
            this.appDataSet.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // textBoxCache
            // 
            resources.ApplyResources(this.textBoxCache, "textBoxCache");
            this.textBoxCache.Name = "textBoxCache";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // numericUpDownDelay
            // 
            resources.ApplyResources(this.numericUpDownDelay, "numericUpDownDelay");
            this.numericUpDownDelay.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numericUpDownDelay.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            // 
            // checkBoxProxy
            // 
            resources.ApplyResources(this.checkBoxProxy, "checkBoxProxy");
            this.checkBoxProxy.Name = "checkBoxProxy";
            this.checkBoxProxy.UseVisualStyleBackColor = true;
            // 
            // checkBoxCacheEnable
            // 
            resources.ApplyResources(this.checkBoxCacheEnable, "checkBoxCacheEnable");
            this.checkBoxCacheEnable.Name = "checkBoxCacheEnable";
            this.checkBoxCacheEnable.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numericUpDownAttempsToLoad
            // 
            resources.ApplyResources(this.numericUpDownAttempsToLoad, "numericUpDownAttempsToLoad");
            this.numericUpDownAttempsToLoad.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numericUpDownAttempsToLoad.Name = "numericUpDownAttempsToLoad";
            this.numericUpDownAttempsToLoad.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // checkBoxSpecificCountOfProduct
            // 
            resources.ApplyResources(this.checkBoxSpecificCountOfProduct, "checkBoxSpecificCountOfProduct");
            this.checkBoxSpecificCountOfProduct.Name = "checkBoxSpecificCountOfProduct";
            this.checkBoxSpecificCountOfProduct.UseVisualStyleBackColor = true;
            this.checkBoxSpecificCountOfProduct.CheckedChanged += new System.EventHandler(this.checkBoxSpecificCountOfProduct_CheckedChanged);
            // 
            // numericUpDownCountProductsInCategory
            // 
            resources.ApplyResources(this.numericUpDownCountProductsInCategory, "numericUpDownCountProductsInCategory");
            this.numericUpDownCountProductsInCategory.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numericUpDownCountProductsInCategory.Name = "numericUpDownCountProductsInCategory";
            // 
            // labelCountOfMaxProductsInCat
            // 
            resources.ApplyResources(this.labelCountOfMaxProductsInCat, "labelCountOfMaxProductsInCat");
            this.labelCountOfMaxProductsInCat.Name = "labelCountOfMaxProductsInCat";
            // 
            // checkBoxAdditionalSettings
            // 
            resources.ApplyResources(this.checkBoxAdditionalSettings, "checkBoxAdditionalSettings");
            this.checkBoxAdditionalSettings.Name = "checkBoxAdditionalSettings";
            this.checkBoxAdditionalSettings.UseVisualStyleBackColor = true;
            this.checkBoxAdditionalSettings.CheckedChanged += new System.EventHandler(this.checkBoxAdditionalSettings_CheckedChanged);
            // 
            // panelAdditionalSettings
            // 
            resources.ApplyResources(this.panelAdditionalSettings, "panelAdditionalSettings");
            this.panelAdditionalSettings.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panelAdditionalSettings.Controls.Add(this.textBoxCache);
            this.panelAdditionalSettings.Controls.Add(this.checkBoxCacheEnable);
            this.panelAdditionalSettings.Name = "panelAdditionalSettings";
            // 
            // UserParametersDlg
            // 
            resources.ApplyResources(this, "$this");
            this.AcceptButton = this.buttonOk;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ControlBox = false;
            this.Controls.Add(this.panelAdditionalSettings);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.checkBoxAdditionalSettings);
            this.Controls.Add(this.numericUpDownCountProductsInCategory);
            this.Controls.Add(this.checkBoxSpecificCountOfProduct);
            this.Controls.Add(this.labelCountOfMaxProductsInCat);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numericUpDownAttempsToLoad);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numericUpDownDelay);
            this.Controls.Add(this.checkBoxProxy);
            this.Controls.Add(this.dataGridViewParams);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UserParametersDlg";
            this.ShowIcon = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CustomSettingsDlg_FormClosed);
            this.Load += new System.EventHandler(this.CustomSettingsDlg_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewParams)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.paramsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.appDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAttempsToLoad)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCountProductsInCategory)).EndInit();
            this.panelAdditionalSettings.ResumeLayout(false);
            this.panelAdditionalSettings.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.BindingSource paramsBindingSource;
        private CyteBex.CyteBexDataSet appDataSet;
        private System.Windows.Forms.TextBox textBoxCache;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.CheckBox checkBoxCacheEnable;
        public System.Windows.Forms.CheckBox checkBoxProxy;
        public System.Windows.Forms.NumericUpDown numericUpDownDelay;
        public System.Windows.Forms.DataGridView dataGridViewParams;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.NumericUpDown numericUpDownAttempsToLoad;
        private System.Windows.Forms.Label labelCountOfMaxProductsInCat;
        public System.Windows.Forms.CheckBox checkBoxSpecificCountOfProduct;
        public System.Windows.Forms.NumericUpDown numericUpDownCountProductsInCategory;
        private System.Windows.Forms.CheckBox checkBoxAdditionalSettings;
        private System.Windows.Forms.Panel panelAdditionalSettings;
        private System.Windows.Forms.DataGridViewTextBoxColumn keyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn valueDataGridViewTextBoxColumn;




    }
}
