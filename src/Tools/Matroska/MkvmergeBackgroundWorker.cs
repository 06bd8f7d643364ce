using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace DVDSwarm.Tools.Matroska
{
    /// <summary>
    /// Wrapper class for mkvmerge.exe.
    /// </summary>
    public sealed class MkvmergeBackgroundWorker
    {
        #region Member Variables

        /// <summary>
        /// Path to app filename (mkvmerge.exe).
        /// </summary>
        private string _appFilename = string.Empty;

        /// <summary>
        /// Mkvmerge arguments as a StringBuilder.
        /// </summary>
        private StringBuilder _arguments = new StringBuilder();

        /// <summary>
        /// Audio delays, in millseconds.
        /// </summary>
        private int[] _audioDelays = null;

        /// <summary>
        /// Audio filenames.
        /// </summary>
        private string[] _audioFilenames = null;

        /// <summary>
        /// Date and time storing when the Completed, Progress, or Started events
        /// were last raised.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;

        /// <summary>
        /// Path to the output file.
        /// </summary>
        private string _outputFilename = string.Empty;

        /// <summary>
        /// Process object.
        /// </summary>
        private Process _process = null;

        /// <summary>
        /// Progress percentage.
        /// </summary>
        private int _progressPercent = 0;

        /// <summary>
        /// Path to the source (input) file.
        /// </summary>
        private string _sourceFilename = string.Empty;

        /// <summary>
        /// Video framerate.
        /// </summary>
        private VideoFramerate _sourceFramerate = VideoFramerate.Fps25;

        /// <summary>
        /// Video height.
        /// </summary>
        private int _sourceHeight = 0;

        /// <summary>
        /// Video width.
        /// </summary>
        private int _sourceWidth = 0;

        /// <summary>
        /// Job status.
        /// </summary>
        private JobStatus _status = JobStatus.Inactive;

        /// <summary>
        /// Background worker.
        /// </summary>
        private BackgroundWorker _worker = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the MkvmergeBackgroundWorker class.
        /// </summary>
        /// <param name="appFilename">Path to mkvmerge app (mkvmerge.exe).</param>
        /// <param name="source">Path to source (input) file; should be mpeg.</param>
        /// <param name="output">Path to the output file.</param>
        /// <param name="width">Video width.</param>
        /// <param name="height">Video height.</param>
        /// <param name="framerate">Video framerate.</param>
        /// <param name="audioFilenames">Filenames of audio tracks.</param>
        /// <param name="audioDelays">Milliseconds of audio delay for each audio track.</param>
        public MkvmergeBackgroundWorker(string appFilename, string source, string output, int width, int height, VideoFramerate framerate, string[] audioFilenames, int[] audioDelays)
        {
            // Validation runs before any field is set, so a thrown exception leaves no partly
            // built worker behind.
            if (string.IsNullOrEmpty(appFilename))
            {
                throw new ArgumentException("appFilename is null or empty.");
            }

            if (string.IsNullOrEmpty(source))
            {
                throw new ArgumentException("source is null or empty.");
            }

            if (!File.Exists(appFilename))
            {
                throw new FileNotFoundException("'" + appFilename + "' not found.");
            }

            if (!File.Exists(source))
            {
                throw new FileNotFoundException("'" + source + "' not found.");
            }

            if (string.IsNullOrEmpty(output))
            {
                throw new ArgumentException("output is null or empty.");
            }

            // A null audioFilenames or audioDelays array fails here with a NullReferenceException
            // rather than an ArgumentException; callers must pass empty arrays when there is no
            // audio.
            if (audioFilenames.Length != audioDelays.Length)
            {
                throw new ArgumentException("audioFilenames and audioDelays must have identical lengths.");
            }

            // With no audio tracks the private arrays stay null, so every later use of them is
            // guarded by the same Length check.
            if (audioFilenames.Length > 0)
            {
                for (int i = 0; i < audioFilenames.Length; i++)
                {
                    if (string.IsNullOrEmpty(audioFilenames[i]))
                    {
                        throw new ArgumentException("audioFilenames[" + i.ToString() + "] is null or empty.");
                    }

                    if (!File.Exists(audioFilenames[i]))
                    {
                        throw new FileNotFoundException("audioFilenames[" + i.ToString() + "] not found.");
                    }
                }

                // The arrays are copied, so a caller changing its own arrays after construction
                // does not alter the command line.
                _audioDelays = new int[audioDelays.Length];
                audioDelays.CopyTo(_audioDelays, 0);

                _audioFilenames = new string[audioFilenames.Length];
                audioFilenames.CopyTo(_audioFilenames, 0);
            }

            _appFilename = appFilename;
            _outputFilename = output;
            _sourceFilename = source;
            _sourceFramerate = framerate;
            _sourceHeight = height;
            _sourceWidth = width;

            // The command line is built once here, so Arguments returns the same text before,
            // during and after the run.
            _arguments.Append("-o \"" + _outputFilename + "\" --default-duration 1:");
            // The framerate is printed with three decimals and a decimal point in any locale, so a
            // rate such as 29.97 appears as "29.970fps" after track id 1.
            _arguments.Append(Utility.ConvertVideoFramerateToValue(_sourceFramerate, true).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + "fps");
            // Width and height become the display size of track 1, for example 720 by 576 gives
            // "--display-dimensions 1:720x576".
            _arguments.Append(" --display-dimensions 1:" + _sourceWidth.ToString() + "x" + _sourceHeight.ToString());
            _arguments.Append(" \"" + _sourceFilename + "\"");

            if (audioFilenames.Length > 0)
            {
                for (int i = 0; i < _audioFilenames.Length; i++)
                {
                    // Each audio file gets its own "--sync 0:" option ahead of its quoted name, so
                    // the delay applies to track 0 of that file; a delay of -120 gives "--sync
                    // 0:-120", mkvmerge takes the delay in milliseconds without a unit.
                    _arguments.Append(" --sync 0:" + _audioDelays[i].ToString() + " \"" + _audioFilenames[i] + "\"");
                }
            }
        }
        #endregion

        /// <summary>
        /// Cancels the operation.
        /// </summary>
        public void Cancel()
        {
            // Unless the job is active this does nothing and the status is left unchanged.
            if (_worker != null && _process != null && _status == JobStatus.Active)
            {
                // The status is set before the process is killed so that worker_DoWork, returning
                // from WaitForExit, keeps Cancelled instead of judging it Failed or Completed.
                _status = JobStatus.Cancelled;

                _worker.CancelAsync();

                try
                {
                    _process.CancelOutputRead();
                    // The output handler is removed first so that lines still buffered after the
                    // kill do not raise Progress.
                    _process.OutputDataReceived -= new DataReceivedEventHandler(process_OutputDataReceived);
                    _process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // The process has already exited; DoWork closes it.
                }
            }
        }

        #region Properties

        /// <summary>
        /// Gets the Mkvmerge arguments.
        /// </summary>
        public string Arguments
        {
            get { return _arguments.ToString(); }
        }

        /// <summary>
        /// Gets the progress as a percent.
        /// </summary>
        public int ProgressPercent
        {
            get { return _progressPercent; }
        }

        /// <summary>
        /// Gets the job source (input) filename.
        /// </summary>
        public string SourceFilename
        {
            get { return _sourceFilename; }
        }

        /// <summary>
        /// Gets the job status.
        /// </summary>
        public JobStatus Status
        {
            get { return _status; }
        }

        #endregion

        /// <summary>
        /// Starts the process asynchronously.
        /// </summary>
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
        /// Raised after the process has terminated or has been cancelled.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Raises the Completed event.
        /// </summary>
        public void OnCompleted()
        {
            if (Completed != null && _worker != null)
            {
                // All three raise methods share one timestamp, so any two events are spaced by a
                // pause of at least 50 ms when raised close together.
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    Thread.Sleep(50);
                }
                _lastRaisedDateTime = DateTime.Now;

                Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raised when the progress of the process has changed.
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Raises the Progress event.
        /// </summary>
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
 
        /// <summary>
        /// Raised after the process has been started.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Raises the Started event.
        /// </summary>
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
        #endregion

        #region Private / Helper Methods

        /// <summary>
        /// Handles the OutputDataRecieved event of the _process object.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Output that arrives after a cancel, or after the process is released, is ignored.
            if (string.IsNullOrEmpty(e.Data) || _process == null || _status == JobStatus.Cancelled) 
            {
                return;
            }

            // Only lines like "Progress: 42%" are read; the number is the text between the first
            // space and the percent sign.
            if (e.Data.StartsWith("Progress:") && e.Data.Contains("%"))
            {
                int start = e.Data.IndexOf(' ') + 1;
                // If the text is not a number, TryParse sets the percentage to 0 for that update
                // rather than throwing.
                int.TryParse(e.Data.Substring(start, e.Data.IndexOf('%') - start), out _progressPercent);
                
                // Progress is raised on the thread that reads the output, not on the UI thread, so
                // handlers must marshal any control updates themselves.
                OnProgress();
            }
        }

        /// <summary>
        /// Handles the DoWork event of the _worker object by executing Mkvmerge.
        /// </summary>
        /// <param name="sender">Source object.</param>
        /// <param name="e">DoWorkEventArgs object.</param>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // An old output file is deleted first so that the existence check after exit reflects
            // only this run.
            if (File.Exists(_outputFilename))
            {
                File.Delete(_outputFilename);
            }

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments.ToString();
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardOutput = true;
            _process.OutputDataReceived += new DataReceivedEventHandler(process_OutputDataReceived);
            _process.Start();
            _process.BeginOutputReadLine();

            // Active is set only after the process has started; a failed start throws inside the
            // worker and worker_RunWorkerCompleted ends the job as Failed.
            _status = JobStatus.Active;
            OnStarted();

            _process.WaitForExit();

            // Only an Active job is judged here; a Cancelled status set by Cancel is left as it
            // is.
            if (_status == JobStatus.Active)
            {
                // An exit code of 0 or 1 counts as success when the output file exists; anything
                // above 1, or no output file, means Failed.
                if (!File.Exists(_outputFilename) || _process.ExitCode > 1)
                {
                    _status = JobStatus.Failed;
                }
                else
                {
                    _status = JobStatus.Completed;
                }
            }

            // Completed is raised on the worker thread for success, failure and cancel alike.
            _process.Dispose();
            OnCompleted();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, such as the tool failing to start, ends the job as failed and
            // still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Failed;
                OnCompleted();
            }
        }
        #endregion
    }
}
