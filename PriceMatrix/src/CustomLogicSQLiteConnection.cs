using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriceMatrix
{
    /// <summary>
    /// Helper class for Sqlite database which allow to load categories structure
    /// including sub categorties 
    /// </summary>
    public class CustomLogicSQLiteConnection : SQLiteConnection
    {
        /// <summary>
        /// Passes arguments the the base class.
        /// </summary>
        public CustomLogicSQLiteConnection(string databasePath, bool storeDateTimeAsTicks = false) : base(databasePath, storeDateTimeAsTicks)
        {
        }

        /// <summary>
        /// Method which loads the root category of particular price.
        /// </summary>
        public Category LoadCategory(int priceId)
        {
            // Used as the root if no stored row has the root marker name. Only rows whose ParentId
            // matches its Id get attached.
            Category rootCat = Category.CreateRootCategory();

            // Load each categoriy from DB as flat list
            var table = Table<Category>().Where(v => v.PriceId == priceId);
            // Rows are grouped by ParentId so each parent finds its children with one lookup
            // instead of rescanning the table.
            var idParent2Row = new Dictionary<int, List<Category>>();
            foreach (Category item in table)
            {
                int parentId = item.ParentId;
                if (!idParent2Row.ContainsKey(parentId))
                    idParent2Row[parentId] = new List<Category>();

                idParent2Row[parentId].Add(item);  // Add child to parent

                // If several rows have the marker name, the last one read becomes the root.
                if (item.Name.ToString() == "!ROOT_NODE!ROOT_NODE")
                    rootCat = item; // this is our root
            }

            // Recursively construct sub-category structure from this list
            LoadCategoriesForCat(rootCat, idParent2Row);

            return rootCat;
        }

        /// <summary>
        /// *_PriceList.xml files can have no Category elements at all, so categories
        /// can be loaded only from Offers, where category data is stored as full path
        /// </summary>
        public Category CategoriesConstructFromString(Category root, int priceId, string strCatFullPath)
        {
            // "A->B->C" gives A, B, C. Empty segments such as "A->->B" are dropped. An empty path
            // returns root and inserts nothing.
            string[] parts = strCatFullPath.Split(new string[] { "->" },
                                                  StringSplitOptions.RemoveEmptyEntries);

            Category parentCat = root;
            for (int i = 0; i < parts.Length; i++)
            {
                // Path separators don't neccezasrly match the structure of categories stored in DB!
                // i.e categories that are ready in DB should get precedence
                Category child;
                // A child with the same name is reused, so repeating a path inserts nothing new.
                if (!parentCat.HasSubCategory(parts[i], out child))
                {
                    child = parentCat.AddCategory(new Category() { PriceId = priceId, Name = parts[i] });
                    // Saved one level at a time, so each parent is inserted before its child.
                    Insert(child);
                }
                parentCat = child;

            }

            return parentCat;  // return deepest node cat
        }

        /// <summary>
        /// Recursion which build tree of Categories 
        /// if adds childs to their parent
        /// </summary>
        void LoadCategoriesForCat(Category category, Dictionary<int, List<Category>> idParent2Row)
        {
            // Leaf categories have no entry in the map.
            if (idParent2Row.ContainsKey(category.Id))
                foreach (Category item in idParent2Row[category.Id])
                {
                    category.AddCategory(item);
                }

            // This runs after attaching, so the children just added are also visited. Recursion
            // depth equals tree depth.
            foreach (Category item in category.SubCategories)
            {
                LoadCategoriesForCat(item, idParent2Row);
            }
        }

      
    }
}
