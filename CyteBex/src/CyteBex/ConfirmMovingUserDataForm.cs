/*
 * Asks whether to move all settings and files to a new working directory, and keeps a per-product
 * flag for whether to ask again. NeedShowMsg reads and writes that flag in the current user's
 * registry, and FormClosing stores the inverse of the checkbox there on every close.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CyteBex
{
	/// <summary>
	/// Dialog asking whether to move settings and files; its result comes from the Yes and No
	/// buttons' DialogResult values.
	/// </summary>
	public class ConfirmMovingUserDataForm : Form
	{
		/// <summary>
		/// Lowercased into the registry value name, so it must be non-null before NeedShowMsg is
		/// used.
		/// </summary>
		private string _skuProduct;

		private bool _needShowMsg = true;

		private Label labelMsgTxt;

		private Button btnYes;

		private Button btnNo;

		private CheckBox checkBoxDontShowMsg;

		private IContainer components = null;

		/// <summary>
		/// Stored per product under the current user's registry key, with the lowercased SKU in the
		/// value name; defaults to true while no value exists.
		/// </summary>
		public bool NeedShowMsg
		{
			get
			{
				RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("Software\\catalogvendor.example\\CatalogLoader\\OtherSettings");
				if (registryKey != null)
				{
					object value = registryKey.GetValue(string.Format("show_msg_replace_user_data_{0}", this._skuProduct.ToLower()));
					if (value != null)
					{
						// A stored value that is not "True" or "False" makes bool.Parse throw
						// here.
						this._needShowMsg = bool.Parse(value.ToString());
					}
					registryKey.Close();
				}
				// With no key or no value, this returns the cached flag, which starts as true.
				return this._needShowMsg;
			}
			set
			{
				this._needShowMsg = value;
				RegistryKey registryKey = Registry.CurrentUser.CreateSubKey("Software\\catalogvendor.example\\CatalogLoader\\OtherSettings");
				// SetValue stores the bool as the text "True" or "False", which is the form
				// bool.Parse in the getter accepts.
				registryKey.SetValue(string.Format("show_msg_replace_user_data_{0}", this._skuProduct.ToLower()), this._needShowMsg);
				registryKey.Close();
			}
		}

		public ConfirmMovingUserDataForm(string skuProduct)
		{
			this._skuProduct = skuProduct;
			this.InitializeComponent();
		}

		private void btnNo_Click(object sender, EventArgs e)
		{
			// The button's DialogResult is already set on the form before Click runs, so
			// ShowDialog returns No after this Close.
			Close();
		}

		private void btnYes_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Runs on every close, including the title bar button, so the checkbox choice is saved
		/// whatever the answer.
		/// </summary>
		private void ConfirmMovingUserDataForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.NeedShowMsg = !this.checkBoxDontShowMsg.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.labelMsgTxt = new Label();
			this.btnYes = new Button();
			this.btnNo = new Button();
			this.checkBoxDontShowMsg = new CheckBox();
			this.SuspendLayout();
			this.labelMsgTxt.AutoSize = true;
			this.labelMsgTxt.Location = new Point(39, 24);
			this.labelMsgTxt.Name = "labelMsgTxt";
			this.labelMsgTxt.Size = new System.Drawing.Size(412, 13);
			this.labelMsgTxt.TabIndex = 0;
			this.labelMsgTxt.Text = "Хотите ли Вы перенести все настройки и файлы в новую рабочую директорию?";
			this.btnYes.DialogResult = DialogResult.Yes;
			this.btnYes.Location = new Point(137, 70);
			this.btnYes.Name = "btnYes";
			this.btnYes.Size = new System.Drawing.Size(88, 32);
			this.btnYes.TabIndex = 1;
			this.btnYes.Text = "Да";
			this.btnYes.UseVisualStyleBackColor = true;
			this.btnYes.Click += new EventHandler(this.btnYes_Click);
			this.btnNo.DialogResult = DialogResult.No;
			this.btnNo.Location = new Point(249, 70);
			this.btnNo.Name = "btnNo";
			this.btnNo.Size = new System.Drawing.Size(88, 32);
			this.btnNo.TabIndex = 1;
			this.btnNo.Text = "Нет";
			this.btnNo.UseVisualStyleBackColor = true;
			this.btnNo.Click += new EventHandler(this.btnNo_Click);
			this.checkBoxDontShowMsg.AutoSize = true;
			this.checkBoxDontShowMsg.Location = new Point(128, 119);
			this.checkBoxDontShowMsg.Name = "checkBoxDontShowMsg";
			this.checkBoxDontShowMsg.Size = new System.Drawing.Size(224, 17);
			this.checkBoxDontShowMsg.TabIndex = 2;
			this.checkBoxDontShowMsg.Text = "Больше не показывать это сообщение";
			this.checkBoxDontShowMsg.UseVisualStyleBackColor = true;
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(483, 151);
			this.Controls.Add(this.checkBoxDontShowMsg);
			this.Controls.Add(this.btnNo);
			this.Controls.Add(this.btnYes);
			this.Controls.Add(this.labelMsgTxt);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ConfirmMovingUserDataForm";
			this.ShowIcon = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormClosing += new FormClosingEventHandler(this.ConfirmMovingUserDataForm_FormClosing);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
