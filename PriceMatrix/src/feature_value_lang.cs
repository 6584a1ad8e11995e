namespace PriceMatrix
{
    /// <summary>
    /// This class matches exactly structure of PriceMatrix 1.6 - it is used for converting
    /// </summary>
    public class feature_value_lang
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id { get; set; }

        /// <summary>
        /// Non-unique, so one feature value can have rows for several id_lang.
        /// </summary>
        [SQLite.Indexed(Name = "f5", Unique = false)]
        public int id_feature_value { get; set; }
        public int id_lang { get; set; }

        public string value { get; set; }
    }
}
