using System;
using System.Net;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Asks for the proxy address, port, login and password when the default proxy can't be used;
	/// after OK, Client is a WebClient that goes through that proxy.
	/// </summary>
	public class ProxyInfoDlg : Form
	{
		private readonly TextBox _address = new TextBox();
		private readonly NumericUpDown _port = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 8080 };
		private readonly TextBox _login = new TextBox();
		private readonly TextBox _password = new TextBox { UseSystemPasswordChar = true };

		public WebClient Client { get; private set; }

		public ProxyInfoDlg()
		{
			Text = "Proxy server";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			MaximizeBox = MinimizeBox = false;
			ClientSize = new System.Drawing.Size(300, 160);

			var captions = new[] { "Address", "Port", "Login", "Password" };
			var boxes = new Control[] { _address, _port, _login, _password };
			for (int i = 0; i < boxes.Length; i++)
			{
				Controls.Add(new Label { Text = captions[i], Left = 10, Top = 13 + i * 28, Width = 80 });
				boxes[i].SetBounds(95, 10 + i * 28, 195, 20);
				Controls.Add(boxes[i]);
			}

			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 134, Top = 125 };
			var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 215, Top = 125 };
			ok.Click += (sender, args) => Client = ClientGet();
			Controls.Add(ok);
			Controls.Add(cancel);
			AcceptButton = ok;
			CancelButton = cancel;
		}

		private WebClient ClientGet()
		{
			var proxy = new WebProxy(_address.Text.Trim(), (int)_port.Value);
			if (!string.IsNullOrEmpty(_login.Text))
			{
				proxy.Credentials = new NetworkCredential(_login.Text, _password.Text);
			}
			return new WebClient { Proxy = proxy };
		}
	}
}
