/*
 * SQLite table row linking one cost formula id to one category id; SQLite assigns Id on insert.
 */
using SQLite;

namespace PriceMatrix
{
    public class CostFormulaCategory
    {
        [AutoIncrement, PrimaryKey]
        public int Id { get; set; }

        public int CostFormulaId { get; set; }

        public int CategoryId { get; set; }
    }
}
