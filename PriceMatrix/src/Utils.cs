using System;
using System.IO;

namespace PriceMatrix
{
    /// <summary>
    /// Small shared helpers: the data folder, the name comparison key and column letters.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// The AppDomain "DataDirectory" value when set, otherwise PriceMatrix under the user's
        /// application data folder. The folder is created when missing.
        /// </summary>
        public static string ApplicationDataDirectory
        {
            get
            {
                string dir = Convert.ToString(AppDomain.CurrentDomain.GetData("DataDirectory"));
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PriceMatrix");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// Comparison key for names: trimmed and lower case, "" for null. Applying it twice
        /// gives the same key.
        /// </summary>
        public static string NormalizeSku(string s)
        {
            return (s ?? "").Trim().ToLowerInvariant();
        }

        /// <summary>
        /// Column letters to a 1-based column number: "A" gives 1, "Z" 26, "AA" 27. Blank input or
        /// anything other than letters gives -1.
        /// </summary>
        public static int GetColumnNumber(string column)
        {
            if (string.IsNullOrWhiteSpace(column))
                return -1;

            int number = 0;
            foreach (char c in column.Trim().ToUpperInvariant())
            {
                if (c < 'A' || c > 'Z')
                    return -1;
                number = number * 26 + (c - 'A' + 1);
            }
            return number;
        }
    }
}
