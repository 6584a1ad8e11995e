/*
 * Writes Category trees to SQLite .clp files in a per-instance temp folder and reads them back to
 * check the round trip and ClpFileUpdate. ClpWrite saves a tree built in memory, and ClpRead loads
 * it through a freshly initialised embedded provider. Update runs ExcelImporter.ClpFileUpdate with
 * a TaskInfo that logs to its own file and returns that log's text, so a test can check both the
 * resulting tree and the counts it reports. The last two tests use no file and cover the Category
 * path, lookup and id rules and the Product price, image, attribute and combination helpers.
 */
using System;
using System.IO;
using System.Linq;
using CatalogLoader;
using CyteBex;
using DataConvertor.ExcelImporter;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The .clp file (SQLite): writing a tree, reading it back, updating one clp from another,
    /// and the Category and Product rules the import and the product view rest on.
    /// </summary>
    public class ClpTests : IDisposable
    {
        /// <summary>
        /// A GUID-named folder per instance; xUnit creates a new instance for each test, so files
        /// of different tests never share a path.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "clp_" + Guid.NewGuid().ToString("N"));

        public ClpTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // A recursive delete can throw IOException while a file in the folder is still in use;
            // swallowing it keeps cleanup from failing a test that passed.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        static Product NewProduct(string sku, string name, string price)
        {
            var p = new Product();
            p.Art = sku;
            p.Name = name;
            p.Price = price;
            return p;
        }

        string ClpWrite(string name, Category root)
        {
            string file = Path.Combine(_dir, name + ".clp");
            // The third argument is null; the tests rely on this call creating the file, or
            // replacing one already at the path.
            DatabaseConverterHelper.ConvertCategory2Clp(root, file, null);
            return file;
        }

        static Category ClpRead(string file)
        {
            var provider = ProjectHelper.CreateNewEmbProviderSql();
            provider.ClpFile = file;
            string error;
            // Init reports failure through its out string, which becomes the assertion message, so
            // a bad file fails here rather than inside CategoryTreeLoad.
            Assert.True(provider.Init(out error), error);
            return new CategoryProviderInDb() { Provider = provider }.CategoryTreeLoad();
        }

        static Product[] AllProducts(Category root)
        {
            // GetCategoryList includes the root itself (other tests skip or subtract one for it),
            // so products on the root would be counted too.
            return root.GetCategoryList().SelectMany(c => c.Products).ToArray();
        }

        string Update(string target, string newClp)
        {
            // A new GUID-named log file per call, so the returned text holds only this update's
            // lines.
            var ti = new TaskInfo(Path.Combine(_dir, Guid.NewGuid().ToString("N") + ".log"));
            ExcelImporter.ClpFileUpdate(ti, target, newClp);
            return File.ReadAllText(ti.LogFileNameCustom);
        }

        [Fact]
        public void ClpFileUpdate_BringsTargetUpToDateFromNewClp()
        {
            var oldRoot = Category.CreateRootCategory();
            var unknown = oldRoot.AddCategory("Unknown");
            unknown.ID = "9999";
            unknown.ProductsAdd(NewProduct("A1", "Old name", "10"));
            string target = ClpWrite("target", oldRoot);

            // The new tree renames and reprices A1 and adds B2 under a two-level path, which is
            // why the log expects 2 categories added (Tools and Saws), 1 product added and 1
            // changed.
            var newRoot = Category.CreateRootCategory();
            newRoot.AddCategory("Unknown").ProductsAdd(NewProduct("A1", "New name", "12.5"));
            var saws = newRoot.CreateSubcategoriesFromString("Tools->Saws");
            saws.ID = "7";
            saws.ProductsAdd(NewProduct("B2", "Saw", "30"));
            string log = Update(target, ClpWrite("new", newRoot));

            var result = ClpRead(target);
            var a1 = AllProducts(result).Single(p => p.Art == "A1");
            // A1 stays in the target's Unknown category, matched by name, while taking the new
            // name and price.
            Assert.Equal(new[] { "New name", "12.5", "Unknown" }, new[] { a1.Name, a1.Price, a1.Category.Name });
            var b2 = AllProducts(result).Single(p => p.Art == "B2");
            Assert.Equal("Tools->Saws", b2.Category.GetFullName());
            Assert.Equal("7", b2.Category.ID);
            // Exactly two products: A1 was updated in place, not added a second time.
            Assert.Equal(2, AllProducts(result).Length);
            Assert.Contains("2 categories added, 1 products added, 1 changed, 0 unchanged", log);
        }

        [Fact]
        public void ClpFileUpdate_KeepsUnchangedProducts_IgnoresEmptyNewClp_CreatesMissingTarget()
        {
            // An unchanged product is not rewritten and keeps the attributes only the target has.
            var targetRoot = Category.CreateRootCategory();
            var kept = NewProduct("A1", "Same", "10");
            kept.SetAttributeValue("LOCAL_NOTE", "mine");
            targetRoot.AddCategory("Unknown").ProductsAdd(kept);
            string target = ClpWrite("target", targetRoot);
            // The stored id is read before the update and compared after it, to show the unchanged
            // product was not rewritten.
            long idBefore = AllProducts(ClpRead(target)).Single().IdClpDb;

            var newRoot = Category.CreateRootCategory();
            newRoot.AddCategory("Unknown").ProductsAdd(NewProduct("A1", "Same", "10"));
            string log = Update(target, ClpWrite("same", newRoot));
            Assert.Contains("0 categories added, 0 products added, 0 changed, 1 unchanged", log);
            var a1 = AllProducts(ClpRead(target)).Single();
            Assert.Equal(new[] { "mine", "Same" }, new[] { a1.GetAttributeValue("LOCAL_NOTE"), a1.Name });
            Assert.Equal(idBefore, a1.IdClpDb);

            // An empty new clp (even a file that does not exist yet) changes nothing.
            Update(target, ClpWrite("empty", Category.CreateRootCategory()));
            // A new-clp path with no file behind it is treated like an empty tree, not as an
            // error.
            Update(target, Path.Combine(_dir, "missing_new.clp"));
            var after = ClpRead(target);
            // Minus one for the root: only Unknown is left, so neither empty source removed or
            // added anything.
            Assert.Equal(1, after.GetCategoryList().Count - 1);
            Assert.Equal("Same", AllProducts(after).Single().Name);

            // A missing target file is created holding the new tree.
            string created = Path.Combine(_dir, "created.clp");
            // The existing target serves as the new clp here, so its tree is copied into a file
            // that did not exist.
            Update(created, target);
            var c = ClpRead(created);
            Assert.Equal("Unknown", AllProducts(c).Single().Category.Name);
        }

        [Fact]
        public void ConvertCategory2Clp_RoundTripsNestedTreeAndReplacesFile()
        {
            var root = Category.CreateRootCategory();
            var unknown = root.AddCategory("Unknown");
            unknown.ID = "9999";
            unknown.ProductsAdd(NewProduct("U1", "Loose", ""));
            var c = root.CreateSubcategoriesFromString("Garden->Tools->Hand");
            c.ID = "3";
            var p = NewProduct("H1", "Spade", "19.90");
            p.UrlsOfExternalProduct.Add("http://127.0.0.1/spade");
            c.ProductsAdd(p);
            c.ProductsAdd(NewProduct("H2", "Rake", "7"));
            root.FindCategoryByPath("Garden").ProductsAdd(NewProduct("G1", "Hose", "5"));

            // An empty tree written under the same name first, so the second write must replace
            // the file rather than add to it.
            ClpWrite("tree", new Category());
            string file = ClpWrite("tree", root); // replaces the earlier file

            var back = ClpRead(file);
            // Skip(1) drops the root; the rest come back in the order they were added.
            Assert.Equal(new[] { "Unknown", "Garden", "Tools", "Hand" }, back.GetCategoryList().Skip(1).Select(x => x.Name));
            var hand = back.FindCategoryByPath("Garden->Tools->Hand");
            // Level counts from the root as 0, so Hand is 3, and its ID "3" survives the round
            // trip as text.
            Assert.Equal(new[] { 3, 3 }, new[] { hand.Level, int.Parse(hand.ID) });
            Assert.Equal(new[] { "H1 Spade 19.90", "H2 Rake 7" }, hand.Products.Select(x => x.Art + " " + x.Name + " " + x.Price));
            // The URL added to UrlsOfExternalProduct comes back as the UrlsExtra string.
            Assert.Equal("http://127.0.0.1/spade", hand.Products[0].UrlsExtra);
            // A product read back points at the very Category object that lists it.
            Assert.Same(hand, hand.Products[0].Category);
            Assert.Equal("G1", back.FindCategoryByPath("Garden").Products.Single().Art);
            Assert.Equal("9999", back.FindCategoryByName("Unknown").ID);
            Assert.Equal(4, AllProducts(back).Length);
        }

        [Fact]
        public void Category_PathsNamesAndIds()
        {
            var root = Category.CreateRootCategory();
            var b = root.CreateSubcategoriesFromString("A->B");
            // Creating an existing path again returns the same node instead of a sibling.
            Assert.Same(b, root.CreateSubcategoriesFromString("A->B"));
            var c = root.CreateSubcategoriesFromString("A->B->C");
            Assert.Same(b, c.Parent);
            Assert.Equal(3, c.Level);
            // Root has a single child A despite three path creations through it.
            Assert.Single(root.SubCategories);
            Assert.Equal("A->B->C", c.GetFullName());
            Assert.Same(c, root.FindCategoryByPath("A->B->C"));
            Assert.Null(root.FindCategoryByPath("A->C"));
            // Paths are resolved from the root, so B, which sits under A, is not found by path,
            // while FindCategoryByName searches the whole tree.
            Assert.Null(root.FindCategoryByPath("B"));
            Assert.Same(c, root.FindCategoryByName("C"));
            Assert.Null(root.FindCategoryByName("D"));

            // With no numeric ids set, the first free id is 1.
            Assert.Equal(1, root.GetUniqCategoryId());
            b.ID = "41";
            c.ID = "x7";
            root.AddCategory("Unknown").ID = "9";
            // The non-numeric x7 is skipped; the highest number among 41 and 9 is 41, so the next
            // free id is 41 + 1 = 42.
            Assert.Equal(42, root.GetUniqCategoryId());
        }

        [Fact]
        public void Product_ImagesParametersAndCombinations()
        {
            var p = NewProduct("P1", "Shirt", "abc");
            Assert.False(p.PriceIsOk);
            // A space as group separator and a comma as decimal mark are accepted, giving 1234.5.
            p.Price = "1 234,5";
            Assert.True(p.PriceIsOk);
            Assert.Equal(1234.5, p.PriceDoubleUnsafe);

            p.ImageAdd("u1", "one");
            p.ImageAdd("u2", "two");
            // Index 2 follows u1 (0) and u2 (1); setting that attribute directly adds a third
            // image with no description, counted by ImagesCount.
            p.SetAttributeValue(AttributableItem.ImageAttributeGet(2, true), "u3");
            Assert.Equal(3, p.ImagesCount);
            // Removing index 0 shifts the rest down, as the next assertion shows.
            p.ImageRemove(0);
            Assert.Equal(new[] { "u2=two", "u3=" }, p.ImagesGet().Select(kv => kv.Key + "=" + kv.Value));

            p.AddDynamicAttribute("Color", "red");
            p.AddDynamicAttribute("Size", "");
            // GetDynamicAttributes maps the display name to the attribute key that
            // GetAttributeValue takes.
            Assert.Equal("red", p.GetAttributeValue(p.GetDynamicAttributes()["Color"]));
            Assert.Equal(2, p.GetDynamicAttributes().Count);

            var cmb = new Combination();
            cmb.Art = "P1-S";
            cmb.AddDynamicAttribute("Size", "S");
            p.CombinationsAdd(new[] { cmb, new Combination() { Art = "P1-M" } }.ToList());
            // Clearing the product's dynamic attributes leaves its combinations and their own
            // attributes in place.
            p.DynamicAttributesClear();
            Assert.Empty(p.GetDynamicAttributes());
            // Combinations are read with the CNT_CMB_VALUE and CNT_CMB_NEXT constants and come
            // back in the order they were added.
            var list = p.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT);
            Assert.Equal(new[] { "P1-S", "P1-M" }, list.Select(x => x.Art));
            Assert.Equal("S", list[0].GetAttributeValue(list[0].GetDynamicAttributes()["Size"]));
            p.CombinationsRemove();
            Assert.Empty(p.CombinationsGet(Product.CNT_CMB_VALUE, Product.CNT_CMB_NEXT));
        }
    }
}
