using System.IO;
using CyteBex;

namespace CatalogLoader
{
    public static class DatabaseConverterHelper
    {
        /// <summary>
        /// Writes the tree of root and its products to a new .clp file; an existing file is
        /// replaced. ti may be null.
        /// </summary>
        public static void ConvertCategory2Clp(Category root, string clpFile, TaskInfo ti)
        {
            if (File.Exists(clpFile))
                File.Delete(clpFile);

            EmbProviderSql provider = ProjectHelper.CreateNewEmbProviderSql();
            provider.ClpFile = clpFile;
            string errorMessage;
            if (!provider.Init(out errorMessage))
                throw new IOException(errorMessage);

            new CategoryProviderInDb() { Provider = provider }.CategoryTreeSave(root, ti);
        }
    }
}
