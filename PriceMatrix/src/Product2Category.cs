using SQLite;

namespace PriceMatrix
{
    /// <summary>
    /// Links a product to a category of a price; DbHelper.Init indexes the three link columns.
    /// </summary>
    public class Product2Category
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int ProductId { get; set; }
        public int CategoryId { get; set; }
        public int PriceId { get; set; }
    }
}
