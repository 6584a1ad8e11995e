namespace CatalogLoader
{
    /// <summary>
    /// Where the shop data goes. For CatalogLoaderDbUpdater, HttpTunnelLink is the path of the
    /// target .clp file.
    /// </summary>
    public class WebShopAccessSettings
    {
        public string HttpTunnelLink { get; set; } = "";
    }
}
