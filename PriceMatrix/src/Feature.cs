/*
 * sqlite-net row types for features and feature values, whose autoincrement keys DbCacheHelper
 * reads back after inserting.
 */
using SQLite;

namespace PriceMatrix
{
    public class feature
    {
        [PrimaryKey, AutoIncrement]
        public int id_feature { get; set; }
        public int position { get; set; } 
    }

    /// <summary>
    /// Maps onto the feature_product table, adding name and value properties.
    /// </summary>
    [Table("feature_product")]
    public class FeatureIdValueId : feature_product
    {
        public string name { get; set; }
        public string value { get; set; }
    }

    public class feature_value
    {
        [AutoIncrement, Indexed(Name = "f3"), PrimaryKey]
        public int id_feature_value { get; set; }
        
        [Indexed(Name = "f4")]
        public int id_feature { get; set; }

    }
}
