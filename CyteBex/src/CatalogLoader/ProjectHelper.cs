/*
 * Creates the EmbProviderSql instances that the updater and converter configure.
 */
namespace CatalogLoader
{
    public static class ProjectHelper
    {
        public static EmbProviderSql CreateNewEmbProviderSql()
        {
            return new EmbProviderSql();
        }
    }
}
