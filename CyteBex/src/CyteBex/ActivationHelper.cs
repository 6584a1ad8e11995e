/*
 * Groups static string identifiers as public, writable static fields: ApplicationSku holds SKU
 * codes and ApplicationProductName holds product-name keys.
 */
using System.Windows.Forms;
using CyteBex.Properties;

namespace CyteBex
{
    public class ApplicationSku
    {
        public static string V4 = "a_v4";
        public static string EcommercePrice = "";
    }

    public class ApplicationProductName
    {
        public static string V4 = "V4";
        public static string V4_IDE = "V4.IDE";
        public static string EcommercePrice = "ECommercePrice";
    }
}
