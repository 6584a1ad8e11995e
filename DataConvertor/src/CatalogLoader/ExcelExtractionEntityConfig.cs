namespace CatalogLoader
{
    /// <summary>
    /// One rule: the cell template (see ExcelCellTemplateEntry) whose text goes to the attribute,
    /// e.g. SYS_PRODUCT_NAME or SYS_CATALOG_NAME1..6.
    /// </summary>
    public class ExcelExtractionEntityConfig
    {
        public string Rule = "";
        public string AttributeName = "";
    }
}
