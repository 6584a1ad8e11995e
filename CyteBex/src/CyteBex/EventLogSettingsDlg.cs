/*
 * Binds the event log settings to a fixed dialog of check boxes, two number boxes and a path box.
 * The constructor copies a loaded LogViewSettings into the controls, and the FormClosing handler
 * builds a new LogViewSettings from the controls and saves it. The two paths match field by field,
 * so a new setting needs a line in both and a control in InitializeComponent. Errors on either
 * path go to LogView.MsgBoxStop instead of propagating to the caller.
 */
using System;
using System.Windows.Forms;

namespace CyteBex
{
    /// <summary>
    /// Settings dialog for the event log. Values are loaded in the constructor and saved only when
    /// the dialog closes with OK.
    /// </summary>
    public class EventLogSettingsDlg : Form
    {
        /// <summary>
        /// Dispose frees this container only when it is non-null. InitializeComponent never assigns
        /// it, so it stays null unless something else sets it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button buttonOK;
        private Button buttonCancel;
        /// <summary>
        /// Most controls are public, so code that holds the dialog can read or preset them.
        /// productShowOnlyCheck is private and reaches other code only through the saved settings.
        /// </summary>
        public CheckBox checkBoxAutoLogStop;
        public NumericUpDown numericUpDownAutoLogRange;
        public CheckBox checkBoxRunExtraAppOnAutoStop;
        public TextBox textBoxRunExtraAppOnAutoStop;
        public CheckBox checkBoxBeepOnError;
        public NumericUpDown numericUpDownPauseOnErrorSeconds;
        public CheckBox checkBoxPauseOnError;
        public CheckBox checkBoxLogUiEnable;
        private CheckBox productShowOnlyCheck;

        public EventLogSettingsDlg()
        {
            InitializeComponent();

            try
            {
                LogViewSettings lwSettings = new LogViewSettings(false);
                lwSettings.Load();
                checkBoxAutoLogStop.Checked = lwSettings.AutoLogStop;
                // Setting a value outside the control's Minimum..Maximum range throws. A negative
                // stored value therefore ends loading here, and the controls below keep their
                // designer defaults.
                numericUpDownAutoLogRange.Value = lwSettings.AutoLogRange;
                checkBoxRunExtraAppOnAutoStop.Checked = lwSettings.ExtraAppOnAutoStopEnable;
                textBoxRunExtraAppOnAutoStop.Text = lwSettings.ExtraAppOnAutoStopPath;
                checkBoxBeepOnError.Checked = lwSettings.BeepOnErrorsEnabled;
                checkBoxLogUiEnable.Checked = lwSettings.LogEnabled;
                // The same range rule applies here with a maximum of 999999999. A stored value of
                // 1000000000, for example, throws, and the last two check boxes keep their
                // designer defaults.
                numericUpDownPauseOnErrorSeconds.Value = lwSettings.DelayAfterErrorsSeconds;
                checkBoxPauseOnError.Checked = lwSettings.DelayAfterErrorsEnabled;
                productShowOnlyCheck.Checked = lwSettings.ProductsShowOnly;
            }
            catch(Exception ex)
            {
                // A load failure is only reported, and the dialog still opens with whatever values
                // were set before it.
                LogView.MsgBoxStop(ex);
            }
        }

        /// <summary>
        /// InitializeComponent subscribes this handler, so it runs for every close, whatever the
        /// reason. The DialogResult test below picks out the OK case.
        /// </summary>
        private void EventLogSettingsDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // OK comes from buttonOK or Enter, since it is the AcceptButton. Cancel, Esc and
                // the close box save nothing.
                if (DialogResult == DialogResult.OK)
                {
                    // Every field shown is taken from the controls. The settings are not loaded
                    // first, so there is no merging with the stored values.
                    new LogViewSettings(false)
                    {
                        // The number boxes use the default Minimum of 0 and no decimal places, and
                        // their maximums are 2147483647 and 999999999. Both values fit in an int,
                        // so the (int) casts below cannot overflow.
                        LogEnabled = checkBoxLogUiEnable.Checked,
                        AutoLogStop = checkBoxAutoLogStop.Checked,
                        AutoLogRange = (int)numericUpDownAutoLogRange.Value,
                        ExtraAppOnAutoStopEnable = checkBoxRunExtraAppOnAutoStop.Checked,
                        ExtraAppOnAutoStopPath = textBoxRunExtraAppOnAutoStop.Text,
                        DelayAfterErrorsSeconds = (int)numericUpDownPauseOnErrorSeconds.Value,
                        DelayAfterErrorsEnabled = checkBoxPauseOnError.Checked,
                        BeepOnErrorsEnabled = checkBoxBeepOnError.Checked,
                        ProductsShowOnly = productShowOnlyCheck.Checked
                    }.Save();
                }
            }
            catch (Exception ex)
            {
                // A save failure is reported, but e.Cancel is not set, so the dialog closes anyway
                // and the edits are lost.
                LogView.MsgBoxStop(ex);
            }
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // disposing is true for an explicit Dispose call and false from a finalizer. Managed
            // components are released only in the first case.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The base Form then disposes its window and the child controls added in
            // InitializeComponent.
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxAutoLogStop = new System.Windows.Forms.CheckBox();
            this.numericUpDownAutoLogRange = new System.Windows.Forms.NumericUpDown();
            this.checkBoxRunExtraAppOnAutoStop = new System.Windows.Forms.CheckBox();
            this.textBoxRunExtraAppOnAutoStop = new System.Windows.Forms.TextBox();
            this.checkBoxBeepOnError = new System.Windows.Forms.CheckBox();
            this.numericUpDownPauseOnErrorSeconds = new System.Windows.Forms.NumericUpDown();
            this.checkBoxPauseOnError = new System.Windows.Forms.CheckBox();
            this.checkBoxLogUiEnable = new System.Windows.Forms.CheckBox();
            this.productShowOnlyCheck = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAutoLogRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPauseOnErrorSeconds)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(515, 12);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "&OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(515, 41);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "&Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxAutoLogStop
            // 
            this.checkBoxAutoLogStop.AutoSize = true;
            this.checkBoxAutoLogStop.Location = new System.Drawing.Point(7, 33);
            this.checkBoxAutoLogStop.Name = "checkBoxAutoLogStop";
            this.checkBoxAutoLogStop.Size = new System.Drawing.Size(315, 17);
            this.checkBoxAutoLogStop.TabIndex = 2;
            this.checkBoxAutoLogStop.Text = "Auto stop process if errors exide N  times during 1 minute, N =";
            this.checkBoxAutoLogStop.UseVisualStyleBackColor = true;
            // 
            // numericUpDownAutoLogRange
            // 
            this.numericUpDownAutoLogRange.Location = new System.Drawing.Point(324, 30);
            this.numericUpDownAutoLogRange.Maximum = new decimal(new int[] {
            2147483647,
            0,
            0,
            0});
            this.numericUpDownAutoLogRange.Name = "numericUpDownAutoLogRange";
            this.numericUpDownAutoLogRange.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownAutoLogRange.TabIndex = 3;
            // 
            // checkBoxRunExtraAppOnAutoStop
            // 
            this.checkBoxRunExtraAppOnAutoStop.AutoSize = true;
            this.checkBoxRunExtraAppOnAutoStop.Location = new System.Drawing.Point(7, 56);
            this.checkBoxRunExtraAppOnAutoStop.Name = "checkBoxRunExtraAppOnAutoStop";
            this.checkBoxRunExtraAppOnAutoStop.Size = new System.Drawing.Size(248, 17);
            this.checkBoxRunExtraAppOnAutoStop.TabIndex = 4;
            this.checkBoxRunExtraAppOnAutoStop.Text = "Run external application when autostop accurs";
            this.checkBoxRunExtraAppOnAutoStop.UseVisualStyleBackColor = true;
            // 
            // textBoxRunExtraAppOnAutoStop
            // 
            this.textBoxRunExtraAppOnAutoStop.Location = new System.Drawing.Point(261, 53);
            this.textBoxRunExtraAppOnAutoStop.Name = "textBoxRunExtraAppOnAutoStop";
            this.textBoxRunExtraAppOnAutoStop.Size = new System.Drawing.Size(191, 20);
            this.textBoxRunExtraAppOnAutoStop.TabIndex = 5;
            // 
            // checkBoxBeepOnError
            // 
            this.checkBoxBeepOnError.AutoSize = true;
            this.checkBoxBeepOnError.Location = new System.Drawing.Point(7, 79);
            this.checkBoxBeepOnError.Name = "checkBoxBeepOnError";
            this.checkBoxBeepOnError.Size = new System.Drawing.Size(90, 17);
            this.checkBoxBeepOnError.TabIndex = 6;
            this.checkBoxBeepOnError.Text = "Beep on error";
            this.checkBoxBeepOnError.UseVisualStyleBackColor = true;
            // 
            // numericUpDownPauseOnErrorSeconds
            // 
            this.numericUpDownPauseOnErrorSeconds.Location = new System.Drawing.Point(168, 99);
            this.numericUpDownPauseOnErrorSeconds.Maximum = new decimal(new int[] {
            999999999,
            0,
            0,
            0});
            this.numericUpDownPauseOnErrorSeconds.Name = "numericUpDownPauseOnErrorSeconds";
            this.numericUpDownPauseOnErrorSeconds.Size = new System.Drawing.Size(48, 20);
            this.numericUpDownPauseOnErrorSeconds.TabIndex = 8;
            // 
            // checkBoxPauseOnError
            // 
            this.checkBoxPauseOnError.AutoSize = true;
            this.checkBoxPauseOnError.Location = new System.Drawing.Point(7, 102);
            this.checkBoxPauseOnError.Name = "checkBoxPauseOnError";
            this.checkBoxPauseOnError.Size = new System.Drawing.Size(155, 17);
            this.checkBoxPauseOnError.TabIndex = 7;
            this.checkBoxPauseOnError.Text = "Delay after error N seconds";
            this.checkBoxPauseOnError.UseVisualStyleBackColor = true;
            // 
            // checkBoxLogUiEnable
            // 
            this.checkBoxLogUiEnable.AutoSize = true;
            this.checkBoxLogUiEnable.Location = new System.Drawing.Point(7, 10);
            this.checkBoxLogUiEnable.Name = "checkBoxLogUiEnable";
            this.checkBoxLogUiEnable.Size = new System.Drawing.Size(93, 17);
            this.checkBoxLogUiEnable.TabIndex = 9;
            this.checkBoxLogUiEnable.Text = "Log UI enable";
            this.checkBoxLogUiEnable.UseVisualStyleBackColor = true;
            // 
            // productShowOnlyCheck
            // 
            this.productShowOnlyCheck.AutoSize = true;
            this.productShowOnlyCheck.Location = new System.Drawing.Point(7, 125);
            this.productShowOnlyCheck.Name = "productShowOnlyCheck";
            this.productShowOnlyCheck.Size = new System.Drawing.Size(119, 17);
            this.productShowOnlyCheck.TabIndex = 10;
            this.productShowOnlyCheck.Text = "Show only products";
            this.productShowOnlyCheck.UseVisualStyleBackColor = true;
            // 
            // EventLogSettingsDlg
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(600, 154);
            this.Controls.Add(this.productShowOnlyCheck);
            this.Controls.Add(this.checkBoxLogUiEnable);
            this.Controls.Add(this.numericUpDownPauseOnErrorSeconds);
            this.Controls.Add(this.checkBoxPauseOnError);
            this.Controls.Add(this.checkBoxBeepOnError);
            this.Controls.Add(this.textBoxRunExtraAppOnAutoStop);
            this.Controls.Add(this.checkBoxRunExtraAppOnAutoStop);
            this.Controls.Add(this.numericUpDownAutoLogRange);
            this.Controls.Add(this.checkBoxAutoLogStop);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventLogSettingsDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EventLog settings";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventLogSettingsDlg_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAutoLogRange)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPauseOnErrorSeconds)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
