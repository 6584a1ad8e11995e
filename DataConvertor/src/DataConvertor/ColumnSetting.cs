namespace DataConvertor
{
    /// <summary>
    /// Mapping of one grid column to a product attribute ("Rule" section of a .stpl template).
    /// </summary>
    public class ColumnSetting
    {
        public int ColumnIndex { get; set; }
        /// <summary>
        /// Attribute key, e.g. SYS_PRODUCT_NAME; empty when the column is not mapped.
        /// </summary>
        public string Attribute { get; set; }

        public ColumnSetting()
        {
        }

        public ColumnSetting(int columnIndex, string attribute)
        {
            ColumnIndex = columnIndex;
            Attribute = attribute;
        }
    }
}
