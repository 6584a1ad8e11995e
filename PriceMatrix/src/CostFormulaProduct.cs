/*
 * SQLite table row linking a cost formula id to a product by its SKU string rather than a numeric
 * id.
 */
using SQLite;

namespace PriceMatrix
{
    public class CostFormulaProduct
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public int CostFormulaId { get; set; }

        public string ProductSku { get; set; }
    }
}
