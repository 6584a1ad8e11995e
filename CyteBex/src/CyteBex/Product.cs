using System;
using System.Collections.Generic;
using System.Linq;

namespace CyteBex
{
    /// <summary>
    /// A catalog product: typed accessors over the SYS_PRODUCT_* attributes. Only Attributes is
    /// stored by Save, so Category and IdClpDb are set again by whoever loads the product.
    /// </summary>
    public class Product : AttributableItem
    {
        public const string CNT_SKU = "SYS_PRODUCT_SKU";
        public const string CNT_NAME = "SYS_PRODUCT_NAME";
        public const string CNT_PRICE = "SYS_PRODUCT_PRICE";
        public const string CNT_QUANTITY = "SYS_PRODUCT_QUANTITY";
        public const string CNT_DESC = "SYS_PRODUCT_DESC";
        public const string CNT_DESC_SHORT = "SYS_PRODUCT_DESC_SHORT";
        public const string CNT_ORIG_URL = "SYS_PRODUCT_ORIG_URL";
        public const string CNT_URLS_EXTRA = "SYS_PRODUCT_URLS_EXTRA";
        public const string CNT_IMAGE_NAME = "SYS_PRODUCT_IMAGE_NAME";
        public const string CNT_COMBINATIONS = "SYS_PRODUCT_COMBINATIONS";
        /// <summary>
        /// A dynamic parameter "Color" is kept in the attribute "SYS_PRODUCT_PARAM_Color".
        /// </summary>
        public const string CNT_DYN_PREFIX = "SYS_PRODUCT_PARAM_";
        public const string CNT_CMB_VALUE = "[CMB--->]";
        public const string CNT_CMB_NEXT = "[CMBnext]";

        public Category Category { get; set; }

        /// <summary>
        /// Row id inside the .clp database, 0 while the product is not stored.
        /// </summary>
        public long IdClpDb { get; set; }

        public string Art { get { return GetAttributeValue(CNT_SKU); } set { SetAttributeValue(CNT_SKU, value); } }
        public string Name { get { return GetAttributeValue(CNT_NAME); } set { SetAttributeValue(CNT_NAME, value); } }
        public string Price { get { return GetAttributeValue(CNT_PRICE); } set { SetAttributeValue(CNT_PRICE, value); } }
        public string Quantity { get { return GetAttributeValue(CNT_QUANTITY); } }
        public string FullDescription { get { return GetAttributeValue(CNT_DESC); } set { SetAttributeValue(CNT_DESC, value); } }
        public string SmallDescription { get { return GetAttributeValue(CNT_DESC_SHORT); } set { SetAttributeValue(CNT_DESC_SHORT, value); } }
        public string Url { get { return GetAttributeValue(CNT_ORIG_URL); } }

        public bool PriceIsOk
        {
            get
            {
                double d;
                return DoubleGetFromString(Price, out d);
            }
        }

        /// <summary>
        /// 0 when the price does not parse; check PriceIsOk first.
        /// </summary>
        public double PriceDoubleUnsafe
        {
            get
            {
                double d;
                DoubleGetFromString(Price, out d);
                return d;
            }
        }

        List<string> _urlsOfExternalProduct;

        /// <summary>
        /// Read from SYS_PRODUCT_URLS_EXTRA on first use; additions are written back by UrlsSave.
        /// </summary>
        public List<string> UrlsOfExternalProduct
        {
            get
            {
                if (_urlsOfExternalProduct == null)
                    _urlsOfExternalProduct = GetAttributeArray(CNT_URLS_EXTRA);
                return _urlsOfExternalProduct;
            }
        }

        /// <summary>
        /// The external URLs as text, one per line.
        /// </summary>
        public string UrlsExtra
        {
            get { return string.Join(Environment.NewLine, UrlsOfExternalProduct); }
            set
            {
                _urlsOfExternalProduct = (value ?? "").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                UrlsSave();
            }
        }

        internal void UrlsSave()
        {
            if (_urlsOfExternalProduct != null)
                SetAttributeArray(CNT_URLS_EXTRA, _urlsOfExternalProduct);
        }

        #region Images

        public int ImagesCount
        {
            get
            {
                int i = 0;
                while (ImageUrlGet(i).Length > 0)
                    i++;
                return i;
            }
        }

        string ImageUrlGet(int idx)
        {
            string url = GetAttributeValue(ImageAttributeGet(idx, false));
            return url.Length > 0 ? url : GetAttributeValue(ImageAttributeGet(idx, true));
        }

        static string ImageNameAttributeGet(int idx)
        {
            return CNT_IMAGE_NAME + (idx > 0 ? (idx + 1).ToString() : "");
        }

        /// <summary>
        /// url -> name in image order; the image attribute is read, else the full image attribute.
        /// </summary>
        public Dictionary<string, string> ImagesGet()
        {
            var result = new Dictionary<string, string>();
            int count = ImagesCount;
            for (int i = 0; i < count; i++)
                result[ImageUrlGet(i)] = GetAttributeValue(ImageNameAttributeGet(i));
            return result;
        }

        public void ImageAdd(string url, string name = "")
        {
            int idx = ImagesCount;
            SetAttributeValue(ImageAttributeGet(idx, false), url);
            SetAttributeValue(ImageNameAttributeGet(idx), name);
        }

        /// <summary>
        /// The images after idx move one place down.
        /// </summary>
        public void ImageRemove(int idx)
        {
            int count = ImagesCount;
            if (idx < 0 || idx >= count)
                return;
            Func<int, string>[] attrs = { i => ImageAttributeGet(i, false), i => ImageAttributeGet(i, true), ImageNameAttributeGet };
            for (int i = idx; i < count; i++)
                foreach (var a in attrs)
                    SetAttributeValue(a(i), GetAttributeValue(a(i + 1)));
        }

        #endregion

        #region Dynamic attributes

        /// <summary>
        /// parameter name -> attribute that holds its value.
        /// </summary>
        public Dictionary<string, string> GetDynamicAttributes()
        {
            return Attributes.Keys.Where(k => k.StartsWith(CNT_DYN_PREFIX))
                .ToDictionary(k => k.Substring(CNT_DYN_PREFIX.Length), k => k);
        }

        /// <summary>
        /// An empty value is kept, so the parameter stays listed.
        /// </summary>
        public void AddDynamicAttribute(string name, string value)
        {
            Attributes[CNT_DYN_PREFIX + name] = value ?? "";
        }

        public void DynamicAttributesClear()
        {
            foreach (var key in GetDynamicAttributes().Values)
                Attributes.Remove(key);
        }

        #endregion

        #region Combinations

        /// <summary>
        /// Combinations are stored in SYS_PRODUCT_COMBINATIONS as an attribute array ("[next]"
        /// between combinations), each one as name, valueDelimiter, value pairs joined by
        /// itemDelimiter.
        /// </summary>
        public List<Combination> CombinationsGet(string valueDelimiter, string itemDelimiter)
        {
            var result = new List<Combination>();
            foreach (string cmb in GetAttributeArray(CNT_COMBINATIONS))
            {
                var c = new Combination();
                foreach (string item in UtilSmall.GetParts(cmb, itemDelimiter))
                {
                    string[] kv = item.Split(new[] { valueDelimiter }, 2, StringSplitOptions.None);
                    if (kv.Length == 2)
                        c.Attributes[kv[0]] = kv[1];
                }
                result.Add(c);
            }
            return result;
        }

        /// <summary>
        /// Appends to the stored combinations.
        /// </summary>
        public void CombinationsAdd(List<Combination> combinations)
        {
            List<string> stored = GetAttributeArray(CNT_COMBINATIONS);
            foreach (var c in combinations)
                stored.Add(string.Join(CNT_CMB_NEXT, c.Attributes.Select(kv => kv.Key + CNT_CMB_VALUE + kv.Value)));
            SetAttributeArray(CNT_COMBINATIONS, stored);
        }

        public void CombinationsRemove()
        {
            Attributes.Remove(CNT_COMBINATIONS);
        }

        #endregion

        public override string ToString()
        {
            return string.Format("[{0}] {1} {2}", Art, Name, Price);
        }
    }
}
