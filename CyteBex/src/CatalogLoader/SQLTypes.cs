namespace CatalogLoader
{
    /// <summary>
    /// Database provider of the .clp storage. CLParameters stores it by name in Parameters.config.
    /// </summary>
    public enum SQLTypes
    {
        sqlite,
    }
}
