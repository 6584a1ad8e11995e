using SQLite;

namespace PriceMatrix
{
    /// <summary>
    /// A combination of a product; several rows per product.
    /// </summary>
    public class product_attribute
    {
        [PrimaryKey, AutoIncrement]
        public int id_product_attribute { get; set; }

        [Indexed]
        public int id_product { get; set; }
    }

    /// <summary>
    /// The attribute values of a combination; several rows per id_product_attribute.
    /// </summary>
    public class product_attribute_combination
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }

        [Indexed]
        public int id_product_attribute { get; set; }
    }

    public class product_attribute_image
    {
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
    }
}
