/*
 * Keeps an item's data as a string-to-string dictionary and layers typed access on it. Booleans
 * are stored as "1"/"0", numbers are parsed leniently, lists are joined with a delimiter, and a
 * small-image attribute is derived on read. The typed setters go through SetAttributeValue, which
 * drops a key when given an empty value and raises OnAttributeChanged only when a non-empty value
 * actually changes. Items are merged into each other with Init, filled into "[[[name]]]"
 * templates, and stored as JSON bytes by Save. Load reads that JSON and falls back to a legacy
 * binary dictionary format limited to string types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Globalization;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using CyteBex;

namespace CyteBex
{
    [Serializable]
    [DataContract]
	public class AttributableItem
	{
        public delegate void AttributeChanged(AttributableItem p, string attrName);
        /// <summary>
        /// Raised by SetAttributeValue after a new non-empty value is stored. Removals, Init, Load
        /// and direct writes to Attributes do not raise it.
        /// </summary>
        public AttributeChanged OnAttributeChanged;

        public const string CNT_SYS_PRODUCT_IMAGE_SMALL = "SYS_PRODUCT_IMAGE_SMALL";

        public const string CNT_URLREWRITE_BLANK_ALTERNATIVE= "-";

        #region Skip processing (important) The sign that attributable is no neccessary

        /// <summary>
        /// An absent key means false. Setting false stores "0", so the key stays present.
        /// </summary>
        public bool ProcessedByScript
        {
            get
            {
                return GetAttributeValueBoolean("ProcessedByScript", false);
            }

            set
            {
                SetAttributeValueBoolean("ProcessedByScript", value);
            }
        }


        public bool SavedToStorage
        {
            get
            {
                return GetAttributeValueBoolean("SavedToStorage", false);
            }

            set
            {
                SetAttributeValueBoolean("SavedToStorage", value);
            }
        }

        #endregion

        /// <summary>
        /// An absent or empty value means true; any stored value other than "1" means false.
        /// </summary>
        public bool SaveIt
        {
            get
            {
                string val = GetAttributeValue("SYS_SAVEIT", "");
                if (val.Length > 0)
                    return val == "1";
                else
                    return true;
            }

            set
            {
                SetAttributeValue("SYS_SAVEIT", value ? "1" : "0", true);

                if (value == false)
                {
                    System.Diagnostics.Debug.Print("SYS_SAVEIT is false");
                }
            }
        }

        /// <summary>
        /// Keys are copied to a list first because removing from a Dictionary while enumerating it
        /// throws. Keys whose value is null or empty are removed.
        /// </summary>
        public void RemoveEmptyAttributes()
        {
            List<string> keys = Attributes.Keys.ToList<string>();
            foreach (string atr in keys)
            {
                if (string.IsNullOrEmpty(GetAttributeValue(atr)))
                {
                    Attributes.Remove(atr);
                }
            }
        }

        /// <summary>
        /// Each attribute replaces its "[[[key]]]" placeholder; placeholders with no matching
        /// attribute are left in the result.
        /// </summary>
        public string FillTemplateWithData(string template)
        {
            string result = template;
            foreach (var pair in Attributes)
            {
                result = SetTemplateValue(result, pair.Key, pair.Value, null);
            }

            return result;
        }

        /// <summary>
        /// A string longer than len is cut so that the kept prefix plus the hash code text is
        /// exactly len characters. Example: a 50-character string with hash text 123456789 and len
        /// 20 keeps its first 11 characters and appends the 9 digits.
        /// </summary>
        public static string StringUniqWithFixLenGet(string str, int len)
        {
            if (str.Length <= len)
                return str;

            string hashText = str.GetHashCode().ToString();
            string result = str.Substring(0, len - hashText.Length);
            result += hashText;
            return result;
        }

        /// <summary>
        /// Builds a slug. The trimmed text is round-tripped through ISO-8859-5, so characters that
        /// encoding cannot hold are replaced by the encoder's fallback, and the text is then
        /// transliterated and lowercased. Every run of characters other than a-z and 0-9 becomes
        /// one space, and after trimming the spaces become blankReplacer. Example: if the
        /// transliterated text is "red  shoes, 42!", the result is "red-shoes-42".
        /// </summary>
        public static string UrlRewriteGet(string l, string blankReplacer= CNT_URLREWRITE_BLANK_ALTERNATIVE)
        {
            byte[] asciiBytes = Encoding.GetEncoding("ISO-8859-5").GetBytes(l.Trim());
            byte[] unicodeBytes = Encoding.Convert(Encoding.GetEncoding("ISO-8859-5"), Encoding.Unicode, asciiBytes);
            string asciiString = Encoding.Unicode.GetString(unicodeBytes, 0, unicodeBytes.Length);

            asciiString = Transliteration.Front(asciiString).ToLower();
            asciiString = Regex.Replace(asciiString, "[^a-z0-9]+", " ", RegexOptions.Compiled);
            asciiString = Regex.Replace(asciiString, @"\s{2,}", " ", RegexOptions.Compiled);

            return asciiString.Trim().Replace(" ", blankReplacer);
        }

        /// <summary>
        /// When exclude is given, every listed character is first removed from the value. Only the
        /// exact form [[[templateField]]] is replaced, at every occurrence.
        /// </summary>
        public static string SetTemplateValue(string lineTemplate, string templateField, string fieldValue, char[] exclude)
        {
            if (exclude != null)
            {
                fieldValue = string.Concat(fieldValue.Split(exclude));
            }

            string tfName = "[[[" + templateField + "]]]";
            return lineTemplate.Replace(tfName, fieldValue);
        }

        public void Init(AttributableItem ai)
        {
            Init(ai, LoadMode.SkipDefined);
        }

        /// <summary>
        /// LoadAll replaces the whole dictionary; SkipDefined keeps values that are already present
        /// and non-empty here.
        /// </summary>
        public enum LoadMode
        {
            LoadAll,
            SkipDefined,
        }

        public void Init(AttributableItem ai, LoadMode loadMode)
        {
            // LoadAll starts from a fresh dictionary even when ai is null, which leaves the item
            // empty.
            if (loadMode == LoadMode.LoadAll)
                Attributes = new Dictionary<string, string>();

            if (ai != null)
            {
                foreach (var pair in ai.Attributes)
                {
                    if (loadMode == LoadMode.LoadAll)
                    {
                        Attributes.Add(pair.Key, pair.Value);
                    }
                    else
                    {
                        // A key is taken from ai when this item lacks it or holds an empty value
                        // for it. Example: here Color is "Red" and Size is "", and ai has Color
                        // "Blue" and Size "L"; the result is Color "Red" and Size "L".
                        if (!Attributes.ContainsKey(pair.Key)
                            || GetAttributeValue(pair.Key, "").Length == 0)
                        {
                            Attributes[pair.Key] = pair.Value;
                        }
                    }
                }
            }
        }

        public bool Exportable
        {
            get
            {
                string val = GetAttributeValue("SYS_PRODUCT_EXPORTABLE", "");
                if (val.Length > 0)
                    return val == "1";
                else
                    return true;
            }

            set
            {
                SetAttributeValue("SYS_PRODUCT_EXPORTABLE", value ? "1" : "0", true);
            }
        }



        /// <summary>
        /// Only attributes that are empty here are filled. Each goes through SetAttributeValue, so
        /// empty incoming values add nothing and OnAttributeChanged fires for each stored value.
        /// </summary>
        public void SetMissedAttributes(Dictionary<string, string> attributes)
        {
            foreach (string key in attributes.Keys)
            {
                if (GetAttributeValue(key, "").Length == 0)
                {
                    SetAttributeValue(key, attributes[key], true);
                }
            }
        }

        /// <summary>
        /// Steps, in order: an unchanged value returns early; with addIfExists false, an existing
        /// non-empty value is kept; an empty value removes the key without notification; otherwise
        /// the value is stored and OnAttributeChanged fires. The previous value is read through
        /// GetAttributeValue, so for a small-image name it may be the derived value.
        /// </summary>
        public void SetAttributeValue(string attrName, string value, bool addIfExists = true)
        {
            string prevValue = GetAttributeValue(attrName, "");
            if (prevValue == value)
                return;

            if (!addIfExists && !string.IsNullOrEmpty(prevValue))
                return;

            if (string.IsNullOrEmpty(value))
            {
                Attributes.Remove(attrName);
            }
            else
            {
                Attributes[attrName] = value;


                if (OnAttributeChanged != null)
                    OnAttributeChanged(this, attrName);
            }
        }

        public string GetAttributeValue(string attributeName, string defaultValue = "")
        {
            string result;
            if (!Attributes.TryGetValue(attributeName, out result))
            {
                // A missing SYS_PRODUCT_IMAGE_SMALL name is derived from the matching image
                // attribute. An empty suffix or 1 maps to SYS_PRODUCT_IMAGE, and 3 maps to
                // SYS_PRODUCT_IMAGE3. A non-numeric suffix, or an empty image URL, falls through
                // to defaultValue. The derived value is never stored.
                if (attributeName.StartsWith(AttributableItem.CNT_SYS_PRODUCT_IMAGE_SMALL))
                {
                    int attrIndex = 0;
                    string ind = attributeName.Remove(0, AttributableItem.CNT_SYS_PRODUCT_IMAGE_SMALL.Length);
                    if (string.IsNullOrEmpty(ind) || IntGetFromString(ind, out attrIndex))
                    {
                        // Suffix n names the n-th image, which has index n-1.
                        string attrNameIMG = ImageAttributeGet(Math.Max(attrIndex - 1, 0), false);
                        var urlIMG = GetAttributeValue(attrNameIMG);

                        if (!string.IsNullOrEmpty(urlIMG))
                        {
                            
                            return UtilSmall.FileNameWithPostFixLabel(urlIMG, "_small");
                        }
                    }
                }

            }

            // A key stored with a null value also yields defaultValue.
            return result ?? defaultValue;
        }

        /// <summary>
        /// Index 0 gets no suffix and index i &gt; 0 gets suffix i+1. So 0, 1 and 2 give
        /// SYS_PRODUCT_IMAGE, SYS_PRODUCT_IMAGE2 and SYS_PRODUCT_IMAGE3, or the
        /// SYS_PRODUCT_IMAGE_FULL forms when full is true. A negative idx also gets no suffix.
        /// </summary>
        public static string ImageAttributeGet(int idx, bool full)
        {
            return (full ? "SYS_PRODUCT_IMAGE_FULL" : "SYS_PRODUCT_IMAGE") + (idx > 0 ? (idx+1).ToString() : "");

        }

        public static IFormatProvider CultureGet()
        {
            // A new CultureInfo is built on each call.
            return new CultureInfo("en-US");
        }

        /// <summary>
        /// Null or empty input is returned unchanged, and unparsable text gives an empty string.
        /// Example: "1 234,5" parses to 1234.5 and is returned as "1234.5".
        /// </summary>
        public static string D2M(string digital)
        {
            const string CNT_CAR_EMPTY = "";

            if (!string.IsNullOrEmpty(digital))
            {
                double pval;
                if (DoubleGetFromString(digital, out pval))
                {
                    return D2M(pval);
                }
                else
                    return CNT_CAR_EMPTY;
            } 

            return digital;
        }

        public static string D2M(double digital)
        {
            // Only the decimal separator is set, so the result uses "." whatever the current
            // culture is.
            NumberFormatInfo n = new NumberFormatInfo() { NumberDecimalSeparator = ".", };

            return digital.ToString(n);
        }
        
    	public bool GetAttributeValueDouble(string attrName, out double val)
		{
            string valstring = GetAttributeValue(attrName, "");
            return DoubleGetFromString(valstring, out val);
        }

        /// <summary>
        /// Null or whitespace-only input returns false with value 0. Otherwise the string is
        /// reduced to its first numeric run and parsed with NumberStyles.Any and the invariant
        /// culture, which also accepts "," as a group separator. Example: "Price: $-12.5" parses as
        /// -12.5, and "1,234.50" parses as 1234.5.
        /// </summary>
        public static bool DoubleGetFromString(string numericalString, out double value)
        {
            value = 0;
            if (string.IsNullOrWhiteSpace(numericalString))
                return false;

            return Double.TryParse(NonDigitalsRemoveFromString(numericalString), NumberStyles.Any, CultureInfo.InvariantCulture, out value);

        }

        /// <summary>
        /// Whitespace is removed, then only the first number-like run is kept, so "10-20" yields
        /// "10". Apostrophes and backticks used as group marks are dropped. A comma counts as the
        /// decimal point only when no dot is present, so "3,5" becomes "3.5". With no digit the
        /// result is empty and parsing fails.
        /// </summary>
        private static string NonDigitalsRemoveFromString(string digital)
        {
            string d = digital;
            d = Regex.Replace(d, @"\s", "", RegexOptions.Compiled);
            if (!string.IsNullOrEmpty(d))
            {
                d = Regex.Match(d, @"-?[\d]+[`',\.\d]*", RegexOptions.Compiled).ToString();
                d = Regex.Replace(d, @"[`']+", "", RegexOptions.Compiled);

                if (d.Contains(",") && !d.Contains("."))
                {
                    d = d.Replace(",", ".");
                }
            }

            return d;
        }

        public void SetAttributeValueBoolean(string attrName, bool val)
        {
            SetAttributeValue(attrName, val ? "1" : "0", true);
        }

        public void SetAttributeValueInt(string attrName, int val)
        {
            SetAttributeValue(attrName, val.ToString(), true);
        }

        /// <summary>
        /// An empty list produces an empty string, which removes the attribute.
        /// </summary>
        public void SetAttributeArray(string attrName, List<string> stringArray)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < stringArray.Count; i++)
            {
                result.Append(stringArray[i]);
                if (i < stringArray.Count - 1)
                    result.Append(UtilSmall.CNT_DELIMETER_NEXT);
            }
            SetAttributeValue(attrName, result.ToString());
        }

        public List<string> GetAttributeArray(string attrName)
        {
            string val = GetAttributeValue(attrName);
            string[] vals = UtilSmall.GetParts(val, UtilSmall.CNT_DELIMETER_NEXT);
            return vals.ToList<string>();
        }

        /// <summary>
        /// val is true only for exactly "1", while the return value says whether any non-empty
        /// value is stored, so "yes" returns true with val false.
        /// </summary>
        public bool GetAttributeValueBoolean(string attrName, out bool val)
        {
            string valstring = GetAttributeValue(attrName, "");
            val = valstring == "1";
            return valstring.Length > 0;
        }

        /// <summary>
        /// if no such value - return defaultResult
        /// </summary>
        /// <param name="attrName"></param>
        /// <param name="defaultResult"></param>
        /// <returns></returns>
        public bool GetAttributeValueBoolean(string attrName, bool defaultResult)
        {
            bool val;
            if (GetAttributeValueBoolean(attrName, out val))
                return val;
            else
                return defaultResult;
        }


        public bool GetAttributeValueInt(string attrName, out int val)
        {
            string valstring = GetAttributeValue(attrName, "");
            return IntGetFromString(valstring, out val);
        }

        /// <summary>
        /// Only plain spaces are removed before parsing with NumberStyles.Any and en-US, so "1 000"
        /// and "1,000" both give 1000.
        /// </summary>
        public static bool IntGetFromString(string s, out int val)
        {
            s = SpacesRemoveFromStr(s);

            return int.TryParse(s, NumberStyles.Any, CultureGet(), out val);
        }

        public static string SpacesRemoveFromStr(string stringWithSpaces)
        {
            return stringWithSpaces.Replace(" ", "");
        }

        public static byte[] Save(AttributableItem item)
        {
            return item.Save();
        }

        /// <summary>
        /// ToArray is read after Serialize has disposed the writers, which flushes the JSON into
        /// the stream; MemoryStream.ToArray still works once the stream is closed.
        /// </summary>
        public byte[] Save()
        {
            using (var stream = new MemoryStream())
            {
                Serialize(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Disposing the writers here also closes the caller's stream. Null values are omitted and
        /// the output is not indented.
        /// </summary>
        void Serialize(Stream stream)
        {
            using (var streamWriter = new StreamWriter(stream))
            {
                using (JsonWriter writer = new JsonTextWriter(streamWriter))
                {
                    JsonSerializer ser = new JsonSerializer();
                    ser.NullValueHandling = NullValueHandling.Ignore;
                    ser.Converters.Add(new JavaScriptDateTimeConverter());
                    ser.Formatting = Formatting.None;
                    ser.Serialize(writer, this);
                }
            }
        }

        /// <summary>
        /// JSON is tried first, and a JsonReaderException sends the blob to the legacy
        /// BinaryFormatter read. With LoadAll, ai takes the loaded dictionary object itself.
        /// Otherwise each loaded pair is written over ai.Attributes, so loaded values replace
        /// existing ones with the same key and other keys remain. Neither path raises
        /// OnAttributeChanged.
        /// </summary>
        public static void Load(byte[] blob, AttributableItem ai, LoadMode loadMode = LoadMode.LoadAll)
        {
            try
            {
                var loaded = Deserialize(blob);

                if (loadMode == LoadMode.LoadAll)
                {
                    ai.Attributes = loaded.Attributes;
                }
                else
                {
                    //skip defined
                    foreach (var pair in loaded.Attributes)
                    {
                        ai.Attributes[pair.Key] = pair.Value;
                    }
                }
            }
            catch (Newtonsoft.Json.JsonReaderException)
            {
                //old storage format deserialize
                using (MemoryStream memStream = new MemoryStream(blob))
                {
                    var binaryFormatter = new BinaryFormatter();
                    // The binder lets the legacy read resolve only the types in AllowedTypes. Any
                    // other type makes BindToType throw a SerializationException, which Load does
                    // not catch.
                    binaryFormatter.Binder = new LegacyAttributesBinder();
                    var legacyAttributes = binaryFormatter.Deserialize(memStream) as Dictionary<string, string>;

                    if (loadMode == LoadMode.LoadAll)
                    {
                        ai.Attributes = legacyAttributes;
                    }
                    else
                    {
                        foreach (var pair in legacyAttributes)
                        {
                            ai.Attributes[pair.Key] = pair.Value;
                        }
                    }
                }
            }

        }

        sealed class LegacyAttributesBinder : SerializationBinder
        {
            static readonly Type[] AllowedTypes =
            {
                typeof(Dictionary<string, string>),
                typeof(KeyValuePair<string, string>),
                typeof(KeyValuePair<string, string>[]),
                typeof(string),
                EqualityComparer<string>.Default.GetType(),
            };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // Type names are resolved together with their assembly name. A type that cannot be
                // found is rejected the same way as one outside the list.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || Array.IndexOf(AllowedTypes, type) < 0)
                    throw new SerializationException("Unexpected type in stored attributes: " + typeName);

                return type;
            }
        }

        /// <summary>
        /// Load takes only this dictionary from a saved item.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> Attributes = new Dictionary<string, string>();
        private static AttributableItem Deserialize(byte[] blob)
        {
            return Deserialize(new MemoryStream(blob));
        }

        /// <summary>
        /// The JSON is read as Product and Load uses only its Attributes; a result that is not a
        /// Product becomes null. Disposing the reader also closes the stream.
        /// </summary>
        static AttributableItem Deserialize(Stream stream)
        {
            using (var streamReader = new StreamReader(stream))
            {
                using (JsonReader reader = new JsonTextReader(streamReader))
                {
                    JsonSerializer ser = new JsonSerializer();
                    ser.NullValueHandling = NullValueHandling.Ignore;
                    ser.Converters.Add(new JavaScriptDateTimeConverter());
                    ser.Formatting = Formatting.None;

                    return ser.Deserialize(reader, typeof(Product)) as Product;
                }
            }
        }

        /// <summary>
        /// Each attribute becomes key, delimiter, value and line break, so with the defaults an
        /// entry reads "Color: Red\r\n". Entries follow the dictionary's enumeration order.
        /// </summary>
        public virtual string Dump(string delimeter, string NewLine)
        {
            StringBuilder result = new StringBuilder();
            foreach (string k in Attributes.Keys)
            {
                result.Append(string.Format("{0}{2}{1}{3}",
                    k,
                    Attributes[k],
                    delimeter,
                    NewLine));

            }

            return result.ToString();
        }

        public virtual string Dump()
        {
            return Dump(": ", "\r\n");
        }

        /// <summary>
        /// Reads the stored values directly and removes keys whose value is null or empty. The keys
        /// are copied to an array first so removal during the loop is allowed.
        /// </summary>
        public virtual void AttributesWithEmptyValueClean()
        {
            string[] ks = Attributes.Keys.ToArray();
            foreach (string k in ks)
            {
                if (string.IsNullOrEmpty(this.Attributes[k]))
                {
                    this.Attributes.Remove(k);
                }
            }
        }
    }
}
