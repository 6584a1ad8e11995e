/*
 * Integration tests for the price-matrix database layer, run against a real database file in a
 * fresh temp folder per test. The constructor points the process-wide "DataDirectory" value at
 * that folder and then calls DbHelper.Init, so the static connection opens there. Dispose closes
 * the connection before it restores the old value and deletes the folder. The tests go through
 * that shared connection to check reopening with backup and indexes, building category paths from
 * "->" strings, the DbCacheHelper and ManufacturerHelper lookups that find or create rows, and the
 * conversion of column letters by ColumnExtractorInfo.
 */
using System;
using System.IO;
using System.Linq;
using PriceMatrix;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DbHelper holds one static connection and the data folder comes from the process-wide
    /// "DataDirectory" value, so these tests run alone and restore it afterwards.
    /// </summary>
    [CollectionDefinition("PriceMatrixDb", DisableParallelization = true)]
    public class PriceMatrixDbCollection { }

    [Collection("PriceMatrixDb")]
    public class PriceMatrixTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder; the "N"
        /// format writes the GUID without hyphens.
        /// </summary>
        readonly string _dir = Path.Combine(Path.GetTempPath(), "pm_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read before the constructor overwrites it, so Dispose can put back whatever the process
        /// had, null included.
        /// </summary>
        readonly object _oldDataDirectory = AppDomain.CurrentDomain.GetData("DataDirectory");

        public PriceMatrixTests()
        {
            // Set before Init, because Init takes the database folder from this value; the reopen
            // test expects the file at _dir\pricematrix10.db.
            AppDomain.CurrentDomain.SetData("DataDirectory", _dir);
            // DbFilePathCustom is static, so a value left by an earlier test would carry over;
            // cleared here so the expected path under _dir holds.
            DbHelper.DbFilePathCustom = "";
            DbHelper.Init();
        }

        public void Dispose()
        {
            // Closes the shared connection before its folder is deleted and before the next test's
            // Init opens a new one.
            DbHelper.Db.Close();
            AppDomain.CurrentDomain.SetData("DataDirectory", _oldDataDirectory);
            // Recursive, so the Backup subfolder made on reopen goes too.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// Inserts an empty Price row; the tests rely on Insert setting its Id and use that Id to
        /// tie categories, products and caches to one price.
        /// </summary>
        static Price NewPrice()
        {
            var price = new Price();
            DbHelper.Db.Insert(price);
            return price;
        }

        [Fact]
        public void DatabaseOpenedTwiceKeepsRowsAndLeavesOneBackup()
        {
            Assert.Equal(Path.Combine(_dir, "pricematrix10.db"), DbHelper.DbFilePath);
            DbHelper.Db.Insert(new Manufacturer() { Name = "Acme" });
            DbHelper.Db.Close();

            // Init on an existing file is the reopen case: the row must survive and exactly one
            // file must appear in Backup.
            DbHelper.Init();

            Assert.Equal("Acme", DbHelper.Db.Table<Manufacturer>().Single().Name);
            Assert.Single(Directory.GetFiles(Path.Combine(_dir, "Backup")));
            // Both indexes are expected after the second Init too, so opening a database that
            // already has them must neither fail nor drop them.
            Assert.True(DbHelper.IndexExists("Product2Category", "idx_product_category"));
            Assert.True(DbHelper.IndexExists("Product2Category", "idx_product_category_price"));
        }

        [Fact]
        public void PathBuiltAndTreeLoadedBackNested()
        {
            Price price = NewPrice(), other = NewPrice();
            // A category under another price is stored first, so LoadCategory(price.Id) below must
            // leave it out.
            DbHelper.Db.CategoriesConstructFromString(Category.CreateRootCategory(), other.Id, "Other");

            // Each "->" segment becomes one nested level; the returned category is the deepest
            // one, C.
            Category deepest = DbHelper.Db.CategoriesConstructFromString(DbHelper.Db.LoadCategory(price.Id), price.Id, "A->B->C");

            // Reloaded instead of reusing the objects above, so the nesting checked next comes
            // from the stored ParentId links.
            Category root = DbHelper.Db.LoadCategory(price.Id);
            Category a = Assert.Single(root.SubCategories);
            Category b = Assert.Single(a.SubCategories);
            Category c = Assert.Single(b.SubCategories);
            Assert.Equal(new[] { "A", "B", "C" }, new[] { a.Name, b.Name, c.Name });
            Assert.Equal(deepest.Id, c.Id);
            Assert.Equal(b.Id, c.ParentId);
            Assert.Empty(c.SubCategories);
        }

        [Fact]
        public void FeatureAndAttributeCreatedOnceAndFoundAfterNewInit()
        {
            // A feature row without a name row puts feature ids ahead of feature_lang's.
            DbHelper.Db.Insert(new feature());
            Price price = NewPrice();
            // Each helper is built for one price, and Init runs before any lookup.
            var cache = new DbCacheHelper(price);
            cache.Init();
            // Each *Get call returns an existing id or creates the row, so these four calls create
            // one feature, one value, one group and one attribute.
            int featureId = cache.FeatureIdGet("Color");
            int valueId = cache.FeatureValueIdGet(featureId, "Red");
            int groupId = cache.AttributeGroupIdGet("Size");
            int attributeId = cache.AttributeIdGet(groupId, "XL");

            // A second instance that starts from the database, so the lookups below show the rows
            // were stored and not only cached in memory.
            var again = new DbCacheHelper(price);
            again.Init();

            // Lookups ignore case and surrounding spaces: " color" and "RED " resolve to the ids
            // made for "Color" and "Red".
            Assert.Equal(featureId, again.FeatureIdGet(" color"));
            Assert.Equal(valueId, again.FeatureValueIdGet(featureId, "RED "));
            Assert.Equal(groupId, again.AttributeGroupIdGet("size"));
            Assert.Equal(attributeId, again.AttributeIdGet(groupId, " xl"));
            // Two features: the unnamed one from the start plus Color, with no duplicate from the
            // second cache.
            Assert.Equal(2, DbHelper.Db.Table<feature>().Count());
            Assert.Equal(1, DbHelper.Db.Table<feature_value>().Count());
            Assert.Equal(1, DbHelper.Db.Table<attribute_group>().Count());
            Assert.Equal(1, DbHelper.Db.Table<attribute>().Count());
            AttributesId2StringInfo info = again._id2AttributeInfo[attributeId];
            // The cached names are kept in normalised form, so the expected values pass through
            // Utils.NormalizeSku.
            Assert.Equal(new[] { "Size", "XL" }.Select(Utils.NormalizeSku), new[] { info.group_name, info.attribute_name });
        }

        [Fact]
        public void ManufacturersOfAPrice()
        {
            Price price = NewPrice(), other = NewPrice();
            var helper = new ManufacturerHelper();
            helper.Init();
            Manufacturer acme = helper.FindByNameOrCreate("Acme");
            // Names match without regard to case or surrounding spaces, and a match returns the
            // same instance, not a copy.
            Assert.Same(acme, helper.FindByNameOrCreate(" ACME "));
            // A whitespace-only name still yields a manufacturer row, counted among the three at
            // the end.
            Manufacturer blank = helper.FindByNameOrCreate("  ");
            Manufacturer foreign = helper.FindByNameOrCreate("Foreign");
            // The acme manufacturer is used twice, yet ManufacturersByPriceGet lists it once.
            foreach (var m in new[] { acme, acme, blank })
                DbHelper.Db.Insert(new Product() { PriceId = price.Id, ManufacturerId = m.Id });
            // This product belongs to the other price, so foreign must not be listed for price.
            DbHelper.Db.Insert(new Product() { PriceId = other.Id, ManufacturerId = foreign.Id });

            // Manufacturers added since Init are found by id too; the blank name is left out.
            Assert.Same(foreign, helper.FindById(foreign.Id));
            Assert.Equal(new[] { acme.Id }, helper.ManufacturersByPriceGet(price).Select(m => m.Id));

            var reloaded = new ManufacturerHelper();
            reloaded.Init();
            Assert.Equal("Acme", reloaded.FindByNameOrCreate("acme").Name);
            // Acme, the blank one and foreign: reloading and the lowercase lookup add no row.
            Assert.Equal(3, DbHelper.Db.Table<Manufacturer>().Count());
        }

        [Fact]
        public void EmptySegmentsDroppedAndRepeatedPathInsertsNothing()
        {
            Price price = NewPrice();
            Category root = DbHelper.Db.LoadCategory(price.Id);
            // Leading, trailing and doubled separators are dropped, so only A and B are built and
            // B is returned.
            Category b = DbHelper.Db.CategoriesConstructFromString(root, price.Id, "->A->->B->");
            // An empty path creates nothing and returns the given parent itself.
            Assert.Same(root, DbHelper.Db.CategoriesConstructFromString(root, price.Id, ""));

            // The same path on a freshly loaded tree finds the stored categories instead of
            // inserting new ones.
            Category again = DbHelper.Db.CategoriesConstructFromString(DbHelper.Db.LoadCategory(price.Id), price.Id, "A->B");

            Assert.Equal(b.Id, again.Id);
            // Only two rows exist in all, so neither a duplicate nor an empty-named category was
            // stored.
            Assert.Equal(new[] { "A", "B" }, DbHelper.Db.Table<Category>().OrderBy(c => c.Id).ToList().Select(c => c.Name));
        }

        [Fact]
        public void ColumnLettersTextAndBlank()
        {
            // Letters count from A = 1 in base 26: AA = 1*26 + 1 = 27, and "ab" = 1*26 + 2 = 28,
            // so lower case is accepted.
            Assert.Equal(1, new ColumnExtractorInfo("A").Index);
            Assert.Equal(26, new ColumnExtractorInfo("Z").Index);
            Assert.Equal(27, new ColumnExtractorInfo("AA").Index);
            Assert.Equal(28, new ColumnExtractorInfo("ab").Index);

            // Neither three letters nor a value starting with a quote is read as a column; both
            // are flagged as text.
            foreach (string text in new[] { "ABC", "\"A" })
                Assert.True(new ColumnExtractorInfo(text).IsText);
            // A leading '=' marks a formula, and GetColumnNumber gives -1 for a letter-and-digit
            // cell reference.
            Assert.True(new ColumnExtractorInfo("=A1").IsFormula);
            Assert.Equal(-1, Utils.GetColumnNumber("A1"));

            // Null, empty and whitespace-only input give Index -1, the same as no column.
            foreach (string blank in new[] { null, "", "   " })
                Assert.Equal(-1, new ColumnExtractorInfo(blank).Index);
        }
    }
}
