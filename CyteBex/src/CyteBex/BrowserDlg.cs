using System;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Dialog of the in-process browser that CatalogLoaderBrowserMaster used before the separate
	/// browser program; the master only closes it.
	/// </summary>
	public class BrowserDlg : Form
	{
		/// <summary>
		/// Called from the master's thread, so the close is marshalled to the dialog's own thread.
		/// </summary>
		public void BrowserDlgClose()
		{
			if (InvokeRequired)
				Invoke(new Action(Close));
			else
				Close();
		}
	}
}
