namespace DVDSwarm.Tools.X264
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using Timecode = DVDSwarm.Dvd.Timecode;

    /// <summary>
    /// Provides asynchronous support for an x264 encoding process (using AviSynth as the input).
    /// </summary>
    public class X264BackgroundWorker
    {
        /// <summary>
        /// Holds the filename of the x264 application.
        /// </summary>
        private string _appFilename = string.Empty;

        /// <summary>
        /// Private, read-only backing-field for <see cref="Arguments"/>.
        /// </summary>
        private string _arguments = string.Empty;

        /// <summary>
        /// Backing-field for <see cref="BitrateKbs"/>.
        /// </summary>
        private double _bitrateKbs = 0.0;

        /// <summary>
        /// Backing-field for <see cref="FrameCount"/>.
        /// </summary>
        private int _frameCount = 0;

        /// <summary>
        /// Backing-field for <see cref="FramesEncoded"/>.
        /// </summary>
        private int _framesEncoded = 0;

        /// <summary>
        /// Backing-field for <see cref="FramesEncodedFps"/>.
        /// </summary>
        private double _framesEncodedFps = 0.0;

        /// <summary>
        /// Stores the DateTime that the last raised event was sent; used to throttle events so the UI thread can keep up.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;

        /// <summary>
        /// Backing-field for <see cref="OutputFilename"/>.
        /// </summary>
        private string _outputFilename = string.Empty;

        /// <summary>
        /// Backing-field for <see cref="OutputHeight"/>.
        /// </summary>
        private int _outputHeight = 0;

        /// <summary>
        /// Backing-field for <see cref="OutputWidth"/>.
        /// </summary>
        private int _outputWidth = 0;

        /// <summary>
        /// Holds the running process instance.
        /// </summary>
        private Process _process = null;

        /// <summary>
        /// Backing-field for <see cref="ProgressPercent"/>.
        /// </summary>
        private double _progressPercent = 0.0;

        /// <summary>
        /// Private, read-only backing-field for <see cref="SourceFilename"/>.
        /// </summary>
        private string _sourceFilename = string.Empty;

        /// <summary>
        /// Backing-field for <see cref="Status"/>.
        /// </summary>
        private JobStatus _status = JobStatus.Inactive;

        /// <summary>
        /// Backing-field for <see cref="TimeRemaining"/>.
        /// </summary>
        private Timecode _timeRemaining = new Timecode();

        /// <summary>
        /// The background thread for the process call.
        /// </summary>
        private BackgroundWorker _worker = null;

        /// <summary>
        /// Initializes a new instance of the X264BackgroundWorker class.
        /// </summary>
        public X264BackgroundWorker(string appFilename, string arguments)
        {
            // Verify app filename.
            if (string.IsNullOrEmpty(appFilename))
            {
                // Checked before touching the file system, so a null or empty path fails with this
                // message rather than inside File.Exists.
                throw new ArgumentException("appFilename is null or empty.");
            }

            // Verify arguments.
            if (string.IsNullOrEmpty(arguments))
            {
                throw new ArgumentException("arguments is null or empty.");
            }

            // Verify app filename exists.
            if (!System.IO.File.Exists(appFilename))
            {
                throw new System.IO.FileNotFoundException("'" + appFilename + "' not found.");
            }

            // Both values stay fixed for the life of the instance; Start reads them on the worker
            // thread.
            _appFilename = appFilename;
            _arguments = arguments;

            // Source and output names come from the argument string itself, so OutputFilename is
            // only as good as what that parse finds; the completion check relies on it.
            Utility.ParseFilenames(_arguments, ref _sourceFilename, ref _outputFilename);
        }

        /// <summary>
        /// Cancels the background process.
        /// </summary>
        public void Cancel()
        {
            // Does nothing before Start has created the process or once the job is no longer
            // active.
            if (_worker != null && _process != null && _status == JobStatus.Active)
            {
                // Set before killing the process so that worker_DoWork, which resumes once
                // WaitForExit returns, sees Cancelled and does not overwrite it with Completed or
                // Failed. It also makes process_ErrorDataReceived drop any lines still queued.
                _status = JobStatus.Cancelled;

                _worker.CancelAsync();
                try
                {
                    _process.CancelErrorRead();
                    _process.ErrorDataReceived -= new DataReceivedEventHandler(process_ErrorDataReceived);
                    // Kill comes after the read is cancelled and the handler detached, so no late
                    // error line is handled; worker_DoWork closes the process.
                    _process.Kill();
                }
                catch (InvalidOperationException)
                {
                    // The process has already exited; DoWork closes it.
                }
            }
        }

        /// <summary>
        /// Starts the background process.
        /// </summary>
        public void Start()
        {
            // A new worker is created on every call. Progress, Started and Completed are then
            // raised on that background thread rather than the UI thread, so handlers must marshal
            // to the UI themselves.
            _worker = new BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Occurs when the background process completes.
        /// </summary>
        public event EventHandler Completed;

        /// <summary>
        /// Raises the <see cref="Completed"/> event.
        /// </summary>
        public void OnCompleted()
        {
            // Raised for every outcome (Completed, Failed or Cancelled). Subscribers must read
            // Status to tell them apart.
            if (Completed != null && _worker != null)
            {
                // Delay if needed so the UI thread can keep up.
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50) { Thread.Sleep(50); }
                _lastRaisedDateTime = DateTime.Now;
                Completed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the background process has progressed.
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Raises the <see cref="Progress"/> event.
        /// </summary>
        public void OnProgress()
        {
            // Called from the process's error-stream callback, so this runs on the thread
            // delivering output lines, not on the UI thread.
            if (Progress != null && _worker != null)
            {
                // Delay if needed so the UI thread can keep up.
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50) { Thread.Sleep(50); }
                _lastRaisedDateTime = DateTime.Now;
                Progress(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the background process is started.
        /// </summary>
        public event EventHandler Started;

        /// <summary>
        /// Raises the <see cref="Started"/> event.
        /// </summary>
        public void OnStarted()
        {
            // Raised once, from worker_DoWork, right after the process starts and the status
            // becomes Active.
            if (Started != null && _worker != null)
            {
                // Delay if needed so the UI thread can keep up.
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50) { Thread.Sleep(50); }
                _lastRaisedDateTime = DateTime.Now;
                Started(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Parses a line written by x264 to its error stream for the output size and the encoding progress.
        /// </summary>
        private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Null marks the end of the stream, and empty lines carry nothing to parse. After
            // Cancel, the status is Cancelled, so late lines are ignored.
            if (string.IsNullOrEmpty(e.Data) || _process == null || _status == JobStatus.Cancelled)
            {
                return;
            }

            // Get the output width and height.
            if (e.Data.StartsWith("avs [info]:"))
            {
                // Splitting on both space and 'x' turns a "WIDTHxHEIGHT" token into two tokens.
                // Index 2 is then the width, and index 3 is the height with one trailing
                // character.
                string[] tokens = e.Data.Split(new char[] { ' ', 'x' });
                int.TryParse(tokens[2], out _outputWidth);
                int.TryParse(tokens[3].Substring(0, tokens[3].Length - 1), out _outputHeight);
            }

            // Get progress.
            if (e.Data.Contains("%]") && e.Data.Contains("frames,"))
            {
                // Fields are taken by position after splitting on single spaces: 0 is the
                // bracketed percent, 1 is "encoded/total", 3 is the fps, 5 is the bitrate and 8 is
                // the remaining time.
                string[] tokens = e.Data.Split(new char[] { ' ' });
                // Assumes '[' is the first character of the token. For "[12.3%]" the start is 1
                // and the length is IndexOf('%') - 1 = 4, which gives "12.3".
                double.TryParse(tokens[0].Substring(tokens[0].IndexOf('[') + 1, tokens[0].IndexOf('%') - 1), out _progressPercent);
                // Text before the slash is frames done and text after it is the total. For
                // "250/1000" that gives 250 and 1000.
                int.TryParse(tokens[1].Substring(0, tokens[1].IndexOf('/')), out _framesEncoded);
                int.TryParse(tokens[1].Substring(tokens[1].IndexOf('/') + 1), out _frameCount);
                double.TryParse(tokens[3], out _framesEncodedFps);
                double.TryParse(tokens[5], out _bitrateKbs);

                // A single-digit hour such as "1:02:03" (7 characters) is padded to "01:02:03" so
                // that the fixed offsets 0, 3 and 6 below line up.
                if (tokens[8].Length == 7)
                {
                    tokens[8] = "0" + tokens[8];
                }

                int hours = 0;
                int minutes = 0;
                int seconds = 0;
                int.TryParse(tokens[8].Substring(0, 2), out hours);
                int.TryParse(tokens[8].Substring(3, 2), out minutes);
                int.TryParse(tokens[8].Substring(6, 2), out seconds);

                // A field that fails to parse stays 0. A negative value would make Timecode throw.
                _timeRemaining = new Timecode(hours, minutes, seconds, 0);

                OnProgress();
            }
        }

        /// <summary>
        /// Event that is invoked when the background process has a chance to begin to run.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the BackgroundWorker thread and blocks it until x264 exits.
            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            // UseShellExecute must be false to redirect the error stream. x264's progress lines
            // are read from stderr, not stdout.
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardError = true;
            // Subscribed before Start and followed by BeginErrorReadLine after Start. Asynchronous
            // reading can only begin once the process is running, and no line arrives before the
            // handler is attached.
            _process.ErrorDataReceived += new DataReceivedEventHandler(process_ErrorDataReceived);
            _process.Start();
            _process.BeginErrorReadLine();

            // Status becomes Active only after the process has started. If Start throws,
            // worker_RunWorkerCompleted ends the job as Failed.
            _status = JobStatus.Active;
            OnStarted();

            _process.WaitForExit();

            // Only a still-Active job is judged. A cancelled job keeps Cancelled regardless of the
            // exit code.
            if (_status == JobStatus.Active)
            {
                _status = JobStatus.Completed;

                // Success is decided solely by a non-empty output file existing; the process exit
                // code is not consulted.
                if (!File.Exists(_outputFilename) || new FileInfo(_outputFilename).Length == 0)
                {
                    _status = JobStatus.Failed;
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
                _status = JobStatus.Failed;
                OnCompleted();
            }
        }

        /// <summary>
        /// Gets the command-line arguments passed to x264.
        /// </summary>
        public string Arguments
        {
            get { return _arguments; }
        }

        /// <summary>
        /// Gets the estimated output bitrate in kb/sec.
        /// </summary>
        public double BitrateKbs
        {
            get { return _bitrateKbs; }
        }

        /// <summary>
        /// Gets the estimated frame count.
        /// </summary>
        public int FrameCount
        {
            get { return _frameCount; }
        }

        /// <summary>
        /// Gets the number of frames that have actually been encoded.
        /// </summary>
        public int FramesEncoded
        {
            get { return _framesEncoded; }
        }

        /// <summary>
        /// Gets the output frame rate of the frames encoded in frames per second.
        /// </summary>
        public double FramesEncodedFps
        {
            get { return _framesEncodedFps; }
        }

        /// <summary>
        /// Gets the output filename.
        /// </summary>
        public string OutputFilename
        {
            get { return _outputFilename; }
        }

        /// <summary>
        /// Gets or sets the output height.
        /// </summary>
        public int OutputHeight
        {
            get { return _outputHeight; }
            // Settable so callers can override the size parsed from x264's avs info line.
            set { _outputHeight = value; }
        }

        /// <summary>
        /// Gets or sets the output width.
        /// </summary>
        public int OutputWidth
        {
            get { return _outputWidth; }
            set { _outputWidth = value; }
        }

        /// <summary>
        /// Gets the estimated progress in percent.
        /// </summary>
        public double ProgressPercent
        {
            get { return _progressPercent; }
        }

        /// <summary>
        /// Source filename.
        /// </summary>
        public string SourceFilename
        {
            get { return _sourceFilename; }
        }

        /// <summary>
        /// Gets the current status of the x264 process.
        /// </summary>
        public JobStatus Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Gets the estimated time left until the encoding process is complete.
        /// </summary>
        public Timecode TimeRemaining
        {
            get { return _timeRemaining; }
        }
    }
}
