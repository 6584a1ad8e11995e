using SQLite;

namespace PriceMatrix
{
    // Settings tables of a price. Each kind of price list keeps its own table of PriceConfigBase rows.

    public class PriceExcelConfig : PriceConfigBase { }

    public class PriceXMLConfig : PriceConfigBase { }

    public class PriceYMLConfig : PriceConfigBase { }

    public class PriceExcelFeatureConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceExcelCombinationAttributeConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceExcelCombinationConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceExcelImageConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceExcelExtraDescriptionConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class AvailabilityCustomConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class PriceRecalcConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    public class MPNDetectionConfig
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }

    /// <summary>
    /// No [Table] here: sqlite-net inherits it, which would put MPNExcludeSubWord rows in this table.
    /// </summary>
    public class MPNExcludeWord
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
    }
}
