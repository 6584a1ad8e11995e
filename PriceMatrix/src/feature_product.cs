namespace PriceMatrix
{
    /// <summary>
    /// This class matches exactly structure of PriceMatrix 1.6 - it is used for converting
    /// </summary>
    public class feature_product
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id { get; set; }

        public int id_feature { get; set; }

        /// <summary>
        /// Both lookup columns are non-unique, so a product can hold many feature values.
        /// </summary>
        [SQLite.Indexed(Name = "f1", Unique = false)]
        public int id_product { get; set; }

        [SQLite.Indexed(Name = "f2", Unique = false)]
        public int id_feature_value { get; set; }


    }
}
