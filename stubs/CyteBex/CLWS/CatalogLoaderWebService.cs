// Stand-in for the generated SOAP client ("web reference") of the maker's CatalogLoader web
// service, which can't be had. Only what UtilSmall.WebServiceGet uses: the constructor that sets
// Url; Timeout, Proxy and Credentials come from SoapHttpClientProtocol.
using System.Web.Services.Protocols;

namespace CyteBex.CLWS
{
	public class CatalogLoaderWebService : SoapHttpClientProtocol
	{
		public CatalogLoaderWebService()
		{
			Url = "http://services.example/CatalogLoaderWebService.asmx";
		}
	}
}
