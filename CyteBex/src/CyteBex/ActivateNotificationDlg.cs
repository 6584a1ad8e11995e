/*
 * Fixed dialog with no control box that shows a localized agreement notice, a link to the license
 * document and an agreement checkbox. Checking the box enables OK. OK and Cancel close the form
 * through their DialogResult values, and Enter and Escape map to them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CyteBex.Properties;
using CyteBex.ResourcesCulture.ActivateNotificatResources;

namespace CyteBex
{
    public class ActivateNotificationDlg : Form
    {
        #region Fields

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonStop;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBoxLic;
        private System.Windows.Forms.LinkLabel linkLabel;
        private System.ComponentModel.IContainer components = null;

        #endregion

        #region Constructors

        public ActivateNotificationDlg()
        {
            this.InitializeComponent();
            // Runs after InitializeComponent so the localized notice replaces any text
            // ApplyResources put on label1.
            label1.Text = ActivateNotificatResource.NoticeAboutAgreement;
        }

        #endregion

        #region Methods

        private void ActivateNotificationDlg_Load(object sender, EventArgs e)
        {

        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the license agreement document through UtilSmall.Start when the link is
            // clicked.
            UtilSmall.Start("http://software-vendor.example/docs/license_agreement.pdf");
        }

        private void checkBoxLic_CheckedChanged(object sender, EventArgs e)
        {
            // OK is enabled exactly while the agreement box is checked.
            buttonOk.Enabled = checkBoxLic.Checked;
        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // components is released only on explicit disposal, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ActivateNotificationDlg));
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonStop = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBoxLic = new System.Windows.Forms.CheckBox();
            this.linkLabel = new System.Windows.Forms.LinkLabel();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonStop
            // 
            resources.ApplyResources(this.buttonStop, "buttonStop");
            this.buttonStop.Image = global::CyteBex.Properties.Resources.stop;
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // checkBoxLic
            // 
            resources.ApplyResources(this.checkBoxLic, "checkBoxLic");
            this.checkBoxLic.Name = "checkBoxLic";
            this.checkBoxLic.UseVisualStyleBackColor = true;
            this.checkBoxLic.CheckedChanged += new System.EventHandler(this.checkBoxLic_CheckedChanged);
            // 
            // linkLabel
            // 
            resources.ApplyResources(this.linkLabel, "linkLabel");
            this.linkLabel.Name = "linkLabel";
            this.linkLabel.TabStop = true;
            this.linkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            // 
            // ActivateNotificationDlg
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.linkLabel);
            this.Controls.Add(this.checkBoxLic);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivateNotificationDlg";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.ActivateNotificationDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
