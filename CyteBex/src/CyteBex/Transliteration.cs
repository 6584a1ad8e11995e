using System.Collections.Generic;
using System.Text;

namespace CyteBex
{
    /// <summary>
    /// Cyrillic to Latin transliteration for URL slugs.
    /// </summary>
    public static class Transliteration
    {
        static readonly Dictionary<char, string> CyrillicToLatin = new Dictionary<char, string>
        {
            {'а',"a"}, {'б',"b"}, {'в',"v"}, {'г',"g"}, {'д',"d"}, {'е',"e"}, {'ё',"yo"},
            {'ж',"zh"}, {'з',"z"}, {'и',"i"}, {'й',"y"}, {'к',"k"}, {'л',"l"}, {'м',"m"},
            {'н',"n"}, {'о',"o"}, {'п',"p"}, {'р',"r"}, {'с',"s"}, {'т',"t"}, {'у',"u"},
            {'ф',"f"}, {'х',"h"}, {'ц',"ts"}, {'ч',"ch"}, {'ш',"sh"}, {'щ',"sch"}, {'ъ',""},
            {'ы',"y"}, {'ь',""}, {'э',"e"}, {'ю',"yu"}, {'я',"ya"},
            {'і',"i"}, {'ї',"yi"}, {'є',"ye"}, {'ґ',"g"}, {'ў',"u"},
        };

        /// <summary>
        /// Forward direction: Cyrillic letters become Latin ones, an upper-case letter gives a
        /// capitalised result ("Щука" gives "Schuka"); every other character is kept.
        /// </summary>
        public static string Front(string text)
        {
            var result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                string latin;
                char lower = char.ToLowerInvariant(c);
                if (!CyrillicToLatin.TryGetValue(lower, out latin))
                    result.Append(c);
                else if (lower != c && latin.Length > 0)
                    result.Append(char.ToUpperInvariant(latin[0])).Append(latin, 1, latin.Length - 1);
                else
                    result.Append(latin);
            }
            return result.ToString();
        }
    }
}
