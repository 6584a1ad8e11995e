using System.Collections.Generic;

namespace CatalogLoader
{
    /// <summary>
    /// Settings of a grabber; only the well-known attribute list is used here.
    /// </summary>
    public class GrabberSettings
    {
        /// <summary>
        /// A new list on each call (callers insert into it) of the attribute keys a column can be mapped to.
        /// </summary>
        public static List<string> AdditionalWelknownAttributes()
        {
            return new List<string>
            {
                "SYS_PRODUCT_SKU", "SYS_PRODUCT_NAME", "SYS_PRODUCT_PRICE", "SYS_PRODUCT_DESC",
                "SYS_PRODUCT_QUANTITY", "SYS_PRODUCT_MANUFACTURER", "SYS_PRODUCT_IMAGE_FULL", "SYS_PRODUCT_ORIG_URL"
            };
        }
    }
}
