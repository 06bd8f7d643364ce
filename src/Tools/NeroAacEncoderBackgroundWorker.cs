/*
 * Runs an external AAC encoder on one source file as a background job and reports its progress
 * through Started, Progress and Completed events. The constructor validates paths and builds the
 * command line. Start creates a BackgroundWorker whose DoWork launches the tool, reads progress
 * lines from its standard error and waits for it to exit. Status moves from Inactive to Active
 * when work begins, then to Completed or Failed depending on whether the output file exists, or to
 * Cancelled when Cancel kills the process. Started, Progress and the normal Completed are raised
 * on background threads, not on the caller's thread.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DVDSwarm.Tools
{
    public sealed class NeroAacEncoderBackgroundWorker
    {
        #region Constructors

        public NeroAacEncoderBackgroundWorker(string appFilename, string source, string output, EncoderQualityOption quality)
        {
            if (string.IsNullOrEmpty(appFilename))
            {
                throw new ArgumentException("appFilename is null or empty.");
            }

            // Only the tool is checked for existence; the source path merely has to be non-empty.
            if (!File.Exists(appFilename))
            {
                throw new FileNotFoundException("'" + appFilename + "' not found.");
            }

            if (string.IsNullOrEmpty(source))
            {
                throw new ArgumentException("source is null or empty.");
            }

            if (string.IsNullOrEmpty(output))
            {
                throw new ArgumentException("output is null or empty.");
            }

            _appFilename = appFilename;
            _sourceFilename = source;
            _outputFilename = output;

            _bitrate = DVDSwarm.Tools.Vorbis.Utility.ComputeVariableBitrate(quality);

            // The bitrate is followed by three zeros, so a value of 192 becomes "-br 192000"; the
            // double quotes keep paths that contain spaces as single arguments.
            _arguments = "-lc -br " + _bitrate + "000 -if \"" + _sourceFilename + "\" -of \"" + _outputFilename + "\"";
        }

        #endregion

        #region Fields

        private string _appFilename = string.Empty;
        private string _arguments = string.Empty;
        private int _bitrate = 192;
        /// <summary>
        /// All three On* methods share this field, so the 50 ms spacing applies across event kinds
        /// rather than per event.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private string _outputFilename = string.Empty;
        private Process _process = null;
        /// <summary>
        /// Holds the last seconds count parsed from a Processed line; it is 0 until one arrives and
        /// is reset to 0 when a line's number fails to parse.
        /// </summary>
        private int _progressSeconds = 0;
        private string _sourceFilename = string.Empty;
        private JobStatus _status = JobStatus.Inactive;
        private BackgroundWorker _worker = null;

        #endregion

        #region Properties

        public string Arguments
        {
            get { return _arguments; }
        }

        public string OutputFilename
        {
            get { return _outputFilename; }
        }

        public int ProgressSeconds
        {
            get { return _progressSeconds; }
        }

        public string SourceFilename
        {
            get { return _sourceFilename; }
        }

        public JobStatus Status
        {
            get { return _status; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Does nothing unless the job is active and the process exists. The status is set to
        /// Cancelled before killing so DoWork keeps that status instead of reporting Failed.
        /// </summary>
        public void Cancel()
        {
            if (_worker != null && _process != null && _status == JobStatus.Active)
            {
                _status = JobStatus.Cancelled;

                _worker.CancelAsync();

                // Stopping the asynchronous read and detaching the handler before Kill stops late
                // stderr lines from being handled.
                try
                {
                    _process.CancelErrorRead();
                    _process.ErrorDataReceived -= new DataReceivedEventHandler(process_ErrorDataReceived);
                    _process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // The process has already exited; DoWork closes it.
                }
            }
        }

        /// <summary>
        /// Cancel and the On* methods do nothing until this has assigned _worker.
        /// </summary>
        public void Start()
        {
            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(_worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _worker.RunWorkerAsync();
        }

        #endregion

        #region Events

        public event EventHandler Completed;
        public void OnCompleted()
        {
            if (this.Completed != null && _worker != null)
            {
                // Sleeps only when less than 50 ms in total have passed since the last event.
                int diff = (int)DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds;
                // When 20 ms have passed, the full 50 ms sleep still runs, giving 70 ms between
                // events; at 50 ms or more there is no sleep.
                if (diff < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Completed(this, new EventArgs());
            }
        }

        public event EventHandler Progress;
        public void OnProgress()
        {
            if (this.Progress != null && _worker != null)
            {
                int diff = (int)DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds;
                if (diff < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Progress(this, new EventArgs());
            }
        }

        public event EventHandler Started;
        public void OnStarted()
        {
            if (this.Started != null && _worker != null)
            {
                int diff = (int)DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds;
                if (diff < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Started(this, new EventArgs());
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Lines are ignored once cancelled, so no progress is raised after Cancel.
        /// </summary>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if ((string.IsNullOrEmpty(e.Data)) ||
                (_process == null) ||
                (_status == JobStatus.Cancelled))
            {
                return;
            }

            // A line such as "Processed 12 seconds" splits into three parts and 12 is parsed;
            // Progress is raised for any line starting with "Processed ", even when the part count
            // differs and ProgressSeconds keeps its old value.
            if (e.Data.StartsWith("Processed "))
            {
                string[] splitData = e.Data.Split(new char[] { ' ' });

                if (splitData.Length == 3)
                {
                    int.TryParse(splitData[1], out _progressSeconds);
                }

                this.OnProgress();

                return;
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Active;

            this.OnStarted();

            // Check for old output and remove it
            if (File.Exists(_outputFilename) == true)
            {
                // Success is later judged only by whether this file exists, so a file left from an
                // earlier run would make a failed encode look Completed.
                File.Delete(_outputFilename);
            }

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            // Standard error must be redirected before Start, and BeginErrorReadLine called after
            // it, or ErrorDataReceived never fires.
            _process.StartInfo.RedirectStandardError = true;
            _process.ErrorDataReceived += new DataReceivedEventHandler(process_ErrorDataReceived);
            _process.Start();
            _process.BeginErrorReadLine();
            _process.WaitForExit();

            // Only an Active job is graded here, so a Cancelled status set during the wait is
            // kept.
            if (_status == JobStatus.Active)
            {
                if (File.Exists(_outputFilename))
                {
                    _status = JobStatus.Completed;
                }
                else
                {
                    _status = JobStatus.Failed;
                }
            }

            _process.Dispose();

            // The process is already disposed, and because the status is no longer Active, a later
            // Cancel does nothing.
            this.OnCompleted();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, such as the tool failing to start, ends the job as failed and
            // still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Failed;
                this.OnCompleted();
            }
        }

        #endregion
    }
}
