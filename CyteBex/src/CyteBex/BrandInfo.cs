/*
 * Holds brand contact texts, their language variants and a logo file name. All are empty until
 * Init passes this object to StringArrayLoader.LoadFromFile with BrandInfo_<culture>.strings from
 * the application data directory, taking the culture from UTexts.InstanceGet().CultureName.
 */
using System.IO;

namespace CyteBex
{
    public class BrandInfo
    {
        public string LogoFile = "";

        public string SupportDepartment = "";
        public string SupportDepartmentLang = "";
        public string SalesDepartment = "";
        public string SalesDepartmentLang = "";

        public string Site = "";
        public string SiteLang = "";

        public string Phone = "";
        public string PhoneLang = "";

        public void Init()
        {
            var u = CyteBex.UTexts.InstanceGet();
            string f = Path.Combine(UtilSmall.ApplicationDataDirectory, string.Format(@"BrandInfo_{0}.strings", u.CultureName));

            CyteBex.StringArrayLoader.LoadFromFile(f, this);
        }

    }
}    
