namespace CatalogLoader
{
    /// <summary>
    /// Excel access helper that a row or column entry may carry; nothing reads it yet.
    /// </summary>
    public class ExcelHelper
    {
    }
}
