/*
 * Collects a proxy host, port and optional login, and on OK builds a WebClient that sends its
 * requests through that proxy. The OK button both closes the form with DialogResult.OK and runs
 * buttonOK_Click, which fills Client. After Cancel, Client stays null.
 */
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
		private Label labelAddress;
		private TextBox _address;
		private Label labelPort;
		private NumericUpDown _port;
		private Label labelLogin;
		private TextBox _login;
		private Label labelPassword;
		private TextBox _password;
		private Button buttonOK;
		private Button buttonCancel;

		public WebClient Client { get; private set; }

		public ProxyInfoDlg()
		{
			InitializeComponent();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			Client = ClientGet();
		}

		private WebClient ClientGet()
		{
			var proxy = new WebProxy(_address.Text.Trim(), (int)_port.Value);
			// A password given without a login is ignored, and the proxy then has no credentials.
			if (!string.IsNullOrEmpty(_login.Text))
			{
				proxy.Credentials = new NetworkCredential(_login.Text, _password.Text);
			}
			return new WebClient { Proxy = proxy };
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.labelAddress = new System.Windows.Forms.Label();
			this._address = new System.Windows.Forms.TextBox();
			this.labelPort = new System.Windows.Forms.Label();
			this._port = new System.Windows.Forms.NumericUpDown();
			this.labelLogin = new System.Windows.Forms.Label();
			this._login = new System.Windows.Forms.TextBox();
			this.labelPassword = new System.Windows.Forms.Label();
			this._password = new System.Windows.Forms.TextBox();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._port)).BeginInit();
			this.SuspendLayout();
			// 
			// labelAddress
			// 
			this.labelAddress.Location = new System.Drawing.Point(10, 13);
			this.labelAddress.Name = "labelAddress";
			this.labelAddress.Size = new System.Drawing.Size(80, 23);
			this.labelAddress.TabIndex = 0;
			this.labelAddress.Text = "Address";
			// 
			// _address
			// 
			this._address.Location = new System.Drawing.Point(95, 10);
			this._address.Name = "_address";
			this._address.Size = new System.Drawing.Size(195, 20);
			this._address.TabIndex = 1;
			// 
			// labelPort
			// 
			this.labelPort.Location = new System.Drawing.Point(10, 41);
			this.labelPort.Name = "labelPort";
			this.labelPort.Size = new System.Drawing.Size(80, 23);
			this.labelPort.TabIndex = 2;
			this.labelPort.Text = "Port";
			// 
			// _port
			// 
			this._port.Location = new System.Drawing.Point(95, 38);
			this._port.Maximum = new decimal(new int[] {
			65535,
			0,
			0,
			0});
			this._port.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this._port.Name = "_port";
			this._port.Size = new System.Drawing.Size(195, 20);
			this._port.TabIndex = 3;
			this._port.Value = new decimal(new int[] {
			8080,
			0,
			0,
			0});
			// 
			// labelLogin
			// 
			this.labelLogin.Location = new System.Drawing.Point(10, 69);
			this.labelLogin.Name = "labelLogin";
			this.labelLogin.Size = new System.Drawing.Size(80, 23);
			this.labelLogin.TabIndex = 4;
			this.labelLogin.Text = "Login";
			// 
			// _login
			// 
			this._login.Location = new System.Drawing.Point(95, 66);
			this._login.Name = "_login";
			this._login.Size = new System.Drawing.Size(195, 20);
			this._login.TabIndex = 5;
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(10, 97);
			this.labelPassword.Name = "labelPassword";
			this.labelPassword.Size = new System.Drawing.Size(80, 23);
			this.labelPassword.TabIndex = 6;
			this.labelPassword.Text = "Password";
			// 
			// _password
			// 
			this._password.Location = new System.Drawing.Point(95, 94);
			this._password.Name = "_password";
			this._password.Size = new System.Drawing.Size(195, 20);
			this._password.TabIndex = 7;
			this._password.UseSystemPasswordChar = true;
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(134, 125);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 8;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(215, 125);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 9;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// ProxyInfoDlg
			// 
			this.AcceptButton = this.buttonOK;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(300, 160);
			this.Controls.Add(this.labelAddress);
			this.Controls.Add(this._address);
			this.Controls.Add(this.labelPort);
			this.Controls.Add(this._port);
			this.Controls.Add(this.labelLogin);
			this.Controls.Add(this._login);
			this.Controls.Add(this.labelPassword);
			this.Controls.Add(this._password);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ProxyInfoDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Proxy server";
			((System.ComponentModel.ISupportInitialize)(this._port)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
