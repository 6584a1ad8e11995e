/*
 * Loads a spreadsheet or delimited text file into a grid, lets the user map each column to a
 * catalog attribute through a combo box in row 0, and hands the data and that mapping to
 * SimpleImporter. Reading options go to ExcelReader before every read, and changing the delimiter,
 * header flag or encoding reloads the file through OpenFile. Column mappings are kept in
 * _columnSettings: SaveState copies row 0 into it before a reload and RestoreState writes it back
 * afterwards. Templates store the reading options and the mappings as [CONFIG] sections, and Start
 * checks the required attributes before RunImport starts the conversion.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CatalogLoader;
using CyteBex;
using CyteBex.ResourcesCulture.SimpleWrapperResources;
using DataConvertor.Properties;

namespace DataConvertor
{
	/// <summary>
	/// User control that holds the preview grid, the reading options and the template commands, and
	/// drives SimpleImporter from them.
	/// </summary>
	public class SimpleWrapper : UserControl
	{
		/// <summary>
		/// Signature of RunConverter; when that event has a handler, RunImport calls it in place of
		/// running the importer.
		/// </summary>
		public delegate void RunExcelConverter();

		/// <summary>
		/// When true, the column combo offers only article and price, and Start requires both to be
		/// mapped; also copied to the importer.
		/// </summary>
		public bool PriceUpdaterIsRun { get; set; }

		/// <summary>
		/// Only passed on to the importer in RunImport.
		/// </summary>
		public bool DemoMode { get; set; }

		/// <summary>
		/// Column separator handed to ExcelReader on every read and written to templates; starts as
		/// tab, matching rbTab checked by default.
		/// </summary>
		public char Delimiter
		{
			get
			{
				return _delimiter;
			}
			set
			{
				_delimiter = value;
			}
		}

		/// <summary>
		/// Maps an attribute key to its display name; it filters the combo choices and drives the
		/// key/name translation in CellFormatting and CellValueChanged.
		/// </summary>
		public Dictionary<string, string> AllowedAttrSchemaToAttrName { get; set; }

		/// <summary>
		/// Setting true hides the file-loading, start, results-folder, delimiter, range and
		/// encoding controls; setting false does not show them again.
		/// </summary>
		public bool ModeIsExcel
		{
			get
			{
				return _ModeIsExcel;
			}
			set
			{
				_ModeIsExcel = value;
				if (_ModeIsExcel)
				{
					labelFileName.Text = "Excel";
					btnLoadFile.Visible = false;
					toolStripProcessStart.Visible = false;
					buttonOpenFolderResults.Visible = false;

					gbDelimiter.Visible = false;
					groupBoxRanges.Visible = false;

					cbEncoding.Visible = false;
					labelEncoding.Visible = false;
				}
			}
		}

		private char _delimiter = '\t';
		private string _origCaptionText = "";
		/// <summary>
		/// One entry per grid column: its index and the attribute key from row 0. Shared by
		/// SaveState, RestoreState, Start and TemplateOpen.
		/// </summary>
		private List<ColumnSetting> _columnSettings = new List<ColumnSetting>();
		/// <summary>
		/// Last Settings section read from a template; TemplateOpen reopens its FileName.
		/// </summary>
		private SimpleTemplateSettings _simpleTemplateSettings = new SimpleTemplateSettings();
		/// <summary>
		/// Path used by Save; while empty, Save falls back to Save As.
		/// </summary>
		private string _templateName = "";

		/// <summary>
		/// When set, replaces the attribute list from GrabberSettings in
		/// UserField2CatalogLoaderFieldName.
		/// </summary>
		public Dictionary<string, string> WellKnownColumns = null;

		private bool _ModeIsExcel = false;
		private ExcelReader _excelReader = new ExcelReader();
		/// <summary>
		/// The same importer instance is reconfigured on each RunImport call.
		/// </summary>
		public SimpleImporter simpleImporter = new SimpleImporter();

		/// <summary>
		/// The active form's Tag becomes the caption prefix used by TextSet. The encoding list
		/// starts with three named encodings and a UTF-8 encoding without a byte order mark, then
		/// adds each system encoding unless an equal item is already listed; index 0 is selected so
		/// ReaderOptionsHandOn always has an item to cast.
		/// </summary>
		public SimpleWrapper()
		{
			InitializeComponent();
			Init();

			if (Form.ActiveForm != null && Form.ActiveForm.Tag != null)
				_origCaptionText = Form.ActiveForm.Tag.ToString();

			string[] encodings = {"windows-1251", "utf-8", "utf-16"};
			foreach (var encodingName in encodings)
			{
				var enc = Encoding.GetEncoding(encodingName);
				cbEncoding.Items.Add(new CbItem(enc.EncodingName, enc));
			}

			cbEncoding.Items.Add(new CbItem("Unicode(UTF-8 без BOM)", new UTF8Encoding(false)));
			foreach (var ei in Encoding.GetEncodings())
			{
				var enc = Encoding.GetEncoding(ei.Name);
				var item = new CbItem(enc.EncodingName, enc);
				if (!cbEncoding.Items.Contains(item))
				{
					cbEncoding.Items.Add(item);
				}
			}

			cbEncoding.SelectedIndex = 0;
		}

		/// <summary>
		/// Instance field initializers run before the constructor body, so SYS_PRODUCT_ART already
		/// holds its value when this dictionary is built.
		/// </summary>
		public void Init()
		{

			AllowedAttrSchemaToAttrName = new Dictionary<string, string> {
							{SYS_PRODUCT_ART, SimpleWrapperResource.Article},
							{"SYS_PRODUCT_NAME", SimpleWrapperResource.ProductName},
							{"SYS_PRODUCT_PRICE", SimpleWrapperResource.Price},
							{"SYS_PRODUCT_DESC", SimpleWrapperResource.Description},
							{"SYS_PRODUCT_QUANTITY", SimpleWrapperResource.Quantity},
							{"SYS_PRODUCT_MANUFACTURER", SimpleWrapperResource.Manufacturer},
							{"SYS_PRODUCT_IMAGE_FULL", SimpleWrapperResource.Image},
							{"SYS_PRODUCT_ORIG_URL", SimpleWrapperResource.Url}
						};
		}

		public String SYS_PRODUCT_NAME = "SYS_PRODUCT_NAME";
		/// <summary>
		/// The article key is "SYS_PRODUCT_SKU"; changing this field after Init does not change the
		/// dictionary key.
		/// </summary>
		public String SYS_PRODUCT_ART = "SYS_PRODUCT_SKU";
		public String SYS_PRODUCT_PRICE = "SYS_PRODUCT_PRICE";

		public void OpenFile(string fileName)
		{
			// With columns already shown, their mappings are saved so the reload can put them
			// back.
			bool restoreSate = false;
			if (dgvMain.ColumnCount > 0)
			{
				SaveState();
				restoreSate = true;
			}

			try
			{
				DataTable dt;
				ReaderOptionsHandOn();
				// The preview read passes false where RunImport passes true.
				dt = ExcelReader.GetDataTable(fileName, false);

				// On null the grid is left unchanged, but _columnSettings already holds the saved
				// mappings.
				if (dt == null)
					return;

				dgvMain.ColumnCount = dt.Columns.Count;
				// Row 0 is reserved for the mapping combo cells, so data row j-1 goes to grid row
				// j; 3 data rows give RowCount 4 with data in rows 1 to 3.
				dgvMain.RowCount = dt.Rows.Count + 1; //+ 1 headers

				for (int i = 0; i < dt.Columns.Count; i++)
				{
					for (int j = 1; j <= dt.Rows.Count; j++)
					{
						dgvMain[i, j].Value = dt.Rows[j - 1][i].ToString();
					}
				}

				DataGridViewComboBoxCell comboBoxFisrtCell = null;
				for (int i = 0; i < dgvMain.ColumnCount; i++)
				{

					dgvMain.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
					dgvMain.Columns[i].Name = dt.Columns[i].ColumnName;

					DataGridViewComboBoxCell cbCel = new DataGridViewComboBoxCell();
					if (comboBoxFisrtCell == null)
					{
						comboBoxFisrtCell = cbCel;
					}
					DataTable dtSource = new DataTable();
					dtSource.Columns.Add(new DataColumn("Value", typeof(string)));
					dtSource.Columns.Add(new DataColumn("Description", typeof(string)));

					var userField2CatalogLoaderFieldName = UserField2CatalogLoaderFieldName();

					// The blank first choice lets a column stay unmapped.
					dtSource.Rows.Add(new[] {"", ""});
					if (PriceUpdaterIsRun)
					{
						dtSource.Rows.Add(new[] {SYS_PRODUCT_ART, SimpleWrapperResource.Article});
						dtSource.Rows.Add(new[] {SYS_PRODUCT_PRICE, SimpleWrapperResource.Price});
					}
					else
					{
						// Offered keys follow the order of the user mapping and are only those
						// also found in AllowedAttrSchemaToAttrName.
						foreach (var key in userField2CatalogLoaderFieldName.Keys)
						{
							if (AllowedAttrSchemaToAttrName.ContainsKey(key))
							{
								dtSource.Rows.Add(new[] {key, AllowedAttrSchemaToAttrName[key]});
							}
						}
					}

					cbCel.DataSource = dtSource;
					cbCel.ValueMember = "Value";
					cbCel.DisplayMember = "Description";
					cbCel.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
					cbCel.Style.BackColor = Color.YellowGreen;
	
					dgvMain.Rows[0].Cells[i] = cbCel;
					// Under Mono the cell setter inserts: the displaced cell is dropped so row 0 keeps
					// one cell per column.
					if (dgvMain.Rows[0].Cells.Count > dgvMain.ColumnCount)
						dgvMain.Rows[0].Cells.RemoveAt(i + 1);
				}

				dgvMain.AutoResizeColumns();
				// Columns wider than 250 pixels after auto-sizing are fixed at 250.
				foreach (DataGridViewColumn col in dgvMain.Columns)
				{
					if (col.Width > 250)
					{
						col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
						col.Width = 250;
					}
				}

				//выделение строк до первой 
				udFirst.Maximum = dgvMain.RowCount - 1;
				// Highlights the leading rows to be skipped; udFirst's maximum was just set to the
				// number of data rows.
				SetColor((int) udFirst.Value);
				if (restoreSate)
				{
					// Must follow the combo cell replacement, which leaves row 0 without the
					// previous values.
					RestoreState();
				}

				if (comboBoxFisrtCell != null)
				{
					// Deferred until the current message is handled so the grid is laid out before
					// editing starts; the list drops down only if the first cell is selected.
					BeginInvoke((MethodInvoker)(() =>
					{
						dgvMain.BeginEdit(true);
						if (dgvMain[0, 0].Selected)
						{
							var comboBox = dgvMain.EditingControl as DataGridViewComboBoxEditingControl;
							comboBox.DroppedDown = true;
						}
					}));
				}
			}
			catch (Exception ex)
			{
				// Long messages are cut to 500 characters for the message box.
				string errMsg = ex.Message.Length > 500 ? ex.Message.Substring(0, 500) : ex.Message;
				LogView.MsgBoxStop(errMsg);
			}
		}

		/// <summary>
		/// Builds an identity map of the extra well-known attributes, and returns WellKnownColumns
		/// instead when that is set.
		/// </summary>
		private Dictionary<string, string> UserField2CatalogLoaderFieldName()
		{
			var allowedUserMapping = new Dictionary<string, string>();
			foreach (string item in GrabberSettings.AdditionalWelknownAttributes())
			{
				allowedUserMapping[item] = item;
			}

			return WellKnownColumns == null ? allowedUserMapping : WellKnownColumns;
		}

		private void dgvMain_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is ComboBox)
			{
				var cb = (e.Control as ComboBox);
				// DropDownList allows only listed choices; the 250 width matches the column width
				// cap.
				cb.DropDownStyle = ComboBoxStyle.DropDownList;
				cb.DropDownWidth = 250;
			}
		}

		// Under Mono the combo cell neither shows the name of its key nor commits the key of the
		// chosen name: these two map the key to its name and back.
		private void dgvMain_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			string name;
			// Only row 0 values that are keys are translated; empty or unknown values show as they
			// are.
			if (e.RowIndex == 0 && e.Value is string && AllowedAttrSchemaToAttrName.TryGetValue((string)e.Value, out name))
			{
				e.Value = name;
				e.FormattingApplied = true;
			}
		}

		private void dgvMain_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex != 0)
				return;
			// If the cell holds a display name, its key is written back; that write raises this
			// event again, which stops there as long as no display name equals a key.
			string key = AllowedAttrSchemaToAttrName.FirstOrDefault(a => a.Value == Convert.ToString(dgvMain[e.ColumnIndex, 0].Value)).Key;
			if (key != null)
				dgvMain[e.ColumnIndex, 0].Value = key;
		}

		public event RunExcelConverter RunConverter;
		private bool _onTaskFinishedSet;

		public void RunImport()
		{
			try
			{
				DataTable dt;
				ReaderOptionsHandOn();
				// The file is read again with the current options rather than taken from the grid.
				dt = ExcelReader.GetDataTable(tbFileName.Text, true);

				simpleImporter.PriceUpdaterIsRun = this.PriceUpdaterIsRun;
				simpleImporter.InputData = dt;
				// Row 0 carries the attribute key chosen for each column.
				simpleImporter.RulesView = dgvMain.Rows[0];
				simpleImporter.UserName2Clp = UserField2CatalogLoaderFieldName();
				simpleImporter.IgnoreFirstLinesCount = (int)udFirst.Value;
				simpleImporter.IgnoreLastLinesCount = (int)udLast.Value;
				// Output goes to the application data directory as "Test" plus a time label with
				// the .clp extension.
				simpleImporter.PathForSaveClp = Path.Combine(UtilSmall.ApplicationDataDirectory, "Test" + UtilSmall.TimeLabelGet() + ".clp");
				simpleImporter.DemoMode = this.DemoMode;

				// The handler is added on the first RunImport call only, so a failure shows the
				// error box once.
				if (!_onTaskFinishedSet)
					simpleImporter.OnTaskFinished += (o) =>
					{
						if (!simpleImporter.FinishedWithSuccess)
						{
							LogView.MsgBoxStop(SimpleWrapperResource.Error);
						}
					};
				_onTaskFinishedSet = true;

				// A RunConverter handler takes over the run; the importer is then only configured
				// here.
				if (RunConverter != null)
				{
					RunConverter();
				}
				else 
					simpleImporter.RunStandartOnGui(LogViewMode.TaskBundle,
						false,
						true,
						true,
						false);
			}
			catch (Exception ex)
			{
				string errMsg = ex.Message.Length > 500 ? ex.Message.Substring(0, 500) : ex.Message;
				LogView.MsgBoxStop(errMsg);
			}
		}

		// The reading options chosen in the view go to ExcelReader before each read.
		private void ReaderOptionsHandOn()
		{
			ExcelReader.Delimiter = Delimiter;
			// Assumes an item is selected; the constructor selects index 0.
			ExcelReader.Encoding = ((CbItem)cbEncoding.SelectedItem).Value;
			ExcelReader.HasHeader = cbHasHeader.Checked;
			ExcelReader.Quote = tbQuote.Text;
			ExcelReader.Escape = tbEscape.Text;
			ExcelReader.Comment = tbComment.Text;
		}

		private void RunConverterCall()
		{
		}

		/// <summary>
		/// Removes rows and columns but keeps _columnSettings; the next OpenFile then finds no
		/// columns and does not call SaveState.
		/// </summary>
		public void Clear()
		{
			dgvMain.Rows.Clear();
			dgvMain.Columns.Clear();
		}

		private void rbDelimiter_CheckedChanged(object sender, EventArgs e)
		{
			// The delimiter comes from the button's name without "rb", lowercased: rbSemicolon
			// gives "semicolon" and ';'.
			var delimiterName = (sender as RadioButton).Name.Replace("rb", string.Empty).ToLower();
			switch (delimiterName)
			{
				case "comma":
					Delimiter = ',';
					break;
				case "semicolon":
					Delimiter = ';';
					break;
				case "tab":
					Delimiter = '\t';
					break;
				case "other":
					// An empty text leaves the previous delimiter in place.
					if (!string.IsNullOrEmpty(tbOther.Text))
					{
						Delimiter = Convert.ToChar(tbOther.Text);
					}
					break;
			}
			// Reloads so the preview is split again with the new delimiter.
			if (dgvMain.RowCount > 0)
			{
				OpenFile(tbFileName.Text);
			}
		}

		private void tbOther_TextChanged(object sender, EventArgs e)
		{
			// With "other" already chosen no CheckedChanged follows, so the typed delimiter is
			// taken here.
			if (rbOther.Checked)
				rbDelimiter_CheckedChanged(rbOther, e);
			// If rbOther was not checked, checking it raises CheckedChanged, which reads the text.
			rbOther.Checked = true;
		}

		private void btnOpenFileDlg_Click(object sender, EventArgs e)
		{
			ExcelFileOpen();
		}

		[STAThread]
		public void ExcelFileOpen()
		{
			using (var dlg = new OpenFileDialog())
			{
				// Excel mode limits the dialog to .xls* files; otherwise CSV and all files are
				// offered too.
				dlg.Filter = ModeIsExcel ? "Excel|*.xls*" : "Excel & Csv|*.xls*;*.csv|All files|*.*";
				dlg.Multiselect = false;
				Debug.Print("ExcelFileOpen: opening dialog");
				if (dlg.ShowDialog() == DialogResult.OK)
				{
					Debug.Print("ExcelFileOpen: user select " + dlg.FileName);
					// The path is stored first so later reloads from option changes read the same
					// file.
					ExcelFilenameSet(dlg.FileName);
					OpenFile(dlg.FileName);
				}
			}
		}

		private void ExcelFilenameSet(string fileName)
		{
			// Off the control's thread, the same call is queued on it with BeginInvoke.
			if (InvokeRequired)
			{
				MethodInvoker method = (() => ExcelFilenameSet(fileName));
				BeginInvoke(method);
			}

			tbFileName.Text = fileName;
		}

		private void btnLoadFile_Click(object sender, EventArgs e)
		{
			// Requires a chosen path that exists before loading.
			if (!string.IsNullOrEmpty(tbFileName.Text)) 
			{
				if (new FileInfo(tbFileName.Text).Exists)
				{
					OpenFile(tbFileName.Text);
				}
				else
				{
					LogView.MsgBoxExclamation("File not exist");
				}
			}
			else
			{
				LogView.MsgBoxExclamation("Please select file");
			}
			
		}


		/// <summary>
		/// Resets every row to white, then colors rows 1 to rowCount yellow when rowCount is below
		/// RowCount; with RowCount 6 and rowCount 2, rows 1 and 2 turn yellow, and rowCount 6
		/// colors none.
		/// </summary>
		private void SetColor(int rowCount)
		{
			foreach (DataGridViewRow row in dgvMain.Rows)
			{
				row.DefaultCellStyle.BackColor = Color.White;
			}
			if (rowCount < dgvMain.RowCount)
			{
				for (int i = 1; i < rowCount + 1; i++)
				{
					dgvMain.Rows[i].DefaultCellStyle.BackColor = Color.Yellow;
				}
			}
		}

		private void udFirst_ValueChanged(object sender, EventArgs e)
		{
			// Only the leading ignore count is shown in the grid; udLast has no highlighting.
			SetColor((int) ((NumericUpDown) sender).Value);
		}

		private void cbHasHeader_CheckedChanged(object sender, EventArgs e)
		{
			// Reloads so the header setting takes effect in the preview.
			if (dgvMain.RowCount > 0)
			{
				OpenFile(tbFileName.Text);
			}
		}

		private void toolStripProcessStart_Click(object sender, EventArgs e)
		{
			this.Start();
			
		}

		private  void Start()
		{
			// Commits a combo choice still in edit mode before row 0 is read.
			dgvMain.EndEdit();
			try
			{
				SaveState();
				// After SaveState the count equals the column count, so zero means no file is
				// loaded.
				if (_columnSettings.Count > 0)
				{
					bool isValid = false;

					// Price updating needs both article and price mapped; otherwise a product name
					// mapping is required, and the same message is shown in both cases.
					if (PriceUpdaterIsRun)
					{
						var containsArt = _columnSettings.Any(columnSetting => columnSetting.Attribute == SYS_PRODUCT_ART);
						var containsPrice = _columnSettings.Any(columnSetting => columnSetting.Attribute == SYS_PRODUCT_PRICE);
						isValid = containsArt && containsPrice;
					}
					else
					{
						isValid = _columnSettings.Any(columnSetting => columnSetting.Attribute == "SYS_PRODUCT_NAME");
					}

					if (isValid)
					{
						RunImport();
					}
					else
					{
						LogView.MsgBoxInfo(SimpleWrapperResource.ProductNameIsEmpty);
					}
				}
				else
				{
					LogView.MsgBoxInfo(SimpleWrapperResource.ExportTemplateIsEmpty);
				}
			}
			catch
			{
				
			}
		}

		private void toolStripTemplateOpen_Click(object sender, EventArgs e)
		{
			var fileDlg = new OpenFileDialog
			{
				Filter = "*.stpl|*.stpl"
			};
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				TemplateOpen(fileDlg.FileName);
				// Set after loading so Save writes back to the opened template.
				_templateName = fileDlg.FileName;
			}
		}

		/// <summary>
		/// Reads a template made of sections split on "[CONFIG]"; a section whose text starts with
		/// "Rule" becomes a column setting and one starting with "Settings" restores the reading
		/// options.
		/// </summary>
		private void TemplateOpen(string filePath)
		{
			try
			{
				TextSet(filePath);
				Cursor = Cursors.WaitCursor;
				var data = File.ReadAllText(filePath);
				var sections = data.Split(new[] { "[CONFIG]" }, StringSplitOptions.RemoveEmptyEntries);
				// Cleared so only the template's rules remain.
				_columnSettings.Clear();
				foreach (var section in sections)
				{
					var sectionText = section.Trim();
					// Splitting on both CR and LF and dropping empty entries gives one entry per
					// line for both CRLF and LF files.
					var lines = sectionText.Split(new[] { "\r", "\n" }, StringSplitOptions.RemoveEmptyEntries);
					if (sectionText.StartsWith("Rule"))
					{
						var columnSetting = new ColumnSetting();
						StringArrayLoader.LoadFromLines(lines, columnSetting);
						_columnSettings.Add(columnSetting);
					}
					else if (sectionText.StartsWith("Settings"))
					{
						StringArrayLoader.LoadFromLines(lines, _simpleTemplateSettings);
						tbFileName.Text = _simpleTemplateSettings.FileName;
						Delimiter = Convert.ToChar(_simpleTemplateSettings.Delimiter);
						cbHasHeader.Checked = _simpleTemplateSettings.HasHeader;
						tbQuote.Text = _simpleTemplateSettings.Quote;
						tbEscape.Text = _simpleTemplateSettings.Escape;
						tbComment.Text = _simpleTemplateSettings.Comment;
						udFirst.Value = _simpleTemplateSettings.IgnoreFirst;
						udLast.Value = _simpleTemplateSettings.IgnoreLast;
						// Checking a radio button that was not checked raises CheckedChanged,
						// which can reload the file already when the grid has rows; the OpenFile
						// below reloads it again.
						switch (Delimiter)
						{
							case '\t':
								rbTab.Checked = true;
								break;
							case ',':
								rbComma.Checked = true;
								break;
							case ';':
								rbSemicolon.Checked = true;
								break;
							// Any delimiter other than tab, comma or semicolon fills the "other" text
							// box before "other" is selected, so its handler reads this delimiter
							// and not an older text. The text box's change handler also checks
							// rbOther.
							default:
								tbOther.Text = Delimiter.ToString();
								rbOther.Checked = true;
								break;
						}
					}
				}
			}
			catch (Exception ex)
			{
				ResumeLayout();
				Cursor = Cursors.Default;
				LogView.MsgBoxStop(ex.Message);
			}

			Cursor = Cursors.Default;
			// This runs even when parsing failed, so the file path is whatever the settings
			// section set, or the earlier value. OpenFile saves the loaded grid's mappings over
			// the template's, so those are put back before RestoreState.
			var templateColumnSettings = new List<ColumnSetting>(_columnSettings);
			OpenFile(_simpleTemplateSettings.FileName);
			_columnSettings = templateColumnSettings;
			RestoreState();
		}

		private void TextSet(string fPath)
		{
			// With a prefix "Converter" and path "templates/prices.stpl", the caption becomes
			// "Converter - prices.stpl".
			FindForm().Text = string.Format("{0} - {1}", _origCaptionText, new FileInfo(fPath).Name);
		}

		private void toolStripTemplateSave_Click(object sender, EventArgs e)
		{

			// Without a known template path, saving goes through the Save As dialog.
			if (!string.IsNullOrEmpty(_templateName))
			{
				TemplateSave(_templateName);
				LogView.MsgBoxInfo("Шаблон сохранен");
			}
			else
			{
				toolStripTemplateSaveAs_Click(null, null);
			}
		}



		/// <summary>
		/// Writes one Settings section, then one Rule section per grid column with its index and
		/// row-0 attribute key, in the format TemplateOpen reads; the file is deleted first so
		/// appends start from empty.
		/// </summary>
		private void TemplateSave(string filePath)
		{
			// Commits a combo box choice still in edit mode, as Start does.
			dgvMain.EndEdit();
			try
			{
				TextSet(filePath);
				if (File.Exists(filePath))
				{
					File.Delete(filePath);
				}
				{
					File.AppendAllText(filePath, "[CONFIG]\r\n");

					//Settings
					File.AppendAllText(filePath, "Settings\r\n");
					File.AppendAllText(filePath, string.Format("FileName={0}\r\n", tbFileName.Text));
					// The char is written as is, so ';' gives "Delimiter=;" and tab writes a real
					// tab character.
					File.AppendAllText(filePath, string.Format("Delimiter={0}\r\n", Delimiter));
					File.AppendAllText(filePath, string.Format("HasHeader={0}\r\n", cbHasHeader.Checked));
					File.AppendAllText(filePath, string.Format("Quote={0}\r\n", tbQuote.Text));
					File.AppendAllText(filePath, string.Format("Escape={0}\r\n", tbEscape.Text));
					File.AppendAllText(filePath, string.Format("Comment={0}\r\n", tbComment.Text));
					File.AppendAllText(filePath, string.Format("IgnoreFirst={0}\r\n", udFirst.Value));
					File.AppendAllText(filePath, string.Format("IgnoreLast={0}\r\n", udLast.Value));

					for (int i = 0; i < dgvMain.ColumnCount; i++)
					{
						File.AppendAllText(filePath, "[CONFIG]\r\n");

						File.AppendAllText(filePath, "Rule\r\n");
						File.AppendAllText(filePath, string.Format("ColumnIndex={0}\r\n", i));
						var attributeCell = dgvMain[i, 0];
						// Row 0 holds keys because CellValueChanged turns display names into keys;
						// an unmapped column writes an empty attribute.
						var attribute = attributeCell != null ? Convert.ToString(attributeCell.Value) : string.Empty;
						File.AppendAllText(filePath, string.Format("Attribute={0}\r\n", attribute));
					}
				}
				
			}
			catch (Exception ex)
			{
				LogView.MsgBoxStop(ex.Message);
			}
		}

		private void toolStripTemplateSaveAs_Click(object sender, EventArgs e)
		{
			var fileDlg = new SaveFileDialog
			{
				Filter = "*.stpl|*.stpl"
			};
			// The template is written only when the dialog returns OK.
			if (fileDlg.ShowDialog() == DialogResult.OK)
			{
				TemplateSave(fileDlg.FileName);
			}
			_templateName = fileDlg.FileName;
		}

		private void SaveState()
		{
			try
			{
				// Rebuilt from row 0, one entry per column; Convert.ToString turns a null cell
				// value into an empty string.
				_columnSettings.Clear();
				for (int i = 0; i < dgvMain.ColumnCount; i++)
				{
					var attributeCell = dgvMain[i, 0];
					var attribute = attributeCell != null ? Convert.ToString(attributeCell.Value) : string.Empty;
					_columnSettings.Add(new ColumnSetting(i, attribute));
				}
			}
			catch (Exception)
			{
			}
		}

		private void RestoreState()
		{
			foreach (var state in _columnSettings)
			{
				try
				{
					// Entries beyond the current column count are skipped: 5 saved entries on a
					// 3-column file restore only indices 0 to 2.
					if (state.ColumnIndex < dgvMain.ColumnCount)
					{
						// Each write raises CellValueChanged; a failing entry does not stop the
						// others.
						dgvMain[state.ColumnIndex, 0].Value = state.Attribute;
					}
				}
				catch
				{
				}
			}
		}

		private void cbEncoding_SelectedValueChanged(object sender, EventArgs e)
		{
			// Reloads whenever a path is set, even with an empty grid, unlike the delimiter and
			// header handlers.
			if (!string.IsNullOrEmpty(tbFileName.Text))
			{
				OpenFile(tbFileName.Text);
			}
		}

		private void buttonRunConvertion_Click(object sender, EventArgs e)
		{
			Start();
		}

		private void button1_Click(object sender, EventArgs e)
		{
			// Opens the export folder through the shared project helper.
			CatalogLoader.ProjectHelperCommon.ExportFolderUIOpen();
		}

		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// All four delimiter radio buttons share rbDelimiter_CheckedChanged, and the grid gets its
		/// editing, formatting and value-change handlers here; both ignore counters start with a
		/// maximum of 1000.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleWrapper));
			this.dgvMain = new System.Windows.Forms.DataGridView();
			this.gbDelimiter = new System.Windows.Forms.GroupBox();
			this.rbOther = new System.Windows.Forms.RadioButton();
			this.rbSemicolon = new System.Windows.Forms.RadioButton();
			this.rbTab = new System.Windows.Forms.RadioButton();
			this.rbComma = new System.Windows.Forms.RadioButton();
			this.tbOther = new System.Windows.Forms.TextBox();
			this.groupBoxRanges = new System.Windows.Forms.GroupBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbEscape = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbQuote = new System.Windows.Forms.TextBox();
			this.cbHasHeader = new System.Windows.Forms.CheckBox();
			this.tbFileName = new System.Windows.Forms.TextBox();
			this.btnOpenFileDlg = new System.Windows.Forms.Button();
			this.btnLoadFile = new System.Windows.Forms.Button();
			this.groupBoxIngores = new System.Windows.Forms.GroupBox();
			this.udLast = new System.Windows.Forms.NumericUpDown();
			this.udFirst = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
			this.labelFileName = new System.Windows.Forms.Label();
			this.cbEncoding = new System.Windows.Forms.ComboBox();
			this.labelEncoding = new System.Windows.Forms.Label();
			this.buttonRunConvertion = new System.Windows.Forms.Button();
			this.buttonOpenFolderResults = new System.Windows.Forms.Button();
			this.toolStripTemplateOpen = new System.Windows.Forms.ToolStripButton();
			this.toolStripTemplateSave = new System.Windows.Forms.ToolStripButton();
			this.toolStripTemplateSaveAs = new System.Windows.Forms.ToolStripButton();
			this.toolStripTemplatesPreloaded = new System.Windows.Forms.ToolStripDropDownButton();
			this.toolStripProcessStart = new System.Windows.Forms.ToolStripButton();
			this.toolStripRuleAdd = new System.Windows.Forms.ToolStripButton();
			this.toolStripScriptEdit = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.dgvMain)).BeginInit();
			this.gbDelimiter.SuspendLayout();
			this.groupBoxRanges.SuspendLayout();
			this.groupBoxIngores.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.udLast)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udFirst)).BeginInit();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// dgvMain
			// 
			resources.ApplyResources(this.dgvMain, "dgvMain");
			this.dgvMain.AllowUserToAddRows = false;
			this.dgvMain.AllowUserToDeleteRows = false;
			this.dgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvMain.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.dgvMain.Name = "dgvMain";
			this.dgvMain.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgvMain_EditingControlShowing);
			this.dgvMain.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMain_CellValueChanged);
			this.dgvMain.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvMain_CellFormatting);
			// 
			// gbDelimiter
			// 
			resources.ApplyResources(this.gbDelimiter, "gbDelimiter");
			this.gbDelimiter.Controls.Add(this.rbOther);
			this.gbDelimiter.Controls.Add(this.rbSemicolon);
			this.gbDelimiter.Controls.Add(this.rbTab);
			this.gbDelimiter.Controls.Add(this.rbComma);
			this.gbDelimiter.Controls.Add(this.tbOther);
			this.gbDelimiter.Name = "gbDelimiter";
			this.gbDelimiter.TabStop = false;
			// 
			// rbOther
			// 
			resources.ApplyResources(this.rbOther, "rbOther");
			this.rbOther.Name = "rbOther";
			this.rbOther.UseVisualStyleBackColor = true;
			this.rbOther.CheckedChanged += new System.EventHandler(this.rbDelimiter_CheckedChanged);
			// 
			// rbSemicolon
			// 
			resources.ApplyResources(this.rbSemicolon, "rbSemicolon");
			this.rbSemicolon.Name = "rbSemicolon";
			this.rbSemicolon.UseVisualStyleBackColor = true;
			this.rbSemicolon.CheckedChanged += new System.EventHandler(this.rbDelimiter_CheckedChanged);
			// 
			// rbTab
			// 
			resources.ApplyResources(this.rbTab, "rbTab");
			this.rbTab.Checked = true;
			this.rbTab.Name = "rbTab";
			this.rbTab.TabStop = true;
			this.rbTab.UseVisualStyleBackColor = true;
			this.rbTab.CheckedChanged += new System.EventHandler(this.rbDelimiter_CheckedChanged);
			// 
			// rbComma
			// 
			resources.ApplyResources(this.rbComma, "rbComma");
			this.rbComma.Name = "rbComma";
			this.rbComma.UseVisualStyleBackColor = true;
			this.rbComma.CheckedChanged += new System.EventHandler(this.rbDelimiter_CheckedChanged);
			// 
			// tbOther
			// 
			resources.ApplyResources(this.tbOther, "tbOther");
			this.tbOther.Name = "tbOther";
			this.tbOther.TextChanged += new System.EventHandler(this.tbOther_TextChanged);
			// 
			// groupBoxRanges
			// 
			resources.ApplyResources(this.groupBoxRanges, "groupBoxRanges");
			this.groupBoxRanges.Controls.Add(this.label3);
			this.groupBoxRanges.Controls.Add(this.tbComment);
			this.groupBoxRanges.Controls.Add(this.label2);
			this.groupBoxRanges.Controls.Add(this.tbEscape);
			this.groupBoxRanges.Controls.Add(this.label1);
			this.groupBoxRanges.Controls.Add(this.tbQuote);
			this.groupBoxRanges.Controls.Add(this.cbHasHeader);
			this.groupBoxRanges.Name = "groupBoxRanges";
			this.groupBoxRanges.TabStop = false;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// tbComment
			// 
			resources.ApplyResources(this.tbComment, "tbComment");
			this.tbComment.Name = "tbComment";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbEscape
			// 
			resources.ApplyResources(this.tbEscape, "tbEscape");
			this.tbEscape.Name = "tbEscape";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tbQuote
			// 
			resources.ApplyResources(this.tbQuote, "tbQuote");
			this.tbQuote.Name = "tbQuote";
			// 
			// cbHasHeader
			// 
			resources.ApplyResources(this.cbHasHeader, "cbHasHeader");
			this.cbHasHeader.Name = "cbHasHeader";
			this.cbHasHeader.UseVisualStyleBackColor = true;
			this.cbHasHeader.CheckedChanged += new System.EventHandler(this.cbHasHeader_CheckedChanged);
			// 
			// tbFileName
			// 
			resources.ApplyResources(this.tbFileName, "tbFileName");
			this.tbFileName.Name = "tbFileName";
			this.tbFileName.ReadOnly = true;
			// 
			// btnOpenFileDlg
			// 
			resources.ApplyResources(this.btnOpenFileDlg, "btnOpenFileDlg");
			this.btnOpenFileDlg.Name = "btnOpenFileDlg";
			this.btnOpenFileDlg.UseVisualStyleBackColor = true;
			this.btnOpenFileDlg.Click += new System.EventHandler(this.btnOpenFileDlg_Click);
			// 
			// btnLoadFile
			// 
			resources.ApplyResources(this.btnLoadFile, "btnLoadFile");
			this.btnLoadFile.Name = "btnLoadFile";
			this.btnLoadFile.UseVisualStyleBackColor = true;
			this.btnLoadFile.Click += new System.EventHandler(this.btnLoadFile_Click);
			// 
			// groupBoxIngores
			// 
			resources.ApplyResources(this.groupBoxIngores, "groupBoxIngores");
			this.groupBoxIngores.Controls.Add(this.udLast);
			this.groupBoxIngores.Controls.Add(this.udFirst);
			this.groupBoxIngores.Controls.Add(this.label5);
			this.groupBoxIngores.Controls.Add(this.label4);
			this.groupBoxIngores.Name = "groupBoxIngores";
			this.groupBoxIngores.TabStop = false;
			// 
			// udLast
			// 
			resources.ApplyResources(this.udLast, "udLast");
			this.udLast.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.udLast.Name = "udLast";
			// 
			// udFirst
			// 
			resources.ApplyResources(this.udFirst, "udFirst");
			this.udFirst.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this.udFirst.Name = "udFirst";
			this.udFirst.ValueChanged += new System.EventHandler(this.udFirst_ValueChanged);
			// 
			// label5
			// 
			resources.ApplyResources(this.label5, "label5");
			this.label5.Name = "label5";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// toolStrip1
			// 
			resources.ApplyResources(this.toolStrip1, "toolStrip1");
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripTemplateOpen,
			this.toolStripTemplateSave,
			this.toolStripTemplateSaveAs,
			this.toolStripTemplatesPreloaded,
			this.toolStripSeparator1,
			this.toolStripProcessStart,
			this.toolStripSeparator2,
			this.toolStripRuleAdd,
			this.toolStripScriptEdit,
			this.toolStripLabel1});
			this.toolStrip1.Name = "toolStrip1";
			// 
			// toolStripSeparator1
			// 
			resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			// 
			// toolStripSeparator2
			// 
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			// 
			// toolStripLabel1
			// 
			resources.ApplyResources(this.toolStripLabel1, "toolStripLabel1");
			this.toolStripLabel1.Name = "toolStripLabel1";
			// 
			// labelFileName
			// 
			resources.ApplyResources(this.labelFileName, "labelFileName");
			this.labelFileName.Name = "labelFileName";
			// 
			// cbEncoding
			// 
			resources.ApplyResources(this.cbEncoding, "cbEncoding");
			this.cbEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbEncoding.FormattingEnabled = true;
			this.cbEncoding.Name = "cbEncoding";
			this.cbEncoding.SelectedValueChanged += new System.EventHandler(this.cbEncoding_SelectedValueChanged);
			// 
			// labelEncoding
			// 
			resources.ApplyResources(this.labelEncoding, "labelEncoding");
			this.labelEncoding.Name = "labelEncoding";
			// 
			// buttonRunConvertion
			// 
			resources.ApplyResources(this.buttonRunConvertion, "buttonRunConvertion");
			this.buttonRunConvertion.Name = "buttonRunConvertion";
			this.buttonRunConvertion.UseVisualStyleBackColor = true;
			this.buttonRunConvertion.Click += new System.EventHandler(this.buttonRunConvertion_Click);
			// 
			// buttonOpenFolderResults
			// 
			resources.ApplyResources(this.buttonOpenFolderResults, "buttonOpenFolderResults");
			this.buttonOpenFolderResults.Name = "buttonOpenFolderResults";
			this.buttonOpenFolderResults.UseVisualStyleBackColor = true;
			this.buttonOpenFolderResults.Click += new System.EventHandler(this.button1_Click);
			// 
			// toolStripTemplateOpen
			// 
			resources.ApplyResources(this.toolStripTemplateOpen, "toolStripTemplateOpen");
			this.toolStripTemplateOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripTemplateOpen.Image = Resources.folder;
			this.toolStripTemplateOpen.Name = "toolStripTemplateOpen";
			this.toolStripTemplateOpen.Click += new System.EventHandler(this.toolStripTemplateOpen_Click);
			// 
			// toolStripTemplateSave
			// 
			resources.ApplyResources(this.toolStripTemplateSave, "toolStripTemplateSave");
			this.toolStripTemplateSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripTemplateSave.Image = Resources.disk_blue;
			this.toolStripTemplateSave.Name = "toolStripTemplateSave";
			this.toolStripTemplateSave.Click += new System.EventHandler(this.toolStripTemplateSave_Click);
			// 
			// toolStripTemplateSaveAs
			// 
			resources.ApplyResources(this.toolStripTemplateSaveAs, "toolStripTemplateSaveAs");
			this.toolStripTemplateSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripTemplateSaveAs.Image = Resources.disk_blue_window;
			this.toolStripTemplateSaveAs.Name = "toolStripTemplateSaveAs";
			this.toolStripTemplateSaveAs.Click += new System.EventHandler(this.toolStripTemplateSaveAs_Click);
			// 
			// toolStripTemplatesPreloaded
			// 
			resources.ApplyResources(this.toolStripTemplatesPreloaded, "toolStripTemplatesPreloaded");
			this.toolStripTemplatesPreloaded.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripTemplatesPreloaded.Image = Resources.document_dirty;
			this.toolStripTemplatesPreloaded.Name = "toolStripTemplatesPreloaded";
			// 
			// toolStripProcessStart
			// 
			resources.ApplyResources(this.toolStripProcessStart, "toolStripProcessStart");
			this.toolStripProcessStart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripProcessStart.Image = Resources.media_fast_forward;
			this.toolStripProcessStart.Name = "toolStripProcessStart";
			this.toolStripProcessStart.Click += new System.EventHandler(this.toolStripProcessStart_Click);
			// 
			// toolStripRuleAdd
			// 
			resources.ApplyResources(this.toolStripRuleAdd, "toolStripRuleAdd");
			this.toolStripRuleAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripRuleAdd.Image = Resources.document_new;
			this.toolStripRuleAdd.Name = "toolStripRuleAdd";
			// 
			// toolStripScriptEdit
			// 
			resources.ApplyResources(this.toolStripScriptEdit, "toolStripScriptEdit");
			this.toolStripScriptEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripScriptEdit.Image = Resources.edit;
			this.toolStripScriptEdit.Name = "toolStripScriptEdit";
			// 
			// SimpleWrapper
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.buttonOpenFolderResults);
			this.Controls.Add(this.buttonRunConvertion);
			this.Controls.Add(this.labelEncoding);
			this.Controls.Add(this.cbEncoding);
			this.Controls.Add(this.labelFileName);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.groupBoxIngores);
			this.Controls.Add(this.btnLoadFile);
			this.Controls.Add(this.btnOpenFileDlg);
			this.Controls.Add(this.tbFileName);
			this.Controls.Add(this.groupBoxRanges);
			this.Controls.Add(this.gbDelimiter);
			this.Controls.Add(this.dgvMain);
			this.Name = "SimpleWrapper";
			((System.ComponentModel.ISupportInitialize)(this.dgvMain)).EndInit();
			this.gbDelimiter.ResumeLayout(false);
			this.gbDelimiter.PerformLayout();
			this.groupBoxRanges.ResumeLayout(false);
			this.groupBoxRanges.PerformLayout();
			this.groupBoxIngores.ResumeLayout(false);
			this.groupBoxIngores.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.udLast)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udFirst)).EndInit();
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Row 0 of this grid holds the mapping combo cells; the rows below show the data.
		/// </summary>
		public System.Windows.Forms.DataGridView dgvMain;
		public System.Windows.Forms.Button buttonRunConvertion;
		public System.Windows.Forms.GroupBox gbDelimiter;
		public System.Windows.Forms.GroupBox groupBoxRanges;
		public System.Windows.Forms.Button btnLoadFile;
		public System.Windows.Forms.GroupBox groupBoxIngores;
		public System.Windows.Forms.ComboBox cbEncoding;
		public System.Windows.Forms.Label labelEncoding;
		public System.Windows.Forms.Button buttonOpenFolderResults;
		public System.Windows.Forms.TextBox tbOther;
		public System.Windows.Forms.RadioButton rbOther;
		public System.Windows.Forms.RadioButton rbSemicolon;
		public System.Windows.Forms.RadioButton rbTab;
		public System.Windows.Forms.RadioButton rbComma;
		public System.Windows.Forms.CheckBox cbHasHeader;
		public System.Windows.Forms.Label label1;
		public System.Windows.Forms.TextBox tbQuote;
		public System.Windows.Forms.Label label3;
		public System.Windows.Forms.TextBox tbComment;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.TextBox tbEscape;
		/// <summary>
		/// Read-only; holds the path reread by every reload and saved in templates.
		/// </summary>
		public System.Windows.Forms.TextBox tbFileName;
		public System.Windows.Forms.Button btnOpenFileDlg;
		public System.Windows.Forms.Label label5;
		public System.Windows.Forms.Label label4;
		/// <summary>
		/// Count of leading data rows, highlighted in the grid and passed as IgnoreFirstLinesCount.
		/// </summary>
		public System.Windows.Forms.NumericUpDown udFirst;
		public System.Windows.Forms.ToolStrip toolStrip1;
		public System.Windows.Forms.ToolStripButton toolStripTemplateOpen;
		public System.Windows.Forms.ToolStripButton toolStripTemplateSave;
		public System.Windows.Forms.ToolStripDropDownButton toolStripTemplatesPreloaded;
		public System.Windows.Forms.ToolStripButton toolStripTemplateSaveAs;
		public System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		public System.Windows.Forms.ToolStripButton toolStripProcessStart;
		public System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		public System.Windows.Forms.ToolStripButton toolStripRuleAdd;
		public System.Windows.Forms.ToolStripButton toolStripScriptEdit;
		public System.Windows.Forms.Label labelFileName;
		/// <summary>
		/// Count of trailing data rows passed as IgnoreLastLinesCount.
		/// </summary>
		public System.Windows.Forms.NumericUpDown udLast;
		public System.Windows.Forms.ToolStripLabel toolStripLabel1;

	}//end class

}
