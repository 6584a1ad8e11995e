/*
 * End-to-end tests of the rule-based import: each builds a small .xlsx with NPOI, sets up an
 * ExcelImporter with attribute rules, runs MainProcess, then opens the .clp it wrote and loads the
 * category tree to check it. In Xlsx each row string holds pipe-separated cells, and a leading '>'
 * groups that row. Importer turns "NAME=rule" strings into extraction rules and falls back to four
 * column rules when none are passed. Run finds the one .clp named after the workbook in the
 * application data folder and deletes it after reading, so runs leave nothing behind for later
 * tests. The cases cover nesting, the Unknown category, numbering of products without SKU,
 * level-order errors, outline mode, tree files, scripts and a run with no workbook.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CatalogLoader;
using CyteBex;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;
using ExcelImporter = DataConvertor.ExcelImporter.ExcelImporter;

namespace Tests
{
    /// <summary>
    /// Professional mode: rule-based Excel import to .clp. Column 1 holds level-1 category names, 2 level-2 names, 3 product names, 4 SKUs.
    /// </summary>
    public class ProfessionalTests
    {
        /// <summary>
        /// Rows are "a|b|c|d" cells; a leading '>' puts the row on outline level 1.
        /// </summary>
        static string Xlsx(params string[] rows)
        {
            // Run finds the .clp by this file name, so the random suffix keeps each workbook's
            // output apart from others in the shared data folder.
            string file = Path.Combine(CacheAndUtilTests.TempDir(), "xl" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".xlsx");
            var workbook = new XSSFWorkbook();
            ISheet sheet = workbook.CreateSheet("Sheet1");
            for (int r = 0; r < rows.Length; r++)
            {
                IRow row = sheet.CreateRow(r);
                string[] cells = rows[r].TrimStart('>').Split('|');
                for (int c = 0; c < cells.Length; c++)
                {
                    // Empty segments create no cell, so "||Hammer|H1" leaves columns A and B blank
                    // and puts the name at index 2 (column 3).
                    if (cells[c].Length > 0) row.CreateCell(c).SetCellValue(cells[c]);
                }
                // GroupRow(r, r) groups just this one row, giving it outline level 1.
                if (rows[r].StartsWith(">")) sheet.GroupRow(r, r);
            }
            using (var stream = File.Create(file)) workbook.Write(stream);
            return file;
        }

        static ExcelImporter Importer(string xlsx, TaskInfo ti, params string[] rules)
        {
            // m_ti receives the import's log, which the tests read back through
            // TaskInfoInMemory.Log.
            var importer = new ExcelImporter { m_ti = ti };
            importer.TemplateSettings.ExcelFile = xlsx;
            // Passing any rule replaces the whole default set, so callers that add one rule must
            // repeat the column rules they still need.
            foreach (string rule in rules.Length > 0 ? rules : new[] {
                "SYS_CATALOG_NAME1=column=1", "SYS_CATALOG_NAME2=column=2", "SYS_PRODUCT_NAME=column=3", "SYS_PRODUCT_SKU=column=4" })
            {
                // Split at the first '=' only: "SYS_PRODUCT_NAME=column=3;outline=1" gives the
                // name SYS_PRODUCT_NAME and the rule "column=3;outline=1".
                int i = rule.IndexOf('=');
                importer.TemplateSettings.Rules.Add(new ExcelExtractionEntityConfig { AttributeName = rule.Substring(0, i), Rule = rule.Substring(i + 1) });
            }
            return importer;
        }

        /// <summary>
        /// Runs the import and reads back the .clp it wrote to the data folder, which "Open results
        /// folder" opens (then deletes it).
        /// </summary>
        static Category Run(ExcelImporter importer)
        {
            // The first argument is null and the out value is unused; only the .clp that the
            // import writes is examined.
            importer.MainProcess(null, out object dummy);
            string name = Path.GetFileNameWithoutExtension(importer.TemplateSettings.ExcelFile);
            // Single() fails the test if no .clp, or more than one, starts with the workbook's
            // name.
            string clp = Directory.GetFiles(UtilSmall.ApplicationDataDirectory, name + "*.clp").Single();
            try
            {
                var provider = ProjectHelper.CreateNewEmbProviderSql();
                provider.ClpFile = clp;
                // The error text from Init is not checked; only the tree loaded next is.
                provider.Init(out string error);
                return new CategoryProviderInDb { Provider = provider }.CategoryTreeLoad();
            }
            finally
            {
                // In finally, so the file is removed from the shared data folder even when loading
                // the tree throws.
                File.Delete(clp);
            }
        }

        static string Products(Category root, string path)
        {
            // Products of one category as "SKU:Name", joined by commas in stored order.
            return string.Join(",", root.FindCategoryByPath(path).Products.Select(p => p.Art + ":" + p.Name));
        }

        [Fact]
        public void ExcelWithTwoCategoryLevelsEndsInClpWithNestedCategoriesAndProducts()
        {
            // No leading '|' puts a name in column 1 (level 1), one '|' in column 2 (level 2), two
            // in column 3 with the SKU in column 4.
            string xlsx = Xlsx("Tools", "|Hammers", "||Hammer|H1", "||Mallet ~1^2~|M1", "|Saws", "||Saw|S1",
                "Garden", "|Hoses", "||Hose|G1");

            Category root = Run(Importer(xlsx, new TaskInfoInMemory()));

            // Unknown comes first, with id 9999, even though every product here has a category.
            Assert.Equal(new[] { "Unknown", "Tools", "Garden" }, root.SubCategories.Select(c => c.Name));
            Assert.Equal("9999", root.FindCategoryByPath("Unknown").ID);
            Assert.Equal(new[] { "Hammers", "Saws" }, root.FindCategoryByPath("Tools").SubCategories.Select(c => c.Name));
            // Text such as "~1^2~" in a product name passes through unchanged.
            Assert.Equal("H1:Hammer,M1:Mallet ~1^2~", Products(root, "Tools->Hammers"));
            Assert.Equal("S1:Saw", Products(root, "Tools->Saws"));
            Assert.Equal("G1:Hose", Products(root, "Garden->Hoses"));
            // Level-1 rows add categories only, so Tools itself holds no products.
            Assert.Empty(root.FindCategoryByPath("Tools").Products);
        }

        [Fact]
        public void ProductsBeforeAnyCategoryGoToUnknownAndProductsWithoutSkuAreNumberedFrom1000()
        {
            // The price rule's column is past the widest row: it matches no cell.
            string xlsx = Xlsx("||Orphan", "||Lost|L1", "Tools", "|Hammers", "||Hammer");
            var importer = Importer(xlsx, new TaskInfoInMemory(), "SYS_CATALOG_NAME1=column=1", "SYS_CATALOG_NAME2=column=2",
                "SYS_PRODUCT_NAME=column=3", "SYS_PRODUCT_SKU=column=4", "SYS_PRODUCT_PRICE=column=7");

            Category root = Run(importer);

            // Rows before the first category row land in Unknown; Orphan, without a SKU, gets
            // 1000, and the counter goes on to 1001 for Hammer in another category.
            Assert.Equal("1000:Orphan,L1:Lost", Products(root, "Unknown"));
            Assert.Equal("1001:Hammer", Products(root, "Tools->Hammers"));
            // No cell matches the price rule, so every price reads as an empty string.
            Assert.All(root.GetCategoryList().SelectMany(c => c.Products), p => Assert.Equal("", p.Price));
        }

        [Fact]
        public void LevelThreeRowBeforeAnyLevelTwoRowFails()
        {
            // Tools sets level 1, then "Drills" sits in column 3, a level-3 row with no level-2
            // row before it.
            string xlsx = Xlsx("Tools", "||Drills", "|||Drill|D1");
            var importer = Importer(xlsx, new TaskInfoInMemory(), "SYS_CATALOG_NAME1=column=1", "SYS_CATALOG_NAME3=column=3",
                "SYS_PRODUCT_NAME=column=4");

            // Assert.Throws requires the exact type, so the import must throw a plain Exception,
            // not a subclass.
            var ex = Assert.Throws<Exception>(() => importer.MainProcess(null, out object dummy));

            Assert.Contains("Invalid sequence in categories", ex.Message);
            Assert.Contains("Level 3", ex.Message);
        }

        [Fact]
        public void OutlineModePlacesRowsByPathAndRulesMatchTheRowsOutlineLevel()
        {
            // Products are grouped (outline 1); the ungrouped "Loose" row does not match the rule.
            string xlsx = Xlsx("Tools|Hammers", ">||Hammer|H1", "Tools|Saws", ">||Saw|S1", "||Loose|X1",
                "Tools|Hammers", ">||Mallet|M1");
            var ti = new TaskInfoInMemory();
            // ";outline=1" limits the name rule to rows on outline level 1: the grouped rows give
            // products, and the ungrouped Loose row matches no rule.
            var importer = Importer(xlsx, ti, "SYS_CATALOG_NAME1=column=1", "SYS_CATALOG_NAME2=column=2",
                "SYS_PRODUCT_NAME=column=3;outline=1", "SYS_PRODUCT_SKU=column=4");
            // In outline mode each category row sets the whole path, so the second "Tools|Hammers"
            // row reuses that category and Mallet joins Hammer.
            importer.TemplateSettings.OutlineUse = true;

            Category root = Run(importer);

            // The two "Tools" rows give one Tools category.
            Assert.Equal(new[] { "Unknown", "Tools" }, root.SubCategories.Select(c => c.Name));
            Assert.Equal("H1:Hammer,M1:Mallet", Products(root, "Tools->Hammers"));
            Assert.Equal("S1:Saw", Products(root, "Tools->Saws"));
            // IDs continue after the largest one in the tree (Unknown's 9999).
            Assert.Equal(new[] { "10000", "10001", "10002" },
                new[] { "Tools", "Tools->Hammers", "Tools->Saws" }.Select(p => root.FindCategoryByPath(p).ID));
            // The Loose row, matched by no rule, is reported in the log.
            Assert.Contains("Unknown row", ti.Log);
        }

        [Fact]
        public void TreeFileNameNotInTreeIsLoggedAndAddedUnderRoot()
        {
            string tree = Path.Combine(CacheAndUtilTests.TempDir(), "shop.grabCatalog");
            // Each line of the tree file is a path, a tab, then an id; the stored ids replace
            // generated ones for the categories that match.
            File.WriteAllLines(tree, new[] { "Tools->Hammers\t500", "Tools->Saws\t501" });
            // Plants is missing from the tree file; Saws is in it but has no rows, so it exists
            // and is empty.
            string xlsx = Xlsx("Tools", "|Hammers", "||Hammer|H1", "Plants", "||Rose|R1");
            var ti = new TaskInfoInMemory();
            var importer = Importer(xlsx, ti);
            importer.TemplateSettings.TreeUse = true;
            importer.TemplateSettings.TreeFile = tree;

            Category root = Run(importer);

            Assert.Equal("500", root.FindCategoryByPath("Tools->Hammers").ID);
            Assert.Equal("H1:Hammer", Products(root, "Tools->Hammers"));
            Assert.Empty(root.FindCategoryByPath("Tools->Saws").Products);
            // The category missing from the tree file is still created, directly under root, with
            // its product.
            Assert.Equal("R1:Rose", Products(root, "Plants"));
            Assert.Contains("Did not find Category 'Plants' in TreeFile.", ti.Log);
        }

        [Fact]
        public void ScriptChangesProductsAndABrokenScriptIsLoggedAndSkipped()
        {
            string[] rows = { "Tools", "|Hammers", "||Hammer|H1" };
            var importer = Importer(Xlsx(rows), new TaskInfoInMemory());
            // The script is C# source built during the run; RunProduct gets each product with its
            // category, and here it puts the category name in front of the product name.
            importer.TemplateSettings.Script = "using CyteBex; public class CustomScript : CustomScriptBase { "
                + "public override void RunProduct(RunProductScriptParameters p) { p.Product.Name = p.Category.Name + \": \" + p.Product.Name; } }";

            Assert.Equal("H1:Hammers: Hammer", Products(Run(importer), "Tools->Hammers"));

            var ti = new TaskInfoInMemory();
            importer = Importer(Xlsx(rows), ti);
            // NoSuchBase is not defined, so the script cannot load; the import goes on without it
            // and logs under [LoadCustomScript].
            importer.TemplateSettings.Script = "public class CustomScript : NoSuchBase { }";

            Assert.Equal("H1:Hammer", Products(Run(importer), "Tools->Hammers"));
            Assert.Contains("[LoadCustomScript]", ti.Log);
        }

        [Fact]
        public void RunWithoutExcelFileEndsWithItsErrorInTheLog()
        {
            var ti = new TaskInfoInMemory();
            // An empty workbook path.
            var importer = Importer("", ti);

            // WaitEnd blocks until the run has ended, so the log is complete before it is read.
            importer.Run();
            importer.WaitEnd();
            Environment.ExitCode = 0; // the failed run set the process exit code

            Assert.Contains("Excel file not found", ti.Log);
            // The missing file stops the run before conversion begins, so the start message never
            // appears.
            Assert.DoesNotContain("Convertion started", ti.Log);
        }
    }
}
