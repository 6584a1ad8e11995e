using System.Collections.Generic;
using SQLite;

namespace PriceMatrix
{
    /// <summary>
    /// One category of a price; the tree lives in SubCategories, linked by ParentId.
    /// </summary>
    public class Category
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int PriceId { get; set; }

        public int ParentId { get; set; }

        public string Name { get; set; }

        [Ignore]
        public List<Category> SubCategories { get; set; } = new List<Category>();

        /// <summary>
        /// An in-memory root (Id 0, not stored), so top-level rows carry ParentId 0.
        /// </summary>
        public static Category CreateRootCategory()
        {
            return new Category() { Name = "!ROOT_NODE!ROOT_NODE" };
        }

        /// <summary>
        /// Looks among the direct children only, by exact name.
        /// </summary>
        public bool HasSubCategory(string name, out Category child)
        {
            child = SubCategories.Find(c => c.Name == name);
            return child != null;
        }

        /// <summary>
        /// Links the child to this category in memory and returns it; nothing is saved.
        /// </summary>
        public Category AddCategory(Category child)
        {
            child.ParentId = Id;
            SubCategories.Add(child);
            return child;
        }
    }
}
