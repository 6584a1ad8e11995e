// Stand-in for the generated SOAP client ("web reference") of the maker's store access web
// service, which can't be had. Only what UtilSmall.CatalogLoaderStore uses: the constructor that
// sets Url; Timeout, Proxy and Credentials come from SoapHttpClientProtocol.
using System.Web.Services.Protocols;

namespace CyteBex.CatalogLoaderStore
{
	public class StoreAccessWebService : SoapHttpClientProtocol
	{
		public StoreAccessWebService()
		{
			Url = "http://services.example/StoreAccessWebService.asmx";
		}
	}
}
