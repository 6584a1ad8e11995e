using System;
using SQLite;

namespace CatalogLoader
{
    /// <summary>
    /// The embedded database of a .clp file (SQLite): table ClpCategory holds the tree (Parent 0
    /// is the root), table ClpProduct the products with their attributes as stored by
    /// AttributableItem.Save.
    /// </summary>
    public class EmbProviderSql
    {
        [Table("ClpCategory")]
        internal class CategoryRow
        {
            [PrimaryKey, AutoIncrement] public long Id { get; set; }
            [Indexed] public long Parent { get; set; }
            public string CategoryId { get; set; }
            public string Name { get; set; }
            public int Level { get; set; }
            public byte[] Attributes { get; set; }
        }

        [Table("ClpProduct")]
        internal class ProductRow
        {
            [PrimaryKey, AutoIncrement] public long Id { get; set; }
            [Indexed] public long Category { get; set; }
            [Indexed] public string Sku { get; set; }
            public byte[] Attributes { get; set; }
        }

        public string ClpFile { get; set; }

        /// <summary>
        /// Opens the file, creating it and the tables when missing. Returns false with the error
        /// text when the file cannot be opened.
        /// </summary>
        public bool Init(out string errorMessage)
        {
            errorMessage = "";
            try
            {
                using (var db = Open())
                {
                    db.CreateTable<CategoryRow>();
                    db.CreateTable<ProductRow>();
                }
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return false;
            }
        }

        internal SQLiteConnection Open()
        {
            return new SQLiteConnection(ClpFile);
        }
    }
}
