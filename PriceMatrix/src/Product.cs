/*
 * Product row: belongs to a price by PriceId and to a Manufacturer by ManufacturerId.
 */
using SQLite;

namespace PriceMatrix
{
    public class Product
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int PriceId { get; set; }

        public int ManufacturerId { get; set; }
    }
}
