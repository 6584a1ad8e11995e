/*
 * Tests of the simple mode, mostly through a live SimpleWrapper hosted in a real Form: opening
 * CSV, text and .xlsx files into its grid, the row of attribute combos that maps columns, running
 * SimpleImporter, saving and opening templates, plus MainForm start-up and CheckReg's registry
 * edits. ExcelReader keeps its parsing options in static fields, so the constructor resets them
 * before every test and tests that change them depend on that reset. Host shows the view and pumps
 * messages so its layout and handlers run. DialogsClose closes MsgBoxErrorDlg windows from a timer
 * and collects their texts, so a dialog cannot hang a test. Import drives SimpleImporter directly,
 * using a one-row DataGridView as its mapping row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CatalogLoader;
using CyteBex;
using DataConvertor;
using ImportToCLP;
using Microsoft.Win32;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    // Simple mode: program start, CheckReg, file reading into the grid, SimpleImporter, templates.
    public class SimpleModeTests : IDisposable
    {
        /// <summary>
        /// Unique per test instance, since xUnit builds a new instance for each test.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "simplemode_" + Guid.NewGuid().ToString("N"));

        public SimpleModeTests()
        {
            // Created first, because FileWrite writes straight into it.
            Directory.CreateDirectory(_dir);
            ExcelReader.Delimiter = '\t';
            ExcelReader.Encoding = Encoding.UTF8;
            ExcelReader.HasHeader = false;
            // Quote and escape are both '"', so a doubled quote inside a quoted field reads as one
            // quote.
            ExcelReader.Quote = ExcelReader.Escape = "\"";
            ExcelReader.Comment = "#";
        }

        public void Dispose()
        {
            // An IOException while cleaning up is ignored, so cleanup alone cannot fail a test.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        private string FileWrite(string name, string text, Encoding encoding = null)
        {
            var path = Path.Combine(_dir, name);
            // UTF-8 unless another encoding is passed; WriteAllText with Encoding.UTF8 also writes
            // a byte-order mark.
            File.WriteAllText(path, text, encoding ?? Encoding.UTF8);
            return path;
        }

        private static Form Host(SimpleWrapper view)
        {
            var form = new Form { Tag = "Convertor", Width = 900, Height = 500 };
            view.Dock = DockStyle.Fill;
            form.Controls.Add(view);
            form.Show();
            form.Activate();
            // Pumps pending messages so the view's load handlers and layout have run before the
            // test touches it.
            Application.DoEvents();
            return form;
        }

        // Closes the error and message boxes that the view shows and collects their texts.
        private static List<string> DialogsClose(Action action)
        {
            var texts = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                // Ticks are delivered whenever messages are pumped, also inside a modal dialog's
                // own loop, so a dialog opened by action() is read and closed while action() waits
                // on it.
                timer.Tick += (s, e) =>
                {
                    // ToList copies the set first, because Close changes Application.OpenForms
                    // during the loop.
                    foreach (var dlg in Application.OpenForms.OfType<MsgBoxErrorDlg>().ToList())
                    {
                        texts.Add(dlg.textBox.Text);
                        dlg.Close();
                    }
                };
                timer.Start();
                action();
                // One more pump, so a tick can still catch a dialog that did not block.
                Application.DoEvents();
            }
            return texts;
        }

        // Opens a ';' CSV with a header row, as a user does in the view.
        private static void SemicolonCsvOpen(SimpleWrapper view, string csv)
        {
            // Set before OpenFile, so the file is read with ';' and a header row.
            view.rbSemicolon.Checked = true;
            view.cbHasHeader.Checked = true;
            view.tbFileName.Text = csv;
            view.OpenFile(csv);
        }

        private static List<string[]> Rows(DataTable dt)
        {
            // Each cell as a string, so rows compare directly with string arrays.
            return dt.Rows.Cast<DataRow>().Select(r => r.ItemArray.Select(Convert.ToString).ToArray()).ToList();
        }

        [Fact]
        public void StartPathBuildsMainWindowInSimpleMode()
        {
            using (var form = new MainForm())
            {
                form.Show();
                // Several passes let deferred start-up work finish before the window is checked.
                for (int i = 0; i < 5; i++) Application.DoEvents();
                Assert.Equal("Excel & CSV e-commerce data convertor", form.Text);
                var view = Assert.IsType<SimpleWrapper>(form.Controls.Find("SimpleWrapper", true).Single());
                // The width check shows the view was laid out, not just created.
                Assert.True(view.Visible && view.dgvMain.Width > 300 && view.buttonRunConvertion.Visible);
                // The default encoding in the combo is code page 1251.
                Assert.Equal(Encoding.GetEncoding(1251), ((CbItem)view.cbEncoding.SelectedItem).Value);
                form.Close();
            }
        }

        [Fact]
        public void CheckRegAsksOnlyForExcelVersionsWithoutAccessVbom()
        {
            const string office = @"Software\Microsoft\Office";
            // Records whether the key existed, so finally removes only what the test added.
            bool officeExisted = Registry.CurrentUser.OpenSubKey(office) != null;
            var check = new CheckReg();
            try
            {
                // With no such key at all, nothing needs changing.
                if (!officeExisted)
                    Assert.False(check.RequireChangeOfficeKeys());
                Registry.CurrentUser.CreateSubKey(office + @"\Common").Dispose();
                // A version key with an Excel subkey and no Security\AccessVBOM value makes
                // RequireChangeOfficeKeys return true.
                Registry.CurrentUser.CreateSubKey(office + @"\98.0\Excel").Dispose();
                Assert.True(check.RequireChangeOfficeKeys());
                Assert.True(check.SetNewOfficeKeys());
                // After SetNewOfficeKeys writes AccessVBOM = 1, the same check finds nothing left
                // to change.
                Assert.False(check.RequireChangeOfficeKeys());
                using (var key = Registry.CurrentUser.OpenSubKey(office + @"\98.0\Excel\Security"))
                    Assert.Equal(1, key.GetValue("AccessVBOM"));
                // Common is not treated as a version, so no Excel key is made under it.
                Assert.Null(Registry.CurrentUser.OpenSubKey(office + @"\Common\Excel"));
            }
            finally
            {
                // With false as the second argument, DeleteSubKeyTree does not throw when the key
                // is missing.
                Registry.CurrentUser.DeleteSubKeyTree(officeExisted ? office + @"\98.0" : office, false);
                if (officeExisted) Registry.CurrentUser.DeleteSubKeyTree(office + @"\Common", false);
            }
        }

        [Fact]
        public void SemicolonCsvInWindows1251ReachesGridUnderMappingRow()
        {
            // Written in code page 1251, the view's default encoding, so the Cyrillic text must
            // come back unchanged.
            var csv = FileWrite("goods.csv", "Артикул;Название;Цена\r\nA1;Чай;10\r\nA2;Кофе;20\r\nA3;Сок;30\r\n", Encoding.GetEncoding(1251));
            var view = new SimpleWrapper();
            using (Host(view))
            {
                SemicolonCsvOpen(view, csv);
                var grid = view.dgvMain;
                // The header becomes column names; the grid has the mapping row at index 0 plus
                // three data rows.
                Assert.Equal(3, grid.ColumnCount);
                Assert.Equal(4, grid.RowCount);
                Assert.Equal("Название", grid.Columns[1].Name);
                // grid[i, 3] is column i of the last data row.
                Assert.Equal(new[] { "A3", "Сок", "30" }, Enumerable.Range(0, 3).Select(i => grid[i, 3].Value).ToArray());
                var mapping = Assert.IsType<DataGridViewComboBoxCell>(grid[1, 0]);
                // Each mapping cell is a combo bound to a table of nine attribute choices.
                Assert.Equal(9, ((DataTable)mapping.DataSource).Rows.Count);

                // The ignored first rows are highlighted; the mapping row never is.
                view.udFirst.Value = 2;
                // With udFirst = 2, grid rows 1 and 2 turn yellow, and row 3, the last data row,
                // stays plain.
                Assert.Equal(new[] { false, true, true, false }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.DefaultCellStyle.BackColor == System.Drawing.Color.Yellow).ToArray());

                // Turning the header off reloads the file and keeps the mappings.
                grid[1, 0].Value = "SYS_PRODUCT_NAME";
                // The header line becomes a data row: four rows grow to five, and "Название" moves
                // into grid row 1.
                view.cbHasHeader.Checked = false;
                Assert.Equal(5, grid.RowCount);
                Assert.Equal("Название", grid[1, 1].Value);
                Assert.Equal("SYS_PRODUCT_NAME", grid[1, 0].Value);
            }
        }

        [Fact]
        public void TextOptionsDelimitersQuoteEscapeComment()
        {
            // Changed freely here; the constructor resets it for the next test.
            ExcelReader.Delimiter = '|';
            var path = FileWrite("d.txt", "a|b|c\nd||f\n");
            // An empty field between two delimiters gives ""; the second argument true reads the
            // whole file, false only a preview.
            Assert.Equal(new[] { new[] { "a", "b", "c" }, new[] { "d", "", "f" } }, Rows(ExcelReader.GetDataTable(path, true)));

            // Quoted fields keep delimiters and line breaks; doubled quotes; comment and empty lines skipped.
            ExcelReader.Delimiter = ',';
            var csv = FileWrite("q.csv", "# note\r\n\"x,1\",\"say \"\"hi\"\"\"\r\n\r\n\"two\nlines\",2,extra\r\n");
            // The first record has two fields but gets three columns, because the widest record
            // sets the column count, and the missing field reads as "".
            Assert.Equal(new[] { new[] { "x,1", "say \"hi\"", "" }, new[] { "two\nlines", "2", "extra" } }, Rows(ExcelReader.GetDataTable(csv, true)));

            // Other quote, escape and comment characters; no quote at all.
            ExcelReader.Quote = "'";
            ExcelReader.Escape = "\\";
            ExcelReader.Comment = ";";
            csv = FileWrite("o.csv", ";skip\n'it\\'s, ok',\"q\"\n");
            // With quote ' and escape \, "\'" is a literal quote inside a quoted field, and double
            // quotes become ordinary characters.
            Assert.Equal(new[] { new[] { "it's, ok", "\"q\"" } }, Rows(ExcelReader.GetDataTable(csv, true)));
            ExcelReader.Quote = "";
            // An empty Quote turns quoting off: the comma splits the field, and the quotes and
            // backslash stay.
            Assert.Equal(new[] { new[] { "'it\\'s", " ok'", "\"q\"" } }, Rows(ExcelReader.GetDataTable(csv, true)));

            // Header names the columns; empty and repeated names get default ones.
            ExcelReader.HasHeader = true;
            var dt = ExcelReader.GetDataTable(FileWrite("h.csv", "n,,n\n1,2,3\n"), true);
            // Empty and repeated names take a default numbered by column position: index 1 gives
            // Column1, index 2 Column2.
            Assert.Equal(new[] { "n", "Column1", "Column2" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            // The header line is not counted as a data row.
            Assert.Single(dt.Rows);
        }

        [Fact]
        public void WorkbooksReadFirstSheetAndPreviewIsLimited()
        {
            IWorkbook book = new XSSFWorkbook();
            var sheet = book.CreateSheet("Goods");
            // A second sheet with its own data, so the test shows only the first sheet is read.
            book.CreateSheet("Other").CreateRow(0).CreateCell(0).SetCellValue("no");
            var head = sheet.CreateRow(0);
            head.CreateCell(0).SetCellValue("Name");
            head.CreateCell(1).SetCellValue("Price");
            for (int r = 1; r <= 120; r++)
            {
                var row = sheet.CreateRow(r);
                row.CreateCell(0).SetCellValue("Товар " + r);
                row.CreateCell(1).SetCellValue(r + 0.5);
                // Formula cells read as their value: for the first data row B2 = 1.5, so B2*2
                // gives "3".
                row.CreateCell(2).SetCellFormula("B" + (r + 1) + "*2");
            }
            var path = Path.Combine(_dir, "book.xlsx");
            using (var stream = File.Create(path))
                book.Write(stream);

            ExcelReader.HasHeader = true;
            var all = ExcelReader.GetDataTable(path, true);
            Assert.Equal("Price", all.Columns[1].ColumnName);
            Assert.Equal(120, all.Rows.Count);
            Assert.Equal(new[] { "Товар 1", "1.5", "3" }, Rows(all)[0]);
            // With false only a preview is read, PreviewRowsMax of the 120 rows.
            Assert.Equal(ExcelReader.PreviewRowsMax, ExcelReader.GetDataTable(path, false).Rows.Count);
        }

        [Fact]
        public void LoadMistakesShowTheirMessages()
        {
            var view = new SimpleWrapper();
            using (Host(view))
            {
                // The click handler is private, so the test reaches it through reflection.
                var click = typeof(SimpleWrapper).GetMethod("btnLoadFile_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                var broken = FileWrite("broken.xlsx", "not a workbook");
                var texts = DialogsClose(() =>
                {
                    // Three attempts, each showing one dialog: no file name, a missing file, and
                    // plain text under an .xlsx name.
                    click.Invoke(view, new object[] { null, EventArgs.Empty });
                    view.tbFileName.Text = Path.Combine(_dir, "missing.csv");
                    click.Invoke(view, new object[] { null, EventArgs.Empty });
                    view.tbFileName.Text = broken;
                    click.Invoke(view, new object[] { null, EventArgs.Empty });
                });
                Assert.Equal(3, texts.Count);
                Assert.Equal("Please select file", texts[0]);
                Assert.Equal("File not exist", texts[1]);
                // The parse error comes from the reader, so only its presence is checked.
                Assert.False(string.IsNullOrEmpty(texts[2]));
                // Failed loads leave the grid without columns.
                Assert.Equal(0, view.dgvMain.ColumnCount);
            }
        }
        private string GoodsCsv()
        {
            // Three data rows under a ';' header line.
            return FileWrite("goods.csv", "sku;name;price\r\nS1;Tea;10\r\nS2;Coffee;20.5\r\nS3;Juice;30\r\n");
        }

        private static void Map(SimpleWrapper view, params string[] attributes)
        {
            // Writes into row 0, the mapping row, one attribute name per column in order.
            for (int i = 0; i < attributes.Length; i++)
                view.dgvMain[i, 0].Value = attributes[i];
        }

        [Fact]
        public void RunImportWritesProductsToClpInUnknownCategory()
        {
            var csv = GoodsCsv();
            var view = new SimpleWrapper();
            using (Host(view))
            {
                SemicolonCsvOpen(view, csv);
                Map(view, "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE");
                // The last row is left out.
                view.udLast.Value = 1;
                // Runs in the log window, which closes itself on success.
                Assert.Empty(DialogsClose(view.RunImport));
            }
            // The importer keeps its result after the host form is closed.
            Assert.True(view.simpleImporter.FinishedWithSuccess);
            // In the data folder, which "Open results folder" opens, as the professional mode's.
            var clp = view.simpleImporter.TargetClpFile;
            Assert.Equal(UtilSmall.ApplicationDataDirectory, Path.GetDirectoryName(clp));
            Assert.StartsWith("Test", Path.GetFileName(clp));

            // Read through EmbProviderSql directly; the file is deleted right after loading.
            var root = new CategoryProviderInDb { Provider = new EmbProviderSql { ClpFile = clp } }.CategoryTreeLoad();
            File.Delete(clp);
            var unknown = root.FindCategoryByName("Unknown");
            Assert.Equal("9999", unknown.ID);
            // Only S1 and S2, because udLast = 1 dropped S3; prices keep their text, such as
            // "20.5".
            Assert.Equal(new[] { "S1|Tea|10", "S2|Coffee|20.5" }, unknown.Products.Select(p => p.Art + "|" + p.Name + "|" + p.Price).ToArray());
        }

        private static List<Product> Import(DataTable data, string[] labels, Action<SimpleImporter> setup, List<string> errors)
        {
            // With AllowUserToAddRows off the grid has exactly one row, which holds the attribute
            // labels as the mapping row.
            var grid = new DataGridView { AllowUserToAddRows = false, ColumnCount = labels.Length, RowCount = 1 };
            for (int i = 0; i < labels.Length; i++)
                grid[i, 0].Value = labels[i];
            var importer = new SimpleImporter
            {
                InputData = data,
                RulesView = grid.Rows[0],
                UserName2Clp = GrabberSettings.AdditionalWelknownAttributes().ToDictionary(k => k),
                SaveToClp = false
            };
            setup(importer);
            // Only Error entries are collected; one list is shared by all calls within a test.
            importer.m_ti.OnAddLogInfo += le => { if (le.MessageCost == LogEntry.MessageCostEnum.Error) errors.Add(le.Message); };
            importer.Run();
            importer.WaitEnd();
            // No category column is mapped, so every product lands in Unknown.
            return importer.RootDataCategory.FindCategoryByName("Unknown").Products;
        }

        private static DataTable Table(int rows, Func<int, string[]> row)
        {
            var dt = new DataTable();
            dt.Columns.Add("a");
            dt.Columns.Add("b");
            for (int i = 0; i < rows; i++)
                dt.Rows.Add(row(i));
            return dt;
        }

        [Fact]
        public void ImporterDropsNamelessRowsSkipsIgnoredLinesAndStopsInDemo()
        {
            var errors = new List<string>();
            // Every third row has no name.
            var data = Table(30, i => new[] { "S" + i, i % 3 == 0 ? " " : "N" + i });
            var labels = new[] { "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME" };

            // Skipping two lines drops rows 0 and 1; of rows 2 to 29, those with i divisible by 3
            // (3, 6, ...) have a blank name and are dropped.
            var all = Import(data, labels, imp => imp.IgnoreFirstLinesCount = 2, errors);
            Assert.Equal(Enumerable.Range(2, 28).Where(i => i % 3 != 0).Select(i => "N" + i), all.Select(p => p.Name));

            // Demo mode reads ten rows after the ignored ones.
            var demo = Import(data, labels, imp => { imp.IgnoreFirstLinesCount = 2; imp.DemoMode = true; }, errors);
            Assert.Equal(Enumerable.Range(2, 10).Where(i => i % 3 != 0).Select(i => "S" + i), demo.Select(p => p.Art));
            // Nameless rows are dropped without any error entry.
            Assert.Empty(errors);
        }

        [Fact]
        public void PriceUpdaterKeepsSkuRowsAndUnknownLabelIsLoggedAndSkipped()
        {
            var errors = new List<string>();
            // Row 1 has an empty SKU; prices are "1.5", "2.5" and "3.5".
            var data = Table(3, i => new[] { i == 1 ? "" : "S" + i, (i + 1) + ".5" });

            // In price-update mode rows are kept for their SKU, with no name mapped; the row
            // without a SKU is dropped.
            var prices = Import(data, new[] { "SYS_PRODUCT_SKU", "SYS_PRODUCT_PRICE" }, imp => imp.PriceUpdaterIsRun = true, errors);
            Assert.Equal(new[] { "S0=1.5", "S2=3.5" }, prices.Select(p => p.Art + "=" + p.Price));
            Assert.Empty(errors);

            // NO_SUCH_LABEL is not a key of UserName2Clp.
            var named = Import(Table(2, i => new[] { "N" + i, "x" }), new[] { "SYS_PRODUCT_NAME", "NO_SUCH_LABEL" }, imp => { }, errors);
            Assert.Equal(new[] { "N0", "N1" }, named.Select(p => p.Name));
            // Two errors for the two data rows, after none from the first import.
            Assert.Equal(2, errors.Count);
            // The value under the unknown label is stored as no attribute.
            Assert.DoesNotContain(named, p => p.Attributes.Values.Contains("x"));
        }

        [Fact]
        public void TemplateSavedAndOpenedRestoresFileOptionsAndMappings()
        {
            var csv = GoodsCsv();
            var template = Path.Combine(_dir, "goods.stpl");
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var view = new SimpleWrapper();
            using (var form = Host(view))
            {
                SemicolonCsvOpen(view, csv);
                view.udFirst.Value = 1;
                // An empty mapping leaves that column unused.
                Map(view, "", "SYS_PRODUCT_NAME", "");
                // The price is picked in the combo and still in edit mode when the template is saved.
                view.dgvMain.CurrentCell = view.dgvMain[2, 0];
                view.dgvMain.BeginEdit(false);
                ((ComboBox)view.dgvMain.EditingControl).SelectedValue = "SYS_PRODUCT_PRICE";
                // TemplateSave is private and takes the target path; no dialog may appear.
                Assert.Empty(DialogsClose(() => typeof(SimpleWrapper).GetMethod("TemplateSave", flags).Invoke(view, new object[] { template })));
            }

            // A view with another file and other mappings loaded takes all from the template.
            var other = FileWrite("other.txt", "x\ty\tz\n");
            var view2 = new SimpleWrapper();
            using (var form = Host(view2))
            {
                view2.tbFileName.Text = other;
                view2.OpenFile(other);
                Map(view2, "SYS_PRODUCT_SKU", "", "");
                Assert.Empty(DialogsClose(() => typeof(SimpleWrapper).GetMethod("TemplateOpen", flags).Invoke(view2, new object[] { template })));
                // The template stores the data file's path and opens that file again.
                Assert.Equal(csv, view2.tbFileName.Text);
                Assert.True(view2.rbSemicolon.Checked && view2.cbHasHeader.Checked);
                Assert.Equal(1, view2.udFirst.Value);
                // Mapping row plus the three data rows of goods.csv, read with its header.
                Assert.Equal(4, view2.dgvMain.RowCount);
                // The price picked while still editing was saved, so the pending edit is committed
                // before the template is written.
                Assert.Equal(new object[] { "", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE" }, Enumerable.Range(0, 3).Select(i => view2.dgvMain[i, 0].Value).ToArray());
                // The template's file name is added to the host form's title.
                Assert.EndsWith(" - goods.stpl", form.Text);
            }
        }
    }
}
