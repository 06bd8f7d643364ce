using System;
using System.Windows.Forms;

namespace DVDSwarm
{
    public partial class ConvertAudioDialog
    {
        #region Private Methods (5) 

        private void CancelConversion()
        {
            if (_flacEncoder != null)
            {
                _flacEncoder.Cancel();
            }

            if (_neroAacEncoder != null)
            {
                _neroAacEncoder.Cancel();
            }

            if (_oggEncoder != null)
            {
                _oggEncoder.Cancel();
            }

            if (_wavi != null)
            {
                _wavi.Cancel();
            }
        }

        private void FinalizeConversion()
        {
            if (_inputFormat != DVDSwarm.AudioFormat.Wav)
            {
                if (System.IO.File.Exists(System.IO.Path.ChangeExtension(_filename, "avs")))
                {
                    System.IO.File.Delete(System.IO.Path.ChangeExtension(_filename, "avs"));
                }
                if (_outputFormat != DVDSwarm.AudioFormat.Wav)
                {
                    if (System.IO.File.Exists(System.IO.Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(DVDSwarm.AudioFormat.Wav))))
                    {
                        System.IO.File.Delete(System.IO.Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(DVDSwarm.AudioFormat.Wav)));
                    }
                }
            }

            _isConversionRunning = false;

            Invoke(new UpdateUIFromThread(UpdateUI));
        }

        private void InitializeConversion()
        {
            _isConversionRunning = true;

            Invoke(new UpdateUIFromThread(UpdateUI));

            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Starting Conversion." });

            if (_inputFormat != DVDSwarm.AudioFormat.Wav)
            {
                ExecuteWavi();
            }
            else
            {
                if (_outputFormat == DVDSwarm.AudioFormat.Aac) { ExecuteNeroAacEncoder(); }
                if (_outputFormat == DVDSwarm.AudioFormat.Flac) { ExecuteFlacEncoder(); }
                if (_outputFormat == DVDSwarm.AudioFormat.Vorbis) { ExecuteOggEncoder(); }
            }
        }

        private void UpdateUI()
        {
            buttonBrowse.Enabled = !_isConversionRunning;
            buttonCancel.Visible = _isConversionRunning;
            buttonClose.Enabled = !_isConversionRunning;
            buttonConvert.Visible = !_isConversionRunning;

            checkBoxAudioDrc.Enabled = !_isConversionRunning;
            checkBoxAudioNormalize.Enabled = !_isConversionRunning;
            comboBoxAudioQuality.Enabled = !_isConversionRunning;
            comboBoxOutputFormat.Enabled = !_isConversionRunning;

            labelAudioSource.Enabled = !_isConversionRunning;
            labelAudioQuality.Enabled = !_isConversionRunning;
            labelOutputFormat.Enabled = !_isConversionRunning;
            textBoxAudioSource.Enabled = !_isConversionRunning;

            labelProgress.Visible = _isConversionRunning;
        }

        private void UpdateStatusLabelText(string value)
        {
            labelProgress.Text = value;
        }

        #endregion Private Methods

        #region Protected Methods (1) 

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion Protected Methods

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            buttonBrowse = new System.Windows.Forms.Button();
            buttonConvert = new System.Windows.Forms.Button();
            buttonClose = new System.Windows.Forms.Button();
            textBoxAudioSource = new System.Windows.Forms.TextBox();
            labelAudioSource = new System.Windows.Forms.Label();
            groupBoxAudioSource = new System.Windows.Forms.GroupBox();
            labelProgress = new System.Windows.Forms.Label();
            checkBoxAudioDrc = new System.Windows.Forms.CheckBox();
            checkBoxAudioNormalize = new System.Windows.Forms.CheckBox();
            labelAudioQuality = new System.Windows.Forms.Label();
            comboBoxAudioQuality = new System.Windows.Forms.ComboBox();
            labelOutputFormat = new System.Windows.Forms.Label();
            comboBoxOutputFormat = new System.Windows.Forms.ComboBox();
            buttonCancel = new System.Windows.Forms.Button();
            openFileDialog = new System.Windows.Forms.OpenFileDialog();
            groupBoxAudioSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBrowse
            // 
            buttonBrowse.Location = new System.Drawing.Point(340, 45);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new System.Drawing.Size(75, 23);
            buttonBrowse.TabIndex = 2;
            buttonBrowse.Text = "Browse";
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // buttonConvert
            // 
            buttonConvert.Enabled = false;
            buttonConvert.Location = new System.Drawing.Point(340, 154);
            buttonConvert.Name = "buttonConvert";
            buttonConvert.Size = new System.Drawing.Size(75, 23);
            buttonConvert.TabIndex = 7;
            buttonConvert.Text = "Convert";
            buttonConvert.UseVisualStyleBackColor = true;
            buttonConvert.Click += new System.EventHandler(this.buttonConvert_Click);
            // 
            // buttonClose
            // 
            buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonClose.Location = new System.Drawing.Point(191, 211);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(75, 23);
            buttonClose.TabIndex = 8;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            // 
            // textBoxAudioSource
            // 
            textBoxAudioSource.Location = new System.Drawing.Point(100, 19);
            textBoxAudioSource.Name = "textBoxAudioSource";
            textBoxAudioSource.Size = new System.Drawing.Size(315, 20);
            textBoxAudioSource.TabIndex = 1;
            // 
            // labelAudioSource
            // 
            labelAudioSource.AutoSize = true;
            labelAudioSource.Location = new System.Drawing.Point(20, 22);
            labelAudioSource.Name = "labelAudioSource";
            labelAudioSource.Size = new System.Drawing.Size(74, 13);
            labelAudioSource.TabIndex = 0;
            labelAudioSource.Text = "Audio Source:";
            // 
            // groupBoxAudioSource
            // 
            groupBoxAudioSource.Controls.Add(labelProgress);
            groupBoxAudioSource.Controls.Add(checkBoxAudioDrc);
            groupBoxAudioSource.Controls.Add(checkBoxAudioNormalize);
            groupBoxAudioSource.Controls.Add(labelAudioQuality);
            groupBoxAudioSource.Controls.Add(comboBoxAudioQuality);
            groupBoxAudioSource.Controls.Add(labelOutputFormat);
            groupBoxAudioSource.Controls.Add(comboBoxOutputFormat);
            groupBoxAudioSource.Controls.Add(textBoxAudioSource);
            groupBoxAudioSource.Controls.Add(labelAudioSource);
            groupBoxAudioSource.Controls.Add(buttonConvert);
            groupBoxAudioSource.Controls.Add(buttonBrowse);
            groupBoxAudioSource.Controls.Add(buttonCancel);
            groupBoxAudioSource.Location = new System.Drawing.Point(12, 12);
            groupBoxAudioSource.Name = "groupBoxAudioSource";
            groupBoxAudioSource.Size = new System.Drawing.Size(432, 187);
            groupBoxAudioSource.TabIndex = 0;
            groupBoxAudioSource.TabStop = false;
            // 
            // labelProgress
            // 
            labelProgress.AutoSize = true;
            labelProgress.Location = new System.Drawing.Point(52, 159);
            labelProgress.Name = "labelProgress";
            labelProgress.Size = new System.Drawing.Size(35, 13);
            labelProgress.TabIndex = 0;
            labelProgress.Text = "label1";
            labelProgress.Visible = false;
            // 
            // checkBoxAudioDrc
            // 
            checkBoxAudioDrc.AutoSize = true;
            checkBoxAudioDrc.Checked = true;
            checkBoxAudioDrc.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxAudioDrc.Enabled = false;
            checkBoxAudioDrc.Location = new System.Drawing.Point(100, 101);
            checkBoxAudioDrc.Name = "checkBoxAudioDrc";
            checkBoxAudioDrc.Size = new System.Drawing.Size(165, 17);
            checkBoxAudioDrc.TabIndex = 5;
            checkBoxAudioDrc.Text = "Dynamic Range Compression";
            checkBoxAudioDrc.UseVisualStyleBackColor = true;
            checkBoxAudioDrc.CheckedChanged += new System.EventHandler(this.checkBoxAudioDrc_CheckedChanged);
            // 
            // checkBoxAudioNormalize
            // 
            checkBoxAudioNormalize.AutoSize = true;
            checkBoxAudioNormalize.Checked = true;
            checkBoxAudioNormalize.CheckState = System.Windows.Forms.CheckState.Checked;
            checkBoxAudioNormalize.Enabled = false;
            checkBoxAudioNormalize.Location = new System.Drawing.Point(100, 124);
            checkBoxAudioNormalize.Name = "checkBoxAudioNormalize";
            checkBoxAudioNormalize.Size = new System.Drawing.Size(140, 17);
            checkBoxAudioNormalize.TabIndex = 5;
            checkBoxAudioNormalize.Text = "Normalize Sound Levels";
            checkBoxAudioNormalize.UseVisualStyleBackColor = true;
            checkBoxAudioNormalize.CheckedChanged += new System.EventHandler(this.checkBoxAudioNormalize_CheckedChanged);
            // 
            // labelAudioQuality
            // 
            labelAudioQuality.AutoSize = true;
            labelAudioQuality.Enabled = false;
            labelAudioQuality.Location = new System.Drawing.Point(52, 77);
            labelAudioQuality.Name = "labelAudioQuality";
            labelAudioQuality.Size = new System.Drawing.Size(42, 13);
            labelAudioQuality.TabIndex = 0;
            labelAudioQuality.Text = "Quality:";
            labelAudioQuality.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxAudioQuality
            // 
            comboBoxAudioQuality.Enabled = false;
            comboBoxAudioQuality.FormattingEnabled = true;
            comboBoxAudioQuality.Location = new System.Drawing.Point(100, 74);
            comboBoxAudioQuality.Name = "comboBoxAudioQuality";
            comboBoxAudioQuality.Size = new System.Drawing.Size(121, 21);
            comboBoxAudioQuality.TabIndex = 4;
            comboBoxAudioQuality.SelectedIndexChanged += new System.EventHandler(this.comboBoxAudioQuality_SelectedIndexChanged);
            // 
            // labelOutputFormat
            // 
            labelOutputFormat.AutoSize = true;
            labelOutputFormat.Enabled = false;
            labelOutputFormat.Location = new System.Drawing.Point(17, 50);
            labelOutputFormat.Name = "labelOutputFormat";
            labelOutputFormat.Size = new System.Drawing.Size(77, 13);
            labelOutputFormat.TabIndex = 0;
            labelOutputFormat.Text = "Output Format:";
            // 
            // comboBoxOutputFormat
            // 
            comboBoxOutputFormat.Enabled = false;
            comboBoxOutputFormat.FormattingEnabled = true;
            comboBoxOutputFormat.Location = new System.Drawing.Point(100, 47);
            comboBoxOutputFormat.Name = "comboBoxOutputFormat";
            comboBoxOutputFormat.Size = new System.Drawing.Size(121, 21);
            comboBoxOutputFormat.TabIndex = 3;
            comboBoxOutputFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxOutputFormat_SelectedIndexChanged);
            // 
            // buttonCancel
            // 
            buttonCancel.Location = new System.Drawing.Point(340, 154);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(75, 23);
            buttonCancel.TabIndex = 9;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Visible = false;
            buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // ConvertAudioDialog
            // 
            this.AcceptButton = buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(457, 243);
            this.Controls.Add(groupBoxAudioSource);
            this.Controls.Add(buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConvertAudioDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DVD Swarm - Audio Converter";
            groupBoxAudioSource.ResumeLayout(false);
            groupBoxAudioSource.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #region Fields (16) 

        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonConvert;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TextBox textBoxAudioSource;
        private System.Windows.Forms.Label labelAudioSource;
        private System.Windows.Forms.GroupBox groupBoxAudioSource;
        private System.Windows.Forms.Label labelOutputFormat;
        private System.Windows.Forms.ComboBox comboBoxOutputFormat;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelAudioQuality;
        private System.Windows.Forms.ComboBox comboBoxAudioQuality;
        private System.Windows.Forms.CheckBox checkBoxAudioDrc;
        private System.Windows.Forms.CheckBox checkBoxAudioNormalize;
        private System.Windows.Forms.Label labelProgress;

        #endregion Fields
    }
}
