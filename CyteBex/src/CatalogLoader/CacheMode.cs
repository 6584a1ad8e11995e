namespace CatalogLoader
{
    /// <summary>
    /// Backend of the page cache. CLParameters stores it by name in Parameters.config.
    /// </summary>
    public enum CacheMode
    {
        /// <summary>
        /// Pages as files under &lt;cache folder&gt;/Cache/&lt;host&gt;/...
        /// </summary>
        File,
        /// <summary>
        /// Pages in one MySQL database clcache_&lt;host&gt; per host.
        /// </summary>
        MySQL,
    }
}
