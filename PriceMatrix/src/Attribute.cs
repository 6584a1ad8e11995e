using SQLite;

namespace PriceMatrix
{
    /// <summary>
    /// Combination attribute groups (such as size) and their values, in the shape of the feature
    /// tables. The language rows point at their group or value by a column set by hand, so those
    /// link columns are not keys.
    /// </summary>
    public class attribute_group
    {
        [PrimaryKey, AutoIncrement]
        public int id_attribute_group { get; set; }
    }

    public class attribute_group_lang
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int id_attribute_group { get; set; }

        public string name { get; set; }
    }

    public class attribute
    {
        [PrimaryKey, AutoIncrement]
        public int id_attribute { get; set; }

        [Indexed]
        public int id_attribute_group { get; set; }
    }

    public class attribute_lang
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int id_attribute { get; set; }

        public string name { get; set; }
    }
}
