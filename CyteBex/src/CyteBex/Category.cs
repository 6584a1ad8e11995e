using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CyteBex
{
    /// <summary>
    /// A node of the catalog tree. The root made by CreateRootCategory has Level 0, no name and
    /// no parent; paths ("A->B") start below it.
    /// </summary>
    public class Category : AttributableItem
    {
        public const string CNT_PATH_DELIMITER = "->";

        public string ID { get; set; } = "";
        public string Name { get; set; } = "";
        public int Level { get; set; }
        public bool IsDownloadable { get; set; }
        public List<string> SourceUrls { get; } = new List<string>();

        public Category Parent { get; private set; }
        public List<Category> SubCategories { get; } = new List<Category>();
        public List<Product> Products { get; } = new List<Product>();

        /// <summary>
        /// Row id inside the .clp database, 0 while the category is not stored.
        /// </summary>
        internal long IdClpDb;

        public static Category CreateRootCategory()
        {
            return new Category();
        }

        public Category AddCategory(string name)
        {
            return AddCategory(new Category() { Name = name });
        }

        public Category AddCategory(Category child)
        {
            child.Parent = this;
            child.Level = Level + 1;
            SubCategories.Add(child);
            return child;
        }

        public void ProductsAdd(Product product)
        {
            product.Category = this;
            Products.Add(product);
        }

        public void ProductsAdd(List<Product> products)
        {
            foreach (var p in products)
                ProductsAdd(p);
        }

        /// <summary>
        /// Path below this category, e.g. "A->B"; null when a step is missing.
        /// </summary>
        public Category FindCategoryByPath(string path)
        {
            Category c = this;
            foreach (string name in UtilSmall.GetParts(path, CNT_PATH_DELIMITER))
            {
                c = c.SubCategories.FirstOrDefault(s => s.Name == name);
                if (c == null)
                    return null;
            }
            return c;
        }

        /// <summary>
        /// Creates each missing step of the path and returns the last one.
        /// </summary>
        public Category CreateSubcategoriesFromString(string path)
        {
            Category c = this;
            foreach (string name in UtilSmall.GetParts(path, CNT_PATH_DELIMITER))
                c = c.SubCategories.FirstOrDefault(s => s.Name == name) ?? c.AddCategory(name);
            return c;
        }

        /// <summary>
        /// First match in the subtree below this category, searched depth first.
        /// </summary>
        public Category FindCategoryByName(string name)
        {
            return GetCategoryList().Skip(1).FirstOrDefault(c => c.Name == name);
        }

        /// <summary>
        /// This category followed by all its descendants, depth first.
        /// </summary>
        public List<Category> GetCategoryList()
        {
            var result = new List<Category>() { this };
            foreach (var sub in SubCategories)
                result.AddRange(sub.GetCategoryList());
            return result;
        }

        /// <summary>
        /// Largest numeric ID in the tree plus one (1 when there is none).
        /// </summary>
        public long GetUniqCategoryId()
        {
            long max = 0;
            foreach (var c in GetCategoryList())
            {
                long id;
                if (long.TryParse(c.ID, out id) && id > max)
                    max = id;
            }
            return max + 1;
        }

        /// <summary>
        /// Names from below the root down to this one, e.g. "A->B->C".
        /// </summary>
        public string GetFullName()
        {
            if (Parent == null || Parent.Parent == null)
                return Name;
            return Parent.GetFullName() + CNT_PATH_DELIMITER + Name;
        }

        /// <summary>
        /// One line per category, the prefix repeated once per level.
        /// </summary>
        public string DumpTree(string prefix, object unused)
        {
            var sb = new StringBuilder();
            foreach (var c in GetCategoryList())
                sb.AppendLine(string.Concat(Enumerable.Repeat(prefix, c.Level)) + " " + c.ToString() + ", products: " + c.Products.Count);
            return sb.ToString();
        }

        /// <summary>
        /// A .grabCatalog file is text: one category path per line ("A->B->C"), optionally
        /// followed by a tab and the category ID. Categories without an ID get a new one.
        /// </summary>
        public static Category LoadAsGrabCatalog(string file, out string viewIsUsed)
        {
            viewIsUsed = "";
            var root = CreateRootCategory();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (string.IsNullOrWhiteSpace(parts[0]))
                    continue;
                var c = root.CreateSubcategoriesFromString(parts[0].Trim());
                if (parts.Length > 1)
                    c.ID = parts[1].Trim();
            }
            foreach (var c in root.GetCategoryList().Skip(1).Where(c => c.ID.Length == 0))
                c.ID = root.GetUniqCategoryId().ToString();
            return root;
        }

        public override string ToString()
        {
            return string.Format("{0} (ID={1}, Level={2})", Name, ID, Level);
        }
    }
}
