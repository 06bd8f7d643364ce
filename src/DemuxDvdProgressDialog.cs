using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DVDSwarm;
using DVDSwarm.Dvd;

namespace DVDSwarm
{
    /// <summary>
    /// Dialog used when demuxing a DVD.
    /// </summary>
    public class DemuxDvdProgressDialog : Form
    {
        #region Controls
        /// <summary>
        /// Cancel button control.
        /// </summary>
        private Button buttonCancel;

        /// <summary>
        /// Stream information label.
        /// </summary>
        private Label labelStreamValue;

        /// <summary>
        /// Progress bar control for the total progress.
        /// </summary>
        private ProgressBar progressBarTotal;

        /// <summary>
        /// Progress bar control for the current progress.
        /// </summary>
        private ProgressBar progressBarCurrent;

        /// <summary>
        /// Timer used for refreshing the progress.
        /// </summary>
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Estimated time remaining label.
        /// </summary>
        private Label labelEtaValue;

        /// <summary>
        /// Pause button control.
        /// </summary>
        private Button buttonPause;
        #endregion

        #region Member Variables
        /// <summary>
        /// IFO reader object.
        /// </summary>
        private IfoReader _dvd = null;

        /// <summary>
        /// Background worker object for demuxing the DVD.
        /// </summary>
        private DemuxerBackgroundWorker _dvdDemuxerBackgroundWorker = null;

        /// <summary>
        /// Output path for the demultiplexer.
        /// </summary>
        private string _dvdDemuxerOutputPath = string.Empty;

        /// <summary>
        /// Flag indicating whether the demuxing was cancelled.
        /// </summary>
        private bool _cancel = false;

        /// <summary>
        /// Job status.
        /// </summary>
        private JobStatus _status = JobStatus.Inactive;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes an instance of the DemuxDvdProgressDialog class.
        /// </summary>
        /// <param name="dvd">IfoReader object.</param>
        /// <param name="path">Output path for demultiplexer.</param>
        public DemuxDvdProgressDialog(IfoReader dvd, string path)
        {
            if (dvd == null)
            {
                throw new ArgumentNullException("dvd");
            }

            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty.");
            }

            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("'" + path + "' not found.");
            }

            InitializeComponent();
            Icon = DVDSwarm.Properties.Resources.App;
            
            _dvd = dvd;
            _dvdDemuxerOutputPath = path;
        }
        #endregion

        /// <summary>
        /// Gets the programs that were damaged during the demuxing process.
        /// </summary>
        public List<string> DamagedPrograms
        {
            // This throws a NullReferenceException if it is read before the dialog has been shown
            // and the demuxer created.
            get { return _dvdDemuxerBackgroundWorker.DamagedPrograms; }
        }

        /// <summary>
        /// Gets the job status.
        /// </summary>
        public JobStatus Status
        {
            get { return _status; }
        }

        #region Helper / Private Methods
        /// <summary>
        /// Cancels the demuxing operation.
        /// </summary>
        private void CancelDemux()
        {
            // Repeated clicks on Cancel are ignored, so the demuxer is asked to cancel only once.
            if (_cancel)
            {
                return;
            }
            _cancel = true;

            if (_dvdDemuxerBackgroundWorker != null)
            {
                _dvdDemuxerBackgroundWorker.Cancel();
            }
        }

        /// <summary>
        /// Delegate method for updating the eta label.
        /// </summary>
        /// <param name="value">Timecode object.</param>
        private delegate void UpdateEtaFromThread(Timecode value);

        /// <summary>
        /// Sets the eta (estimated time of arrival) label.
        /// </summary>
        /// <param name="value">Timecode object.</param>
        private void UpdateEta(Timecode value)
        {
            labelEtaValue.Text = value.ToString("hh:mm:ss");
        }
        
        /// <summary>
        /// Delegate method for updating the current progress bar control.
        /// </summary>
        /// <param name="value">Integer containing the progress.</param>
        private delegate void UpdateCurrentProgressFromThread(int value);

        /// <summary>
        /// Sets the current progress bar control.
        /// </summary>
        /// <param name="value">Integer containing the progress.</param>
        private void UpdateCurrentProgress(int value)
        {
            // The value must stay between 0 and 100, the range set when the dialog is shown, or
            // the progress bar throws.
            progressBarCurrent.Value = value;
        }

        /// <summary>
        /// Delegate method for updating the stream information.
        /// </summary>
        private delegate void UpdateStreamLabelTextFromThread();

        /// <summary>
        /// Sets the stream information text.
        /// </summary>
        private void UpdateStreamLabelText()
        {
            // The label is only refreshed while the demuxer is active, so after completion it
            // keeps the last title and program shown.
            if (_dvdDemuxerBackgroundWorker.Status == JobStatus.Active)
            {
                StringBuilder streamInfo = new StringBuilder();

                // Numbers are padded to two digits, for example title set 3 and program chain 7
                // give "Title 03, Program 07".
                streamInfo.Append("Title " + _dvdDemuxerBackgroundWorker.TitleSet.ToString("00"));
                streamInfo.Append(", Program " + _dvdDemuxerBackgroundWorker.ProgramChain.ToString("00"));

                labelStreamValue.Text = streamInfo.ToString();
            }
        }
        
        /// <summary>
        /// Delegate method for updating the total progress bar control.
        /// </summary>
        /// <param name="value">Int containing the progress.</param>
        private delegate void UpdateTotalProgressFromThread(int value);
        
        /// <summary>
        /// Sets the total progress bar control.
        /// </summary>
        /// <param name="value">Int containing the progress.</param>
        private void UpdateTotalProgress(int value)
        {
            progressBarTotal.Value = value;
        }
        #endregion

        #region Designer Code
        /// <summary>
        /// Designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases resources used by the control.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for designer support do not modify the contents of this method with the
        /// code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelStreamValue = new System.Windows.Forms.Label();
            this.progressBarTotal = new System.Windows.Forms.ProgressBar();
            this.progressBarCurrent = new System.Windows.Forms.ProgressBar();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelEtaValue = new System.Windows.Forms.Label();
            this.buttonPause = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(191, 88);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // labelStreamValue
            // 
            this.labelStreamValue.AutoSize = true;
            this.labelStreamValue.Location = new System.Drawing.Point(15, 15);
            this.labelStreamValue.Name = "labelStreamValue";
            this.labelStreamValue.Size = new System.Drawing.Size(0, 13);
            this.labelStreamValue.TabIndex = 0;
            // 
            // progressBarTotal
            // 
            this.progressBarTotal.Location = new System.Drawing.Point(16, 61);
            this.progressBarTotal.Name = "progressBarTotal";
            this.progressBarTotal.Size = new System.Drawing.Size(250, 15);
            this.progressBarTotal.TabIndex = 0;
            this.progressBarTotal.Value = 1;
            // 
            // progressBarCurrent
            // 
            this.progressBarCurrent.Location = new System.Drawing.Point(16, 40);
            this.progressBarCurrent.Name = "progressBarCurrent";
            this.progressBarCurrent.Size = new System.Drawing.Size(250, 15);
            this.progressBarCurrent.TabIndex = 0;
            this.progressBarCurrent.Value = 1;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // labelEtaValue
            // 
            this.labelEtaValue.AutoSize = true;
            this.labelEtaValue.Location = new System.Drawing.Point(217, 15);
            this.labelEtaValue.Name = "labelEtaValue";
            this.labelEtaValue.Size = new System.Drawing.Size(49, 13);
            this.labelEtaValue.TabIndex = 0;
            this.labelEtaValue.Text = "00:00:00";
            // 
            // buttonPause
            // 
            this.buttonPause.Location = new System.Drawing.Point(18, 88);
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(75, 23);
            this.buttonPause.TabIndex = 2;
            this.buttonPause.Text = "Pause";
            this.buttonPause.UseVisualStyleBackColor = true;
            this.buttonPause.Click += new System.EventHandler(this.buttonPause_Click);
            // 
            // DemuxDvdProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(281, 123);
            this.Controls.Add(this.buttonPause);
            this.Controls.Add(this.labelEtaValue);
            this.Controls.Add(this.progressBarCurrent);
            this.Controls.Add(this.progressBarTotal);
            this.Controls.Add(this.labelStreamValue);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DemuxDvdProgressDialog";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Demuxing DVD";
            this.Shown += new System.EventHandler(this.DemuxDvdProgressDialog_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DemuxDvdProgressDialog_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelDemux();
        }

        private void DemuxDvdProgressDialog_Shown(object sender, EventArgs e)
        {
            // The range is set before the value, because the bars start at 1 from the designer and
            // a value outside the range throws.
            progressBarCurrent.Minimum = 0;
            progressBarCurrent.Maximum = 100;
            progressBarCurrent.Value = 0;

            progressBarTotal.Minimum = 0;
            progressBarTotal.Maximum = 100;
            progressBarTotal.Value = 0;

            // The demuxer starts only when the dialog is first shown, so the window and its handle
            // exist before Invoke is called.
            ExecuteDemuxer();
        }

        private void DemuxDvdProgressDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window while the demuxer runs cancels it as the Cancel button does; the
            // dialog closes once the demuxer reports completion and the status is known.
            if (_status == JobStatus.Inactive && _dvdDemuxerBackgroundWorker != null)
            {
                e.Cancel = true;
                CancelDemux();
            }
        }

        #region Timer
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Updates are skipped until the current program chain reports more than 1 percent, so
            // the starting values set in ExecuteDemuxer stay visible at first.
            if (_dvdDemuxerBackgroundWorker.ProgramChainProgress > 1)
            {
                // The tick already runs on the UI thread, so these Invoke calls run their
                // delegates directly.
                this.Invoke(new UpdateStreamLabelTextFromThread(UpdateStreamLabelText));
                this.Invoke(new UpdateCurrentProgressFromThread(UpdateCurrentProgress), new object[] { _dvdDemuxerBackgroundWorker.ProgramChainProgress });
                this.Invoke(new UpdateTotalProgressFromThread(UpdateTotalProgress), new object[] { _dvdDemuxerBackgroundWorker.TotalProgress });
                this.Invoke(new UpdateEtaFromThread(UpdateEta), new object[] { _dvdDemuxerBackgroundWorker.ProgramChainTimeRemaining });
            }
        }
        #endregion
        
        /// <summary>
        /// Handles the Completed event for the ExecuteDemuxer object.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">EventArgs object.</param>
        private void ExecuteDemuxer_Completed(object sender, EventArgs e)
        {
            // Completed may arrive from the demuxer's thread; the timer is stopped and the status
            // copied before the dialog closes.
            timer1.Enabled = false;
            _status = _dvdDemuxerBackgroundWorker.Status;

            // After a cancel the bars and the time keep their last values instead of showing
            // finished.
            if (!_cancel)
            {
                this.Invoke(new UpdateCurrentProgressFromThread(UpdateCurrentProgress), new object[] { 100 });
                this.Invoke(new UpdateEtaFromThread(UpdateEta), new object[] { new Timecode() });
            }
            
            // The result is OK even after a cancel or failure, so callers must check Status to
            // learn the outcome.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Executes the demuxer.
        /// </summary>
        private void ExecuteDemuxer()
        {
            _dvdDemuxerBackgroundWorker = new DemuxerBackgroundWorker(_dvd, _dvdDemuxerOutputPath);
            _dvdDemuxerBackgroundWorker.Completed += new System.EventHandler(ExecuteDemuxer_Completed);
            _dvdDemuxerBackgroundWorker.Start();

            this.Invoke(new UpdateStreamLabelTextFromThread(UpdateStreamLabelText));
            this.Invoke(new UpdateCurrentProgressFromThread(UpdateCurrentProgress), new object[] { 0 });
            this.Invoke(new UpdateTotalProgressFromThread(UpdateTotalProgress), new object[] { 0 });
            // Until the first real estimate the time shows one minute, taken from the second
            // argument of the Timecode.
            this.Invoke(new UpdateEtaFromThread(UpdateEta), new object[] { new Timecode(0,1,0,0) } );

            // The timer starts only after the demuxer is running, because the tick reads the
            // demuxer's properties.
            timer1.Enabled = true;
        }

        private void buttonPause_Click(object sender, EventArgs e)
        {
            // Pause toggles; the Paused state read afterwards decides whether the timer stops and
            // what the button says.
            _dvdDemuxerBackgroundWorker.Pause();
            if (_dvdDemuxerBackgroundWorker.Paused)
            {
                timer1.Enabled = false;
                buttonPause.Text = "Resume";
            }
            else
            {
                timer1.Enabled = true;
                buttonPause.Text = "Pause";
            }
        }
    }
}
