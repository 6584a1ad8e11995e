/*
 * Init must run before MainProcess, because it builds the target provider from HttpTunnelLink.
 * MainProcess first makes sure the target file and its tables exist, then loads both trees into
 * memory. It indexes the target's products by SKU and walks the new tree in one transaction on one
 * connection. Each category and product found there is matched against the in-memory target, and
 * only the differences are written through CategoryProviderInDb. Counts of what was added, changed
 * and unchanged are logged at the end.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CyteBex;

namespace CatalogLoader
{
    /// <summary>
    /// Brings the .clp named in m_webShopAccess.HttpTunnelLink up to date from the .clp of
    /// m_categoryProvider: missing categories (matched by full path) are added, products are
    /// matched by SKU, their changed attributes written and new products added. Nothing is
    /// deleted from the target. A missing target file is created.
    /// </summary>
    public class CatalogLoaderDbUpdater : Runnable
    {
        public WebShopAccessSettings m_webShopAccess = new WebShopAccessSettings();
        /// <summary>
        /// Provider of the new .clp.
        /// </summary>
        public CategoryProviderInDb m_categoryProvider = null;

        /// <summary>
        /// Set only by Init; MainProcess dereferences it, so calling it without Init throws.
        /// </summary>
        CategoryProviderInDb _target = null;

        public override string GetName()
        {
            return "Clp update";
        }

        public void Init()
        {
            EmbProviderSql provider = ProjectHelper.CreateNewEmbProviderSql();
            provider.ClpFile = m_webShopAccess.HttpTunnelLink;
            _target = new CategoryProviderInDb() { Provider = provider };
        }

        public override void MainProcess(object[] parameters, out object result)
        {
            base.MainProcess(parameters, out result);

            string errorMessage;
            // Init opens the file and creates ClpCategory and ClpProduct when they are missing, so
            // a new target file starts empty rather than failing here.
            if (!_target.Provider.Init(out errorMessage))
                throw new IOException(errorMessage);

            Category newRoot = m_categoryProvider.CategoryTreeLoad();
            Category targetRoot = _target.CategoryTreeLoad();
            // Target products with an empty SKU are never indexed, and when SKUs repeat the first
            // product in depth-first order wins.
            var sku2Product = new Dictionary<string, Product>();
            foreach (var p in targetRoot.GetCategoryList().SelectMany(c => c.Products).Where(p => p.Art.Length > 0))
                if (!sku2Product.ContainsKey(p.Art))
                    sku2Product[p.Art] = p;

            int categoriesAdded = 0, added = 0, changed = 0, unchanged = 0;
            // Every insert and update shares this transaction, so an exception part-way leaves the
            // database as it was before the run.
            using (var db = _target.Provider.Open())
            {
                db.RunInTransaction(() =>
                {
                    // Parents come before their children in this list.
                    foreach (var c in newRoot.GetCategoryList())
                    {
                        // Categories match by full path below the root, e.g.
                        // "Phones->Smartphones", so a renamed category counts as a new one.
                        Category t = targetRoot.FindCategoryByPath(c.GetFullName());
                        if (t == null)
                        {
                            // The parent is always found because the depth-first list puts parents
                            // first, and a missing parent was added to targetRoot on an earlier
                            // pass.
                            Category tParent = targetRoot.FindCategoryByPath(c.Parent.GetFullName());
                            t = tParent.AddCategory(c.Name);
                            t.Init(c);
                            // The source ID is kept only when it is non-empty and no target
                            // category has it; otherwise the largest numeric target ID plus one is
                            // used, e.g. target IDs "1", "5", "x" give "6".
                            bool idUsed = c.ID.Length == 0 || targetRoot.GetCategoryList().Any(x => x.ID == c.ID);
                            t.ID = idUsed ? targetRoot.GetUniqCategoryId().ToString() : c.ID;
                            // tParent's IdClpDb is already known, either from CategoryTreeLoad or
                            // from the CategoryInsert of an earlier pass; the root is stored as
                            // parent 0.
                            _target.CategoryInsert(db, t, tParent == targetRoot ? 0 : tParent.IdClpDb);
                            m_ti.AddLogInfo("Category added: " + t.GetFullName());
                            categoriesAdded++;
                        }

                        foreach (var p in c.Products)
                        {
                            Product tp;
                            if (p.Art.Length > 0 && sku2Product.TryGetValue(p.Art, out tp))
                            {
                                string v;
                                // A key counts as changed when it is missing from the target or
                                // has another value there; keys only the target has are kept.
                                // Example: source {Price:"209", Name:"X"} against target
                                // {Price:"199", Name:"X", Old:"y"} gives ["Price"].
                                var changedAttributes = p.Attributes.Where(kv => !tp.Attributes.TryGetValue(kv.Key, out v) || v != kv.Value)
                                    .Select(kv => kv.Key).ToList();
                                if (changedAttributes.Count == 0)
                                {
                                    unchanged++;
                                    continue;
                                }
                                foreach (string k in changedAttributes)
                                    tp.Attributes[k] = p.Attributes[k];
                                // Writes the whole merged attribute set of tp to its row by
                                // IdClpDb; its category stays as stored.
                                _target.ProductUpdate(db, tp);
                                m_ti.AddLogInfo("Product changed: " + tp + " (" + string.Join(", ", changedAttributes) + ")");
                                changed++;
                            }
                            else
                            {
                                // A product of the root lands in category 0, all others in the row
                                // of the matched or newly added target category.
                                _target.ProductInsert(db, p, t == targetRoot ? 0 : t.IdClpDb);
                                // Registering the new product makes a later source product with
                                // the same SKU update this row instead of inserting a second one.
                                if (p.Art.Length > 0)
                                    sku2Product[p.Art] = p;
                                m_ti.AddLogInfo("Product added: " + p + " -> " + t.GetFullName());
                                added++;
                            }
                        }
                    }
                });
            }

            m_ti.AddLogInfo(string.Format("{0} updated: {1} categories added, {2} products added, {3} changed, {4} unchanged",
                _target.Provider.ClpFile, categoriesAdded, added, changed, unchanged));
            FinishSuccessSet();
        }
    }
}
