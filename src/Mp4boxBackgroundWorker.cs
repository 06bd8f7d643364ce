using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace DVDSwarm
{
    /// <summary>
    /// Muxes one video stream and zero or more audio streams into the output with mp4box, reports
    /// import progress from the tool's output, and raises Started, Progress and Completed on the
    /// worker thread.
    /// </summary>
    public sealed class Mp4boxBackgroundWorker
    {
        private string _appFilename = String.Empty;
        private StringBuilder _arguments = new StringBuilder();
        private string[] _audioFilenames;
        private int[] _audioDelays;
        private Process _process;
        private int _progressPercent;
        private JobStatus _status;
        private int _sourceHeight;
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private string _outputFilename = String.Empty;
        private string _sourceFilename = String.Empty;
        private VideoFramerate _sourceFramerate = VideoFramerate.Fps30;
        private int _sourceWidth;
        private BackgroundWorker _worker;

        #region Properties

        public string Arguments { get { return _arguments.ToString(); } }
        public int ProgressPercent { get { return _progressPercent; } }
        public string SourceFilename { get { return _sourceFilename; } }
        public JobStatus Status { get { return _status; } }

        #endregion //Properties

        #region Constructor

        /// <summary>
        /// Muxes 'source' and the audio files into 'output' using the mp4box application at 'appFilename'.
        /// </summary>
        /// <param name="appFilename">
        /// Absolute path to the application.
        /// </param>
        /// <param name="source">
        /// Absolute path to the source video file (called 'M2V').
        /// </param>
        /// <param name="output">
        /// Absolute path to the output file.
        /// </param>
        /// <param name="width">
        /// The width of 'source'.
        /// </param>
        /// <param name="height">
        /// The height of 'source'.
        /// </param>
        /// <param name="framerate">
        /// The framerate of 'source'.
        /// </param>
        /// <param name="audioFilenames">
        /// The absolute paths to the one or more audio files.
        /// </param>
        /// <param name="audioDelays">
        /// The delay of each audio file in milliseconds.
        /// </param>
        public Mp4boxBackgroundWorker(string appFilename, string source, string output, int width, int height, VideoFramerate framerate, string[] audioFilenames, int[] audioDelays)
        {
            if (String.IsNullOrEmpty(appFilename))
                throw new ArgumentException("appFilename is null or empty.");
            if (String.IsNullOrEmpty(source))
                throw new ArgumentException("source is null or empty.");
            if (!File.Exists(appFilename))
                throw new FileNotFoundException("'" + appFilename + "' not found.");
            if (!File.Exists(source))
                throw new FileNotFoundException("'" + source + "' not found.");
            if (String.IsNullOrEmpty(output))
                throw new ArgumentException("output is null or empty.");
            // The lengths are read before any null check, so a null audioFilenames or audioDelays
            // array throws NullReferenceException here instead of ArgumentException.
            if (audioFilenames.Length != audioDelays.Length)
                throw new ArgumentException("audioFilenames and audioDelays must have identical lengths.");

            // With no audio files, _audioFilenames and _audioDelays stay null, and every later use
            // of them is guarded by a length check on the argument arrays.
            if (audioFilenames.Length > 0)
            {
                for (int n = 0; n < audioFilenames.Length; n++)
                {
                    if (String.IsNullOrEmpty(audioFilenames[n]))
                        throw new ArgumentException("audioFilenames[" + n.ToString() + "] is null or empty.");
                    if (!File.Exists(audioFilenames[n]))
                        throw new FileNotFoundException("audioFilenames[" + n.ToString() + "] not found.");
                }

                // The delays are copied here, before the shift below, so _audioDelays keeps the
                // caller's unshifted values, while the arguments are built from the shifted values
                // in audioDelays.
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

            // Starting at zero means only negative delays are ever picked; with all delays zero or
            // positive the minimum stays 0 and no shift happens.
            int smallestAudioDelay = 0;
            bool isNegative = false;

            //find the lowest (most negative) audio delay value
            for (int n = 0; n < audioDelays.Length; n++)
            {
                if (audioDelays[n] < smallestAudioDelay)
                    smallestAudioDelay = audioDelays[n];
            }

            //if the audio delay is negative, find out what is the lowest and offset it to zero
            //so it is positive
            //also offset the other audio delays with the same offset
            if (smallestAudioDelay < 0)
            {
                //get positive value of smallest negative
                smallestAudioDelay = Math.Abs(smallestAudioDelay);

                isNegative = true;

                //offset all other audio delays so they are all positive
                for (int a = 0; a < audioDelays.Length; a++)
                {
                    // The shift is written back into the caller's audioDelays array, so the caller
                    // sees the changed values after construction. For example, delays {-200, 100}
                    // become {0, 300} and the video gets a delay of 200.
                    audioDelays[a] = audioDelays[a] + smallestAudioDelay;
                }
            }


            //video 1
            _arguments.Append("-add \"" + _sourceFilename + "#1:fps=");
            // The frame rate is written with exactly three decimals and a decimal point in any
            // locale, so a 29.97 rate appears as fps=29.970.
            _arguments.Append(Utility.ConvertVideoFramerateToValue(_sourceFramerate, true).ToString("0.000", System.Globalization.CultureInfo.InvariantCulture) + "\"");
            if (isNegative)
            {
                // When some audio had to start before the video, the video track itself is delayed
                // by the shift amount, which keeps the relative timing between all tracks.
                _arguments.Append(" -delay 1=" + smallestAudioDelay.ToString());
            }

            if (audioFilenames.Length > 0)
            {
                //audio 1, n
                for (int a = 0; a < _audioFilenames.Length; a++)
                {
                    _arguments.Append(" -add \"" + _audioFilenames[a] + "\"");

                    // Track 1 is the video, so audio file a is track a + 2. Zero delays are left
                    // out, and after the shift no delay is negative.
                    if (audioDelays[a] > 0)
                        _arguments.Append(" -delay " + (a + 2).ToString() + "=" + audioDelays[a].ToString());
                }
            }

            //output
            _arguments.Append(" \"" + _outputFilename + "\"");

        }

        #endregion //Constructor

        public void Cancel()
        {
            if (_worker != null && _process != null && _status == JobStatus.Active)
            {
                _status = JobStatus.Cancelled;
                _worker.CancelAsync();
                // Output reading is stopped and the handler removed before Kill, so no more
                // progress lines are handled for the dying process.
                try
                {
                    _process.CancelOutputRead();
                    _process.OutputDataReceived -= new DataReceivedEventHandler(process_OutputDataReceived);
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
        /// Public event signals when the progress percentage has been read from the process output.
        /// </summary>
        public event EventHandler Progress;

        public void OnProgress()
        {
            if (this.Progress != null && _worker != null)
            {
                // Make sure at least 50 milliseconds have passed since
                // the last event was raised (If it was raised).
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                    Thread.Sleep(50);

                _lastRaisedDateTime = DateTime.Now;
                this.Progress(this, EventArgs.Empty);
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

        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Lines arriving after Cancel are ignored, and a null line, which marks the end of the
            // output stream, is skipped too.
            if (String.IsNullOrEmpty(e.Data) || _process == null || _status == JobStatus.Cancelled)
                return;

            if (e.Data.StartsWith("Importing M4V:"))
            {
                // This expects a line like "Importing M4V: ... (45/100)" and takes the text
                // between "(" and "/" as the percent. If there is no "/", the length is negative
                // and Substring throws on the thread pool thread that delivers output. If parsing
                // fails, TryParse sets the percent to 0.
                int pPos = e.Data.IndexOf('(') + 1;
                Int32.TryParse(e.Data.Substring(pPos, e.Data.IndexOf('/') - pPos), out _progressPercent);
                this.OnProgress();
            }
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Active;
            this.OnStarted();

            if (File.Exists(_outputFilename))
                File.Delete(_outputFilename);

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments.ToString();
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            _process.StartInfo.RedirectStandardOutput = true;
            _process.OutputDataReceived += new DataReceivedEventHandler(process_OutputDataReceived);
            _process.Start();
            // Asynchronous reading must start after Start; it keeps the redirected output pipe
            // drained so the tool cannot block on a full buffer while WaitForExit waits.
            _process.BeginOutputReadLine();
            _process.WaitForExit();

            if (_status == JobStatus.Active)
            {
                if (!System.IO.File.Exists(_outputFilename))
                    _status = JobStatus.Failed;
                else
                    _status = JobStatus.Completed;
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
                _status = JobStatus.Failed;
                this.OnCompleted();
            }
        }

        #endregion EventHandlers
    }
}
