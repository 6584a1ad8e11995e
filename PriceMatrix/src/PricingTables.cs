using SQLite;

namespace PriceMatrix
{
    // Currencies and cost formulas.

    public class Currency
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceCurrency
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    /// <summary>
    /// CostFormulaCategory, CostFormulaManufacturer and CostFormulaProduct refer to Id.
    /// </summary>
    public class CostFormula
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class InputMarginFormula
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
