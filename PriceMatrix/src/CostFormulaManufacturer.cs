/*
 * SQLite table row linking one cost formula id to one manufacturer id; SQLite assigns Id on
 * insert.
 */
using SQLite;

namespace PriceMatrix
{
    public class CostFormulaManufacturer
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int CostFormulaId { get; set; }

        public int ManufacturerId { get; set; }
    }
}
