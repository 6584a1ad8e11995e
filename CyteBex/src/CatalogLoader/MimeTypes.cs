using CyteBex;
using System;
using System.Collections.Generic;

namespace CatalogLoader
{
    /// <summary>
    /// MIME types of the file extensions the loader meets in product images and downloads.
    /// </summary>
    public static class MimeTypes
    {
        static readonly Dictionary<string, string> ExtensionToContentType = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".jpg", "image/jpeg" }, { ".jpeg", "image/jpeg" }, { ".jpe", "image/jpeg" },
            { ".png", "image/png" }, { ".gif", "image/gif" }, { ".bmp", "image/bmp" },
            { ".tif", "image/tiff" }, { ".tiff", "image/tiff" }, { ".ico", "image/x-icon" },
            { ".svg", "image/svg+xml" }, { ".webp", "image/webp" },
            { ".htm", "text/html" }, { ".html", "text/html" }, { ".txt", "text/plain" },
            { ".csv", "text/csv" }, { ".xml", "text/xml" }, { ".css", "text/css" },
            { ".js", "application/javascript" }, { ".json", "application/json" },
            { ".pdf", "application/pdf" }, { ".zip", "application/zip" },
            { ".xls", "application/vnd.ms-excel" },
            { ".xlsx", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet" },
            { ".doc", "application/msword" },
            { ".docx", "application/vnd.openxmlformats-officedocument.wordprocessingml.document" },
        };

        /// <summary>
        /// Null when the name has no extension or an unknown one, e.g. "a.PNG" gives "image/png"
        /// and "a.php" null.
        /// </summary>
        public static string ContentTypeByExtensionGet(string fileName)
        {
            string contentType;
            ExtensionToContentType.TryGetValue(UtilSmall.FileExtensionGet(fileName ?? ""), out contentType);
            return contentType;
        }
    }
}
