/*
 * Maps the in-memory Category/Product tree to the two tables of a .clp file and back.
 * CategoryTreeLoad rebuilds the tree through an id-to-category map keyed by row id, where key 0
 * stands for the root. The save path and the updater share CategoryInsert, ProductInsert and
 * ProductUpdate, which take an open connection so callers can group them in one transaction. After
 * an insert, the generated row id is stored in IdClpDb, and later inserts use it as the parent or
 * category reference. That is why parents must be written before their children and products.
 */
using System.Collections.Generic;
using System.Linq;
using CyteBex;
using SQLite;
using CategoryRow = CatalogLoader.EmbProviderSql.CategoryRow;
using ProductRow = CatalogLoader.EmbProviderSql.ProductRow;

namespace CatalogLoader
{
    /// <summary>
    /// Reads and writes the category tree and its products in the .clp of Provider.
    /// </summary>
    public class CategoryProviderInDb
    {
        /// <summary>
        /// Must be set before any call; each method opens its own connection from it or uses the
        /// one passed in.
        /// </summary>
        public EmbProviderSql Provider { get; set; }

        /// <summary>
        /// The whole tree with its products. A row whose parent is missing is put under the root.
        /// </summary>
        public Category CategoryTreeLoad()
        {
            var root = Category.CreateRootCategory();
            // Row column value 0 means "under the root", so the root is pre-seeded under key 0.
            var id2Category = new Dictionary<long, Category>() { { 0, root } };
            using (var db = Provider.Open())
            {
                var rows = db.Table<CategoryRow>().OrderBy(r => r.Id).ToList();
                foreach (var row in rows)
                {
                    // Null text columns become empty strings; IdClpDb keeps the row id so later
                    // updates find the row.
                    var c = new Category() { ID = row.CategoryId ?? "", Name = row.Name ?? "", IdClpDb = row.Id };
                    AttributableItem.Load(row.Attributes, c);
                    id2Category[row.Id] = c;
                }
                // Parents are stored before their children, so ordering by Id keeps levels right.
                foreach (var row in rows)
                {
                    Category parent;
                    // A row naming itself as parent is also put under the root, so it never
                    // becomes its own child.
                    if (row.Parent == row.Id || !id2Category.TryGetValue(row.Parent, out parent))
                        parent = root;
                    // The stored Level column is not read; AddCategory recomputes the level from
                    // the parent.
                    parent.AddCategory(id2Category[row.Id]);
                }

                foreach (var row in db.Table<ProductRow>().OrderBy(r => r.Id))
                {
                    var p = new Product() { IdClpDb = row.Id };
                    AttributableItem.Load(row.Attributes, p);
                    Category c;
                    // Products with category 0 or an unknown category id end up on the root.
                    if (!id2Category.TryGetValue(row.Category, out c))
                        c = root;
                    c.ProductsAdd(p);
                }
            }
            return root;
        }

        /// <summary>
        /// Adds the categories below root and all products to the database. ti may be null.
        /// </summary>
        public void CategoryTreeSave(Category root, TaskInfo ti)
        {
            int products = 0;
            // The depth-first list starts with root and puts each parent before its children, so a
            // parent's IdClpDb is set before its children are inserted.
            var categories = root.GetCategoryList();
            using (var db = Provider.Open())
            {
                db.RunInTransaction(() =>
                {
                    foreach (var c in categories)
                    {
                        // The root itself gets no row; its direct children and its own products
                        // reference 0 instead.
                        if (c != root)
                            CategoryInsert(db, c, c.Parent == root ? 0 : c.Parent.IdClpDb);
                        foreach (var p in c.Products)
                            ProductInsert(db, p, c == root ? 0 : c.IdClpDb);
                        products += c.Products.Count;
                    }
                });
            }
            // Count - 1 leaves the unstored root out of the category total.
            ti?.AddLogInfo(string.Format("Saved to {0}: {1} categories, {2} products", Provider.ClpFile, categories.Count - 1, products));
        }

        internal void CategoryInsert(SQLiteConnection db, Category c, long parentIdClpDb)
        {
            var row = new CategoryRow() { Parent = parentIdClpDb, CategoryId = c.ID, Name = c.Name, Level = c.Level, Attributes = c.Save() };
            db.Insert(row);
            // Insert fills the auto-increment Id into row, and copying it here is what lets
            // children and products reference this category.
            c.IdClpDb = row.Id;
        }

        internal void ProductInsert(SQLiteConnection db, Product p, long categoryIdClpDb)
        {
            p.UrlsSave();
            var row = new ProductRow() { Category = categoryIdClpDb, Sku = p.Art, Attributes = p.Save() };
            db.Insert(row);
            p.IdClpDb = row.Id;
        }

        internal void ProductUpdate(SQLiteConnection db, Product p)
        {
            p.UrlsSave();
            // Only Sku and Attributes are rewritten, so the product keeps its category; p.IdClpDb
            // must come from a load or insert for a row to match.
            db.Execute("UPDATE ClpProduct SET Sku = ?, Attributes = ? WHERE Id = ?", p.Art, p.Save(), p.IdClpDb);
        }
    }
}
