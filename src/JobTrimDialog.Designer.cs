namespace DVDSwarm
{
    partial class JobTrimDialog
    {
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
            this.components = new System.ComponentModel.Container();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelEndTimecode = new System.Windows.Forms.Label();
            this.labelStartTimecode = new System.Windows.Forms.Label();
            this.numericUpDownStartTimecodeHours = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonTrimByFrame = new System.Windows.Forms.RadioButton();
            this.radioButtonTrimByTimecode = new System.Windows.Forms.RadioButton();
            this.numericUpDownStartTimecodeFrames = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEndTimecodeFrames = new System.Windows.Forms.NumericUpDown();
            this.checkBoxTrimToEnd = new System.Windows.Forms.CheckBox();
            this.numericUpDownEndTimecodeSeconds = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEndTimecodeMinutes = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEndTimecodeHours = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownEndFrameNumber = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownStartTimecodeMinutes = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownStartTimecodeSeconds = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownStartFrameNumber = new System.Windows.Forms.NumericUpDown();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeHours)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeHours)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndFrameNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeMinutes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartFrameNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(61, 186);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(142, 186);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelEndTimecode
            // 
            this.labelEndTimecode.AutoSize = true;
            this.labelEndTimecode.Enabled = false;
            this.labelEndTimecode.Location = new System.Drawing.Point(18, 127);
            this.labelEndTimecode.Name = "labelEndTimecode";
            this.labelEndTimecode.Size = new System.Drawing.Size(29, 13);
            this.labelEndTimecode.TabIndex = 0;
            this.labelEndTimecode.Text = "End:";
            // 
            // labelStartTimecode
            // 
            this.labelStartTimecode.AutoSize = true;
            this.labelStartTimecode.Location = new System.Drawing.Point(18, 61);
            this.labelStartTimecode.Name = "labelStartTimecode";
            this.labelStartTimecode.Size = new System.Drawing.Size(32, 13);
            this.labelStartTimecode.TabIndex = 0;
            this.labelStartTimecode.Text = "Start:";
            // 
            // numericUpDownStartTimecodeHours
            // 
            this.numericUpDownStartTimecodeHours.Location = new System.Drawing.Point(56, 59);
            this.numericUpDownStartTimecodeHours.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownStartTimecodeHours.Name = "numericUpDownStartTimecodeHours";
            this.numericUpDownStartTimecodeHours.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownStartTimecodeHours.TabIndex = 3;
            this.numericUpDownStartTimecodeHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownStartTimecodeHours, "Start Time Hour Mark");
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonTrimByFrame);
            this.groupBox1.Controls.Add(this.radioButtonTrimByTimecode);
            this.groupBox1.Controls.Add(this.numericUpDownStartTimecodeFrames);
            this.groupBox1.Controls.Add(this.numericUpDownEndTimecodeFrames);
            this.groupBox1.Controls.Add(this.checkBoxTrimToEnd);
            this.groupBox1.Controls.Add(this.numericUpDownEndTimecodeSeconds);
            this.groupBox1.Controls.Add(this.numericUpDownEndTimecodeMinutes);
            this.groupBox1.Controls.Add(this.numericUpDownEndTimecodeHours);
            this.groupBox1.Controls.Add(this.labelEndTimecode);
            this.groupBox1.Controls.Add(this.labelStartTimecode);
            this.groupBox1.Controls.Add(this.numericUpDownEndFrameNumber);
            this.groupBox1.Controls.Add(this.numericUpDownStartTimecodeHours);
            this.groupBox1.Controls.Add(this.numericUpDownStartTimecodeMinutes);
            this.groupBox1.Controls.Add(this.numericUpDownStartTimecodeSeconds);
            this.groupBox1.Controls.Add(this.numericUpDownStartFrameNumber);
            this.groupBox1.Location = new System.Drawing.Point(13, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(252, 164);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // radioButtonTrimByFrame
            // 
            this.radioButtonTrimByFrame.AutoSize = true;
            this.radioButtonTrimByFrame.Location = new System.Drawing.Point(110, 20);
            this.radioButtonTrimByFrame.Name = "radioButtonTrimByFrame";
            this.radioButtonTrimByFrame.Size = new System.Drawing.Size(54, 17);
            this.radioButtonTrimByFrame.TabIndex = 2;
            this.radioButtonTrimByFrame.Text = "Frame";
            this.toolTip1.SetToolTip(this.radioButtonTrimByFrame, "Trim Video By Frame Number");
            this.radioButtonTrimByFrame.UseVisualStyleBackColor = true;
            this.radioButtonTrimByFrame.CheckedChanged += new System.EventHandler(this.radioButtonTrimByTimecode_CheckedChanged);
            // 
            // radioButtonTrimByTimecode
            // 
            this.radioButtonTrimByTimecode.AutoSize = true;
            this.radioButtonTrimByTimecode.Checked = true;
            this.radioButtonTrimByTimecode.Location = new System.Drawing.Point(21, 20);
            this.radioButtonTrimByTimecode.Name = "radioButtonTrimByTimecode";
            this.radioButtonTrimByTimecode.Size = new System.Drawing.Size(72, 17);
            this.radioButtonTrimByTimecode.TabIndex = 1;
            this.radioButtonTrimByTimecode.TabStop = true;
            this.radioButtonTrimByTimecode.Text = "Timecode";
            this.toolTip1.SetToolTip(this.radioButtonTrimByTimecode, "Trim Video By Timecode");
            this.radioButtonTrimByTimecode.UseVisualStyleBackColor = true;
            this.radioButtonTrimByTimecode.CheckedChanged += new System.EventHandler(this.radioButtonTrimByTimecode_CheckedChanged);
            // 
            // numericUpDownStartTimecodeFrames
            // 
            this.numericUpDownStartTimecodeFrames.Location = new System.Drawing.Point(191, 59);
            this.numericUpDownStartTimecodeFrames.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownStartTimecodeFrames.Name = "numericUpDownStartTimecodeFrames";
            this.numericUpDownStartTimecodeFrames.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownStartTimecodeFrames.TabIndex = 6;
            this.numericUpDownStartTimecodeFrames.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownStartTimecodeFrames, "Start Time Frame Mark");
            // 
            // numericUpDownEndTimecodeFrames
            // 
            this.numericUpDownEndTimecodeFrames.Enabled = false;
            this.numericUpDownEndTimecodeFrames.Location = new System.Drawing.Point(191, 125);
            this.numericUpDownEndTimecodeFrames.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownEndTimecodeFrames.Name = "numericUpDownEndTimecodeFrames";
            this.numericUpDownEndTimecodeFrames.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownEndTimecodeFrames.TabIndex = 11;
            this.numericUpDownEndTimecodeFrames.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEndTimecodeFrames, "End Time Frame Mark");
            // 
            // checkBoxTrimToEnd
            // 
            this.checkBoxTrimToEnd.AutoSize = true;
            this.checkBoxTrimToEnd.Checked = true;
            this.checkBoxTrimToEnd.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxTrimToEnd.Location = new System.Drawing.Point(21, 102);
            this.checkBoxTrimToEnd.Name = "checkBoxTrimToEnd";
            this.checkBoxTrimToEnd.Size = new System.Drawing.Size(156, 17);
            this.checkBoxTrimToEnd.TabIndex = 7;
            this.checkBoxTrimToEnd.Text = "Trim to the end of the video";
            this.checkBoxTrimToEnd.UseVisualStyleBackColor = true;
            this.checkBoxTrimToEnd.CheckedChanged += new System.EventHandler(this.checkBoxTrimToEnd_CheckedChanged);
            // 
            // numericUpDownEndTimecodeSeconds
            // 
            this.numericUpDownEndTimecodeSeconds.Enabled = false;
            this.numericUpDownEndTimecodeSeconds.Location = new System.Drawing.Point(146, 125);
            this.numericUpDownEndTimecodeSeconds.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownEndTimecodeSeconds.Name = "numericUpDownEndTimecodeSeconds";
            this.numericUpDownEndTimecodeSeconds.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownEndTimecodeSeconds.TabIndex = 10;
            this.numericUpDownEndTimecodeSeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEndTimecodeSeconds, "End Time Seconds Mark");
            // 
            // numericUpDownEndTimecodeMinutes
            // 
            this.numericUpDownEndTimecodeMinutes.Enabled = false;
            this.numericUpDownEndTimecodeMinutes.Location = new System.Drawing.Point(101, 125);
            this.numericUpDownEndTimecodeMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownEndTimecodeMinutes.Name = "numericUpDownEndTimecodeMinutes";
            this.numericUpDownEndTimecodeMinutes.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownEndTimecodeMinutes.TabIndex = 9;
            this.numericUpDownEndTimecodeMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEndTimecodeMinutes, "End Time Minute Mark");
            // 
            // numericUpDownEndTimecodeHours
            // 
            this.numericUpDownEndTimecodeHours.Enabled = false;
            this.numericUpDownEndTimecodeHours.Location = new System.Drawing.Point(56, 125);
            this.numericUpDownEndTimecodeHours.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.numericUpDownEndTimecodeHours.Name = "numericUpDownEndTimecodeHours";
            this.numericUpDownEndTimecodeHours.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownEndTimecodeHours.TabIndex = 8;
            this.numericUpDownEndTimecodeHours.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEndTimecodeHours, "End Time Hour Mark");
            // 
            // numericUpDownEndFrameNumber
            // 
            this.numericUpDownEndFrameNumber.Location = new System.Drawing.Point(56, 125);
            this.numericUpDownEndFrameNumber.Maximum = new decimal(new int[] {
            1200000,
            0,
            0,
            0});
            this.numericUpDownEndFrameNumber.Name = "numericUpDownEndFrameNumber";
            this.numericUpDownEndFrameNumber.Size = new System.Drawing.Size(98, 20);
            this.numericUpDownEndFrameNumber.TabIndex = 13;
            this.numericUpDownEndFrameNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownEndFrameNumber, "Start Time Frame Mark");
            this.numericUpDownEndFrameNumber.Visible = false;
            // 
            // numericUpDownStartTimecodeMinutes
            // 
            this.numericUpDownStartTimecodeMinutes.Location = new System.Drawing.Point(101, 59);
            this.numericUpDownStartTimecodeMinutes.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownStartTimecodeMinutes.Name = "numericUpDownStartTimecodeMinutes";
            this.numericUpDownStartTimecodeMinutes.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownStartTimecodeMinutes.TabIndex = 4;
            this.numericUpDownStartTimecodeMinutes.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownStartTimecodeMinutes, "Start Time Minute Mark");
            // 
            // numericUpDownStartTimecodeSeconds
            // 
            this.numericUpDownStartTimecodeSeconds.Location = new System.Drawing.Point(146, 59);
            this.numericUpDownStartTimecodeSeconds.Maximum = new decimal(new int[] {
            59,
            0,
            0,
            0});
            this.numericUpDownStartTimecodeSeconds.Name = "numericUpDownStartTimecodeSeconds";
            this.numericUpDownStartTimecodeSeconds.Size = new System.Drawing.Size(39, 20);
            this.numericUpDownStartTimecodeSeconds.TabIndex = 5;
            this.numericUpDownStartTimecodeSeconds.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownStartTimecodeSeconds, "Start Time Seconds Mark");
            // 
            // numericUpDownStartFrameNumber
            // 
            this.numericUpDownStartFrameNumber.Location = new System.Drawing.Point(56, 59);
            this.numericUpDownStartFrameNumber.Maximum = new decimal(new int[] {
            1200000,
            0,
            0,
            0});
            this.numericUpDownStartFrameNumber.Name = "numericUpDownStartFrameNumber";
            this.numericUpDownStartFrameNumber.Size = new System.Drawing.Size(98, 20);
            this.numericUpDownStartFrameNumber.TabIndex = 12;
            this.numericUpDownStartFrameNumber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.numericUpDownStartFrameNumber, "Start Time Frame Mark");
            this.numericUpDownStartFrameNumber.Visible = false;
            // 
            // JobTrimDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(278, 216);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JobTrimDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Trim Video";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.JobTrimDialog_FormClosing);
            this.Load += new System.EventHandler(this.JobTrimDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeHours)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndTimecodeHours)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownEndFrameNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeMinutes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartTimecodeSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartFrameNumber)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label labelEndTimecode;
        private System.Windows.Forms.Label labelStartTimecode;
        private System.Windows.Forms.NumericUpDown numericUpDownStartTimecodeHours;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.NumericUpDown numericUpDownStartTimecodeSeconds;
        private System.Windows.Forms.NumericUpDown numericUpDownStartTimecodeMinutes;
        private System.Windows.Forms.NumericUpDown numericUpDownEndTimecodeSeconds;
        private System.Windows.Forms.NumericUpDown numericUpDownEndTimecodeMinutes;
        private System.Windows.Forms.NumericUpDown numericUpDownEndTimecodeHours;
        private System.Windows.Forms.CheckBox checkBoxTrimToEnd;
        private System.Windows.Forms.NumericUpDown numericUpDownStartTimecodeFrames;
        private System.Windows.Forms.NumericUpDown numericUpDownEndTimecodeFrames;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.RadioButton radioButtonTrimByFrame;
        private System.Windows.Forms.RadioButton radioButtonTrimByTimecode;
        private System.Windows.Forms.NumericUpDown numericUpDownEndFrameNumber;
        private System.Windows.Forms.NumericUpDown numericUpDownStartFrameNumber;
    }
}
