/*
 * Lets the user set one audio track's output format, delay, dynamic range compression and
 * normalizing, and exposes the choices through read-only properties once the dialog closes. The
 * constructor fills the controls from the current settings and lists the output formats
 * Utility.GetSupportedAudioOutputFormats returns for the source format and container. Changing the
 * selected output format updates _outputFormat and decides again whether the two checkboxes are
 * enabled. OK and Cancel only set DialogResult; the caller decides whether to read the properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DVDSwarm
{
    public class EditAudioTrackDialog : Form
    {
        private NumericUpDown numericUpDownDelay;
        private Label labelAudioDelay;
        private Label labelAudioDelayMilliseconds;
        private Button buttonOK;
        private Label labelOutputFormat;
        private ComboBox comboBoxOutputFormat;
        private GroupBox groupBox1;
        private Button buttonCancel;
        private Label labelFormatValue;
        private Label labelFormat;
        private CheckBox checkBoxAudioDrc;
        private CheckBox checkBoxAudioNormalize;
        private AudioFormat _sourceFormat = AudioFormat.Ac3;
        private AudioFormat _outputFormat = AudioFormat.Vorbis;
        private OutputContainerFormat _package = OutputContainerFormat.Matroska;

        /// <summary>
        /// The spinner limits the value to -120000 through 120000 milliseconds, so it fits in an
        /// int.
        /// </summary>
        public int AudioDelay
        {
            get { return Convert.ToInt32(numericUpDownDelay.Value); }
        }

        public bool AudioDynamicRangeCompression
        {
            get { return checkBoxAudioDrc.Checked; }
        }

        /// <summary>
        /// Keeps the value given to the constructor until the combo box's selection changes.
        /// </summary>
        public AudioFormat AudioOutputFormat
        {
            get { return _outputFormat; }
        }

        public bool AudioNormalize
        {
            get { return checkBoxAudioNormalize.Checked; }
        }

        public EditAudioTrackDialog(AudioFormat source, AudioFormat output, OutputContainerFormat package, 
            int delay, bool drc, bool normalize)
        {
            this.InitializeComponent();
            this.Icon = Properties.Resources.App;

            this.checkBoxAudioDrc.Checked = drc;
            this.checkBoxAudioNormalize.Checked = normalize;

            this.labelFormatValue.Text = Utility.ConvertAudioFormatToName(source);
            // Assigning a delay outside -120000 to 120000 makes the NumericUpDown throw
            // ArgumentOutOfRangeException.
            this.numericUpDownDelay.Value = delay;
            this._sourceFormat = source;
            this._outputFormat = output;
            this._package = package;

            // The list depends on both source format and container. If it is empty, the text is
            // left blank and _outputFormat keeps the value passed in.
            this.comboBoxOutputFormat.Items.Clear();
            this.comboBoxOutputFormat.Items.AddRange(Utility.ConvertAudioFormatToNames(Utility.GetSupportedAudioOutputFormats(this._sourceFormat, this._package)));

            if (this.comboBoxOutputFormat.Items.Count > 0)
            {
                // Setting Text to a name in the list selects it, which raises SelectedIndexChanged
                // and runs the enable logic. A name not in the list selects nothing.
                this.comboBoxOutputFormat.Text = Utility.ConvertAudioFormatToName(this._outputFormat);
            }

            // Runs after the selection is made, so for a source other than Ac3 or Dts both
            // checkboxes end up disabled even if the handler enabled them.
            if (this._sourceFormat != AudioFormat.Ac3 && this._sourceFormat != AudioFormat.Dts)
            {
                this.checkBoxAudioDrc.Enabled = false;
                this.checkBoxAudioNormalize.Enabled = false;
            }
        }

        private void comboBoxOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the displayed name back to a format, so names from ConvertAudioFormatToNames
            // must round-trip through ConvertAudioFormatFromName.
            this._outputFormat = Utility.ConvertAudioFormatFromName(this.comboBoxOutputFormat.Text);

            // Both are enabled first and then disabled where a rule applies, so each selection
            // starts from the same state.
            this.checkBoxAudioDrc.Enabled = true;
            this.checkBoxAudioNormalize.Enabled = true;
            // Both options are disabled when the output format equals the source, for example Ac3
            // to Ac3, and for sources other than Ac3 or Dts.
            if (this._sourceFormat == this._outputFormat ||
                (this._sourceFormat != AudioFormat.Ac3 && this._sourceFormat != AudioFormat.Dts))
            {
                this.checkBoxAudioDrc.Enabled = false;
                this.checkBoxAudioNormalize.Enabled = false;
            }
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.numericUpDownDelay = new System.Windows.Forms.NumericUpDown();
            this.labelAudioDelay = new System.Windows.Forms.Label();
            this.labelAudioDelayMilliseconds = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.labelOutputFormat = new System.Windows.Forms.Label();
            this.comboBoxOutputFormat = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxAudioDrc = new System.Windows.Forms.CheckBox();
            this.checkBoxAudioNormalize = new System.Windows.Forms.CheckBox();
            this.labelFormatValue = new System.Windows.Forms.Label();
            this.labelFormat = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericUpDownDelay
            // 
            this.numericUpDownDelay.Location = new System.Drawing.Point(95, 69);
            this.numericUpDownDelay.Maximum = new decimal(new int[] {
            120000,
            0,
            0,
            0});
            this.numericUpDownDelay.Minimum = new decimal(new int[] {
            120000,
            0,
            0,
            -2147483648});
            this.numericUpDownDelay.Name = "numericUpDownDelay";
            this.numericUpDownDelay.Size = new System.Drawing.Size(121, 20);
            this.numericUpDownDelay.TabIndex = 2;
            this.numericUpDownDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // labelAudioDelay
            // 
            this.labelAudioDelay.AutoSize = true;
            this.labelAudioDelay.Location = new System.Drawing.Point(22, 71);
            this.labelAudioDelay.Name = "labelAudioDelay";
            this.labelAudioDelay.Size = new System.Drawing.Size(67, 13);
            this.labelAudioDelay.TabIndex = 0;
            this.labelAudioDelay.Text = "Audio Delay:";
            // 
            // labelAudioDelayMilliseconds
            // 
            this.labelAudioDelayMilliseconds.AutoSize = true;
            this.labelAudioDelayMilliseconds.Location = new System.Drawing.Point(222, 71);
            this.labelAudioDelayMilliseconds.Name = "labelAudioDelayMilliseconds";
            this.labelAudioDelayMilliseconds.Size = new System.Drawing.Size(63, 13);
            this.labelAudioDelayMilliseconds.TabIndex = 0;
            this.labelAudioDelayMilliseconds.Text = "milliseconds";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(85, 177);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // labelOutputFormat
            // 
            this.labelOutputFormat.AutoSize = true;
            this.labelOutputFormat.Location = new System.Drawing.Point(13, 45);
            this.labelOutputFormat.Name = "labelOutputFormat";
            this.labelOutputFormat.Size = new System.Drawing.Size(77, 13);
            this.labelOutputFormat.TabIndex = 0;
            this.labelOutputFormat.Text = "Output Format:";
            // 
            // comboBoxOutputFormat
            // 
            this.comboBoxOutputFormat.FormattingEnabled = true;
            this.comboBoxOutputFormat.Location = new System.Drawing.Point(95, 42);
            this.comboBoxOutputFormat.Name = "comboBoxOutputFormat";
            this.comboBoxOutputFormat.Size = new System.Drawing.Size(121, 21);
            this.comboBoxOutputFormat.TabIndex = 1;
            this.comboBoxOutputFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxOutputFormat_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxAudioDrc);
            this.groupBox1.Controls.Add(this.checkBoxAudioNormalize);
            this.groupBox1.Controls.Add(this.labelFormatValue);
            this.groupBox1.Controls.Add(this.labelFormat);
            this.groupBox1.Controls.Add(this.numericUpDownDelay);
            this.groupBox1.Controls.Add(this.comboBoxOutputFormat);
            this.groupBox1.Controls.Add(this.labelAudioDelay);
            this.groupBox1.Controls.Add(this.labelOutputFormat);
            this.groupBox1.Controls.Add(this.labelAudioDelayMilliseconds);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 149);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // checkBoxAudioDrc
            // 
            this.checkBoxAudioDrc.AutoSize = true;
            this.checkBoxAudioDrc.Checked = true;
            this.checkBoxAudioDrc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAudioDrc.Location = new System.Drawing.Point(95, 95);
            this.checkBoxAudioDrc.Name = "checkBoxAudioDrc";
            this.checkBoxAudioDrc.Size = new System.Drawing.Size(165, 17);
            this.checkBoxAudioDrc.TabIndex = 3;
            this.checkBoxAudioDrc.Text = "Dynamic Range Compression";
            this.checkBoxAudioDrc.UseVisualStyleBackColor = true;
            // 
            // checkBoxAudioNormalize
            // 
            this.checkBoxAudioNormalize.AutoSize = true;
            this.checkBoxAudioNormalize.Checked = true;
            this.checkBoxAudioNormalize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAudioNormalize.Location = new System.Drawing.Point(95, 118);
            this.checkBoxAudioNormalize.Name = "checkBoxAudioNormalize";
            this.checkBoxAudioNormalize.Size = new System.Drawing.Size(140, 17);
            this.checkBoxAudioNormalize.TabIndex = 4;
            this.checkBoxAudioNormalize.Text = "Normalize Sound Levels";
            this.checkBoxAudioNormalize.UseVisualStyleBackColor = true;
            // 
            // labelFormatValue
            // 
            this.labelFormatValue.AutoSize = true;
            this.labelFormatValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelFormatValue.Location = new System.Drawing.Point(99, 16);
            this.labelFormatValue.Name = "labelFormatValue";
            this.labelFormatValue.Size = new System.Drawing.Size(0, 13);
            this.labelFormatValue.TabIndex = 7;
            // 
            // labelFormat
            // 
            this.labelFormat.AutoSize = true;
            this.labelFormat.Location = new System.Drawing.Point(47, 16);
            this.labelFormat.Name = "labelFormat";
            this.labelFormat.Size = new System.Drawing.Size(42, 13);
            this.labelFormat.TabIndex = 0;
            this.labelFormat.Text = "Format:";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(166, 177);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // EditAudioTrackDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(327, 212);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditAudioTrackDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Audio Track";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDelay)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
