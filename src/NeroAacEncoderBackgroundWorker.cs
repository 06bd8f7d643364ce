/*
 * Runs an external encoder on a background worker to turn a source file into an output file, and
 * reports progress in seconds parsed from the encoder's standard error. Start launches the worker,
 * which deletes any old output, waits for the encoder to exit, and marks the job Completed or
 * Error by whether the output file exists. Cancel sets Canceled before killing a running encoder,
 * and the worker then leaves that status in place. Started, Progress and Completed share one
 * timestamp that keeps them at least 50 ms apart.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FicSprout.Bacicworx.IO;
using FicSprout.Bacicworx.Media;
using FicSprout.Snapzworx.Audio.Vorbis;

namespace DVDSwarm
{
    public sealed class NeroAacEncoderBackgroundWorker
    {
        private string _appFilename = string.Empty;
        private string _arguments = string.Empty;
        private int _bitrate = 192;
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private string _outputFilename = string.Empty;
        private Process _process;
        /// <summary>
        /// Seconds from the last progress line on standard error.
        /// </summary>
        private int _progressSeconds;
        private string _sourceFilename = string.Empty;
        private JobStatus _status;
        private BackgroundWorker _worker;

        public NeroAacEncoderBackgroundWorker(string appFilename, string source, string output, EncoderQualityOption quality)
        {
            if (string.IsNullOrEmpty(appFilename))
            {
                throw new ArgumentException("appFilename is null or empty.");
            }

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
            _bitrate = Utility.ComputeVariableBitrate(quality);
            // Three zeros are appended to the bitrate, so a computed value of 192 becomes -br
            // 192000.
            _arguments = "-lc -br " + _bitrate + "000 -if \"" + _sourceFilename + "\" -of \"" + _outputFilename + "\"";
        }

        public string Arguments
        {
            get
            {
                return _arguments;
            }
        }

        public string OutputFilename
        {
            get
            {
                return _outputFilename;
            }
        }

        public int ProgressSeconds
        {
            get
            {
                return _progressSeconds;
            }
        }

        public string SourceFilename
        {
            get
            {
                return _sourceFilename;
            }
        }

        public JobStatus Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Acts only while Running, after the worker has created the process. Setting Canceled
        /// first stops process_ErrorDataReceived from raising Progress, and stops worker_DoWork
        /// from overwriting the status once Kill ends its WaitForExit.
        /// </summary>
        public void Cancel()
        {
            if (_worker != null && _process != null && _status == JobStatus.Running)
            {
                _status = JobStatus.Canceled;
                _worker.CancelAsync();
                try
                {
                    _process.CancelErrorRead();
                    _process.ErrorDataReceived -= process_ErrorDataReceived;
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
            _worker = new BackgroundWorker
                          {
                              WorkerSupportsCancellation = true
                          };
            _worker.DoWork += _worker_DoWork;
            _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            _worker.RunWorkerAsync();
        }

        public event EventHandler Completed;

        public void OnCompleted()
        {
            if (Completed != null && _worker != null)
            {
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    Thread.Sleep(50);
                }

                _lastRaisedDateTime = DateTime.Now;
                Completed(this, EventArgs.Empty);
            }
        }

        public event EventHandler Progress;

        public void OnProgress()
        {
            if (Progress != null && _worker != null)
            {
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    Thread.Sleep(50);
                }

                _lastRaisedDateTime = DateTime.Now;
                Progress(this, EventArgs.Empty);
            }
        }

        public event EventHandler Started;

        public void OnStarted()
        {
            if (Started != null && _worker != null)
            {
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    Thread.Sleep(50);
                }

                _lastRaisedDateTime = DateTime.Now;
                Started(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Runs on the error-reading thread. A line such as "Processed 42 seconds" splits into
        /// three fields and gives 42, a line with any other field count keeps the previous value,
        /// and both raise Progress.
        /// </summary>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data))
            {
                return;
            }

            if (_process == null || _status == JobStatus.Canceled)
            {
                return;
            }

            if (e.Data.StartsWith("Processed "))
            {
                string[] lineFields = e.Data.Split(' ');

                if (lineFields.Length == 3)
                {
                    Int32.TryParse(lineFields[1], out _progressSeconds);
                }

                OnProgress();
            }
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Running;
            OnStarted();

            // Removes any earlier output so the existence check after exit reflects only this run.
            if (File.Exists(_outputFilename))
            {
                File.Delete(_outputFilename);
            }

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardError = true;
            _process.ErrorDataReceived += process_ErrorDataReceived;
            _process.Start();
            _process.BeginErrorReadLine();
            // Blocks the worker thread until the encoder exits, on its own or through Kill from
            // Cancel.
            _process.WaitForExit();

            // Only a job that is still Running gets a final status here, so a Canceled status set
            // by Cancel survives.
            if (_status == JobStatus.Running)
            {
                if (!File.Exists(_outputFilename))
                {
                    _status = JobStatus.Error;
                }
                else
                {
                    _status = JobStatus.Completed;
                }
            }

            _process.Dispose();

            OnCompleted();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, such as the tool failing to start, ends the job as failed and
            // still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Error;
                OnCompleted();
            }
        }
    }
}
