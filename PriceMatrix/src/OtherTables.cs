/*
 * Declares seven sqlite-net tables, each holding only an auto-incremented integer Id primary key,
 * so each row is told apart solely by the value SQLite assigns on insert.
 */
using SQLite;

namespace PriceMatrix
{
    // Tables that DbHelper.Init creates and no code here reads yet.

    public class Config
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class Image
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class Reference
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class UserActions
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class CategoryCopyFromToRule
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    /// <summary>
    /// The lower-case class names matter because sqlite-net takes the table name from the class
    /// name.
    /// </summary>
    public class product_description
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class product_description_product_id
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
