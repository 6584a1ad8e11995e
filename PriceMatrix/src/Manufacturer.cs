/*
 * Manufacturer table row for sqlite-net; Id is assigned on insert.
 */
using SQLite;

namespace PriceMatrix
{
    public class Manufacturer
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
