/*
 * Runs an external tool as a background job, passing it a script file and an output path as two
 * quoted arguments, and raises Started and Completed events. Start launches a BackgroundWorker
 * whose DoWork deletes stale output, runs the tool, waits for it to exit and grades the job by
 * whether the output file now exists. No tool output is read, so there is no progress reporting.
 * Cancel kills the running process and marks the job Cancelled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DVDSwarm.Tools
{
    public sealed class WaviBackgroundWorker
    {
        #region Constructors

        public WaviBackgroundWorker(string appFilename, string script, string output)
        {
            if (string.IsNullOrEmpty(appFilename))
            {
                throw new ArgumentException("appFilename is null or empty.");
            }

            if (string.IsNullOrEmpty(script))
            {
                throw new ArgumentException("script is null or empty.");
            }

            if (string.IsNullOrEmpty(output))
            {
                throw new ArgumentException("output is null or empty.");
            }

            if (!File.Exists(appFilename))
            {
                throw new FileNotFoundException("'" + appFilename + "' not found.");
            }

            // Both the tool and the script must exist for construction to succeed; the output path
            // only has to be non-empty.
            if (!File.Exists(script))
            {
                throw new FileNotFoundException("'" + script + "' not found.");
            }

            _appFilename = appFilename;
            _sourceFilename = script;
            _outputFilename = output;

            // For a script "C:\a b.txt" and an output "out.wav", the arguments are "C:\a b.txt"
            // "out.wav"; the quotes keep paths that contain spaces whole.
            _arguments = "\"" + _sourceFilename + "\" \"" + _outputFilename + "\"";
        }

        #endregion

        #region Fields

        private string _appFilename = string.Empty;
        private string _arguments = string.Empty;
        /// <summary>
        /// OnStarted and OnCompleted share this field, so the 50 ms spacing applies between a
        /// Started event and the Completed that follows it.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private string _outputFilename = string.Empty;
        private Process _process = null;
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

        public JobStatus Status
        {
            get { return _status; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Has no effect before the process exists or once the job is over; setting Cancelled
        /// first keeps DoWork from overwriting it with Completed or Failed.
        /// </summary>
        public void Cancel()
        {
            if (_worker != null && _process != null && _status == JobStatus.Active)
            {
                _status = JobStatus.Cancelled;

                _worker.CancelAsync();

                try
                {
                    // Killing the process makes WaitForExit in DoWork return; DoWork then disposes
                    // the process and raises Completed with the status still Cancelled.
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
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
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
                // Keeps events at least 50 ms apart.
                int diff = (int)DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds;
                // When 10 ms have passed since Started, the full 50 ms sleep still runs, so
                // Completed follows 60 ms later.
                if (diff < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Completed(this, new EventArgs());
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

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Active;

            this.OnStarted();

            // Check for old output and remove it
            if (File.Exists(_outputFilename) == true)
            {
                // The job is later graded only by whether this file exists, so a file left from an
                // earlier run would make a failed run look Completed.
                File.Delete(_outputFilename);
            }

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            // No stream is redirected, so nothing from the tool reaches this class and only the
            // process exit and the output file are observed.
            _process.StartInfo.UseShellExecute = false;
            _process.Start();
            _process.WaitForExit();

            // Only an Active job is graded, so a Cancelled status set during the wait is kept.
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

            // Raised on the worker thread; because the status is no longer Active, a later Cancel
            // does nothing.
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
