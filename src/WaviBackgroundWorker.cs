using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FicSprout.Bacicworx.IO;
using FicSprout.Snapzworx.Utilities;

namespace DVDSwarm
{
    /// <summary>
    /// Background worker that calls WAVI with a script and an output file.
    /// 
    /// Usage:
    /// When complete, make sure to check the 'Status' property. If it is set to
    /// 'JobStatus.Complete' then proceed with using the file.
    /// 
    /// 'Completed' is raised once when the process has exited.
    /// </summary>
    public sealed class WaviBackgroundWorker
    {
        /// <summary>
        /// Every path field starts as String.Empty rather than null, but the constructor replaces
        /// each one or throws, so a built instance never holds the empty value.
        /// </summary>
        private string _appFilename = String.Empty;
        private string _arguments = String.Empty;
        private string _outputFilename = String.Empty;
        private string _sourceFilename = String.Empty;
        private Process _process;
        private FicSprout.Bacicworx.IO.JobStatus _status;
        private BackgroundWorker _worker;
        private DateTime _lastRaisedDateTime = DateTime.Now;

        #region Properties

        public string Arguments { get { return _arguments; } }
        /// <summary>
        /// The output path given to the constructor, where the produced file is written.
        /// </summary>
        public string OutputFilename { get { return _outputFilename; } }
        public FicSprout.Bacicworx.IO.JobStatus Status { get { return _status; } }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Initializes the background worker that runs WAVI.
        /// </summary>
        /// <param name="appFilename">
        /// Absolute path to the application.
        /// </param>
        /// <param name="script">
        /// Absolute path to the script passed to the application.
        /// </param>
        /// <param name="output">
        /// Absolute path to the output file.
        /// </param>
        public WaviBackgroundWorker(string appFilename, string script, string output)
        {
            if (String.IsNullOrEmpty(appFilename)) 
                throw new System.ArgumentException("appFilename is null or empty.");
            
            if (String.IsNullOrEmpty(script)) 
                throw new System.ArgumentException("script is null or empty.");
            
            if (String.IsNullOrEmpty(output)) 
                throw new System.ArgumentException("output is null or empty.");
            
            if (!System.IO.File.Exists(appFilename)) 
                throw new System.IO.FileNotFoundException("'" + appFilename + "' not found.");
            
            if (!File.Exists(script)) 
                throw new System.IO.FileNotFoundException("'" + script + "' not found.");            

            _appFilename = appFilename;
            _sourceFilename = script;
            _outputFilename = output;

            // Both paths are wrapped in double quotes so that paths containing spaces reach the
            // tool as two single arguments, script first, then output.
            _arguments = "\"" + _sourceFilename + "\" \"" + _outputFilename + "\"";
        }

        #endregion //Constructor

        public void Cancel()
        {
            if (_worker != null && _process != null && _status == JobStatus.Busy)
            {
                // Status is set to Cancelled before the process is killed, so when WaitForExit
                // returns in worker_DoWork the Busy check fails and the status is not overwritten
                // with Complete or Error.
                _status = FicSprout.Bacicworx.IO.JobStatus.Cancelled;
                _worker.CancelAsync();
                try
                {
                    _process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // The process has already exited; DoWork closes it.
                }
            }
        }

        public void Start()
        {
            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _worker.RunWorkerAsync();
        }

        #region Events

        /// <summary>
        /// Public event signals when the process has completed.
        /// </summary>
        public event EventHandler Completed;

        public void OnCompleted()
        {
            if (this.Completed != null && _worker != null)
            {
                // Make sure at least 50 milliseconds have passed since
                // the last event was raised (If it was raised).
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Public event signals when the process is started.
        /// </summary>
        public event EventHandler Started;

        public void OnStarted()
        {
            if (this.Started != null && _worker != null)
            {
                // Make sure at least 50 milliseconds have passed since
                // the last event was raised (If it was raised).
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Started(this, EventArgs.Empty);
            }
        }

        #endregion //Events

        #region EventHandlers

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Busy;
            this.OnStarted();

            // The old output is deleted first so that an output file found after the run can only
            // come from this run, which is what the Complete or Error decision below relies on.
            if (File.Exists(_outputFilename))
                File.Delete(_outputFilename);

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            _process.Start();
            // This blocks the worker thread until the tool exits, so Completed is raised on that
            // thread and never on the caller's thread.
            _process.WaitForExit();

            // Only a job still Busy gets a result here, so a Cancelled status set by Cancel
            // survives; the tool's exit code is never checked, only whether the output file
            // exists.
            if (_status == JobStatus.Busy)
            {
                if (!System.IO.File.Exists(_outputFilename))
                    _status = JobStatus.Error;
                else
                    _status = JobStatus.Complete;
            }

            _process.Dispose();

            this.OnCompleted();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, such as the tool failing to start, ends the job as failed and
            // still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Error;
                this.OnCompleted();
            }
        }

        #endregion EventHandlers
    }
}
