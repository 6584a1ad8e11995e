namespace PriceMatrix
{
    /// <summary>
    /// This class matches exactly structure of PriceMatrix 1.6 - it is used for converting
    /// </summary>
    public class feature_lang
    {
        /// <summary>
        /// With id_feature as key, each feature holds only one id_lang row.
        /// </summary>
        [SQLite.PrimaryKey]
        public int id_feature { get; set; }

        public int id_lang { get; set; }

        public string name { get; set; }

        public override string ToString()
        {
            return name;
        }
    }
}
