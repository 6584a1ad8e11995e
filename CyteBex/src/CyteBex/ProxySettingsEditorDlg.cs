using System.IO;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Editor of the proxy list that the external browser picks from. The list is kept in
	/// ProxyList.txt in the data folder, one proxy a line: "ip[next]port[next]login[next]password".
	/// </summary>
	public class ProxySettingsEditorDlg : Form
	{
		public const string ProxyListFileName = "ProxyList.txt";

		/// <summary>
		/// The saved list with "\r\n" between lines, or "" when nothing is saved.
		/// </summary>
		public static string GetProxyListString()
		{
			var path = Path.Combine(UtilSmall.ApplicationDataDirectory, ProxyListFileName);
			return File.Exists(path) ? string.Join("\r\n", File.ReadAllLines(path)) : "";
		}
	}
}
