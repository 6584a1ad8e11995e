/*
 * Parameter objects passed to scripts, one class per script kind. Each carries a Runnable plus the
 * inputs that kind needs, such as a category, a product, an output file path, or a web client and
 * cookie collection for logging in.
 */
namespace CyteBex
{
	public abstract class RunScriptParametersBase
	{
		/// <summary>
		/// Each parameter instance gets its own new Runnable unless the field is replaced.
		/// </summary>
		public Runnable Process = new Runnable();
	}

    public class CompileMeScriptParameters : RunScriptParametersBase
    {
    }

    public class LoginScriptParameters : RunScriptParametersBase
	{
	    public object State = null;
		public WebClientWithCookies WebClient = new WebClientWithCookies(60*1000);
		
		public System.Net.CookieCollection SessionCookieCollection = new System.Net.CookieCollection();

		public string UserAgent;
	}

	public class ProcessFinishedScriptParameters : RunScriptParametersBase
	{
		public string ClpFilePath="";
	}

	public class GrabCatalogBuildScriptParameters: RunScriptParametersBase
	{
		public Category Root = null;
	}

	public class RunProductScriptParameters: RunScriptParametersBase
	{
		public Product Product = null;
		public Category Category = null;
	}

    public class RunCategoryScriptParameters : RunScriptParametersBase
    {
        public Category Category = null;
    }

    public class GetProductLinksForCategoryScriptParameters : RunScriptParametersBase
    {
        public Category Category = null;
    }

}
