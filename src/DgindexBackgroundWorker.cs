/*
 * Runs an external indexer on a video source and reads the .log and .d2v files it leaves beside
 * the source to expose the video's properties and frame counts. Start does one of two things. If
 * both index files already exist, it parses them at once on the caller's thread. Otherwise it
 * launches the indexer on a background worker, which polls every 100 ms until the run is
 * cancelled, the files report that it finished, or the indexer exits. Progress comes from the
 * indexer's standard output on the process's reading thread, and Started, Progress and Completed
 * share one timestamp that spaces them out. Subscribe to the events before calling Start, since
 * Completed can be raised before Start returns.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using FicSprout.Bacicworx.IO;
using FicSprout.Bacicworx.Media;

namespace DVDSwarm
{
    public sealed class DgindexBackgroundWorker
    {
        private string _appFilename = string.Empty;
        private string _arguments = string.Empty;
        private int _bFrameCount;
        /// <summary>
        /// Set by Cancel on the caller's thread and read by the polling loop in worker_DoWork,
        /// which then kills the indexer and reports Canceled.
        /// </summary>
        private bool _cancelled;
        private VideoAspectRatio _displayAspectRatio = VideoAspectRatio.AR_16_9;
        private VideoFieldOrder _fieldOrder = VideoFieldOrder.TopFieldFirst;
        private long _fileLength;
        private int _frameCount;
        private VideoFramerate _framerate = VideoFramerate.FPS_29_970;
        private VideoFrameType _frameType;
        private bool _hasExited;
        private int _iFrameCount;
        /// <summary>
        /// True only when Start found both index files already present and skipped running the
        /// indexer.
        /// </summary>
        private bool _indexesExist;
        private bool _isPreview;
        /// <summary>
        /// One timestamp shared by Started, Progress and Completed, so the spacing applies across
        /// all three events, not per event.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private int _pFrameCount;
        /// <summary>
        /// Created in worker_DoWork, so it stays null, and Cancel does nothing, until the worker
        /// has begun.
        /// </summary>
        private Process _process;
        private int _progressPercent;
        private string _sourceFilename = string.Empty;
        private int _sourceHeight;
        private int _sourceWidth;
        private JobStatus _status;
        private VideoType _videoType = VideoType.NTSC;
        /// <summary>
        /// Percentage read from the Video Type line; set to 100 whenever that line has no
        /// percentage field.
        /// </summary>
        private double _videoTypePercentage;
        private BackgroundWorker _worker;

        public DgindexBackgroundWorker(string appFilename, string source, bool preview)
        {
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

            _appFilename = appFilename;
            _sourceFilename = source;
            _isPreview = preview;
            _fileLength = new FileInfo(_sourceFilename).Length;

            // Both argument strings pass the source path without its extension as the output base,
            // so D:\clip.vob gives D:\clip, the same base Path.ChangeExtension later uses to find
            // D:\clip.log and D:\clip.d2v. A source name with no '.' makes LastIndexOf return -1,
            // and Substring then throws ArgumentOutOfRangeException. The preview variant differs
            // only by the -preview switch.
            if (preview)
            {
                _arguments = "-i \"" + _sourceFilename + "\" -o \"" + _sourceFilename.Substring(0, _sourceFilename.LastIndexOf('.')) +
                             "\" -ia 3 -fo 0 -om 0 -at -hide -preview -minimize -exit -exit";
            }
            else
            {
                _arguments = "-i \"" + _sourceFilename + "\" -o \"" + _sourceFilename.Substring(0, _sourceFilename.LastIndexOf('.')) +
                             "\" -ia 3 -fo 0 -om 0 -at -hide -minimize -exit -exit";
            }
        }

        public string Arguments
        {
            get
            {
                return _arguments;
            }
        }

        public int BFrameCount
        {
            get
            {
                return _bFrameCount;
            }
        }

        public VideoAspectRatio DisplayAspectRatio
        {
            get
            {
                return _displayAspectRatio;
            }
        }

        public VideoFieldOrder FieldOrder
        {
            get
            {
                return _fieldOrder;
            }
        }

        public long FileLength
        {
            get
            {
                return _fileLength;
            }
        }

        /// <summary>
        /// Set from the Coded Number log line, then replaced by the I+P+B sum whenever a .d2v file
        /// is parsed.
        /// </summary>
        public int FrameCount
        {
            get
            {
                return _frameCount;
            }
        }

        public VideoFramerate Framerate
        {
            get
            {
                return _framerate;
            }
        }

        public VideoFrameType FrameType
        {
            get
            {
                return _frameType;
            }
        }

        public bool HasExited
        {
            get
            {
                return _hasExited;
            }
        }

        public bool IndexesExist
        {
            get
            {
                return _indexesExist;
            }
        }

        public int IFrameCount
        {
            get
            {
                return _iFrameCount;
            }
        }

        public bool IsPreview
        {
            get
            {
                return _isPreview;
            }
        }

        public int PFrameCount
        {
            get
            {
                return _pFrameCount;
            }
        }

        /// <summary>
        /// Last value read from the indexer's standard output; nothing limits it to 0 to 100.
        /// </summary>
        public int ProgressPercent
        {
            get
            {
                return _progressPercent;
            }
        }

        public string SourceFilename
        {
            get
            {
                return _sourceFilename;
            }
        }

        public int SourceHeight
        {
            get
            {
                return _sourceHeight;
            }
        }

        public int SourceWidth
        {
            get
            {
                return _sourceWidth;
            }
        }

        public JobStatus Status
        {
            get
            {
                return _status;
            }
        }

        public VideoType VideoType
        {
            get
            {
                return _videoType;
            }
        }

        public double VideoTypePercentage
        {
            get
            {
                return _videoTypePercentage;
            }
        }

        public void Cancel()
        {
            // Does nothing before worker_DoWork has created the process. After that it asks the
            // worker to cancel, detaches the output handler and sets the flag that ends the
            // polling loop. Status is left as it is here and becomes Canceled only when that loop
            // exits.
            if (_worker != null && _process != null)
            {
                _worker.CancelAsync();
                try
                {
                    _process.CancelOutputRead();
                    _process.OutputDataReceived -= process_OutputDataReceived;
                }
                catch (InvalidOperationException)
                {
                    // The indexer has not started reading, or did not start at all.
                }
                _cancelled = true;
            }
        }

        /// <summary>
        /// Decides completion from the output files alone. The log must contain the exact line
        /// "Remain: FINISH", and outside preview mode the .d2v must also have a line starting with
        /// "FINISHED". A file that is missing or cannot be read counts as not finished, because
        /// FileNotFoundException derives from IOException, which both reads catch. In preview mode
        /// the .d2v is still read, but its result is ignored.
        /// </summary>
        private bool IsFinished()
        {
            if (!File.Exists(Path.ChangeExtension(_sourceFilename, "log")))
            {
                return false;
            }

            if (!_isPreview && !File.Exists(Path.ChangeExtension(_sourceFilename, "d2v")))
            {
                return false;
            }

            var d2vIsFinished = false;
            var logIsFinished = false;
            var isFinished = false;

            try
            {
                foreach (string line in File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "log")))
                {
                    if (line == "Remain: FINISH")
                    {
                        logIsFinished = true;
                        break;
                    }
                }
            }
            catch (IOException)
            {
                logIsFinished = false;
            }

            try
            {
                foreach (string line in File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "d2v")))
                {
                    if (line.StartsWith("FINISHED"))
                    {
                        d2vIsFinished = true;
                        break;
                    }
                }
            }
            catch (IOException)
            {
                d2vIsFinished = false;
            }

            if (_isPreview)
            {
                if (logIsFinished)
                {
                    isFinished = true;
                }
            }

            if (!_isPreview)
            {
                if (logIsFinished)
                {
                    if (d2vIsFinished)
                    {
                        isFinished = true;
                    }
                }
            }

            return isFinished;
        }

        private void ParseD2v()
        {
            if (!File.Exists(Path.ChangeExtension(_sourceFilename, "d2v")))
            {
                return;
            }

            string[] sourceLines = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "d2v"));
            bool foundFramesStart = false;
            int emptyLinesCount = 0;

            for (int i = 0; i < sourceLines.Length; i++)
            {
                if (sourceLines[i].Trim() == string.Empty)
                {
                    emptyLinesCount++;

                    if (emptyLinesCount == 2)
                    {
                        foundFramesStart = true;
                    }
                }

                if (foundFramesStart && sourceLines[i].Trim() != string.Empty)
                {
                    string[] lineFields = sourceLines[i].Split(' ');

                    for (int j = 7; j < lineFields.Length; j++)
                    {
                        // A field that is not valid hex makes Convert.ToInt32 throw
                        // FormatException, which this method does not catch.
                        var fieldHex = Convert.ToInt32(lineFields[j], 16);
                        var pictureType = fieldHex >> 4 & 3;

                        if (fieldHex == 255)
                        {
                            break;
                        }

                        if (pictureType == 1) // I frame
                        {
                            _iFrameCount++;
                        }

                        if (pictureType == 2) // P frame
                        {
                            _pFrameCount++;
                        }

                        if (pictureType == 3) // B frame
                        {
                            _bFrameCount++;
                        }
                    }
                }
            }

            // Overrides any Coded Number value ParseLog stored, because both callers run ParseLog
            // first; without a .d2v file the log's count stays.
            _frameCount = _iFrameCount + _pFrameCount + _bFrameCount;
        }

        /// <summary>
        /// Reads properties from log lines identified by their prefix; a property whose line is
        /// absent keeps its field's initial value. Within one line later checks win, so a line
        /// matching several patterns takes the last matching value.
        /// </summary>
        private void ParseLog()
        {
            if (!File.Exists(Path.ChangeExtension(_sourceFilename, "log")))
            {
                return;
            }

            string[] sourceLines = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "log"));
            string[] lineFields;

            for (int i = 0; i < sourceLines.Length; i++)
            {
                if (sourceLines[i].StartsWith("Aspect Ratio:"))
                {
                    if (sourceLines[i].Contains("[1]"))
                    {
                        _displayAspectRatio = VideoAspectRatio.AR_1_1;
                    }

                    if (sourceLines[i].Contains("[2]"))
                    {
                        _displayAspectRatio = VideoAspectRatio.AR_TV;
                    }

                    if (sourceLines[i].Contains("[3]"))
                    {
                        _displayAspectRatio = VideoAspectRatio.AR_16_9;
                    }

                    if (sourceLines[i].Contains("[4]"))
                    {
                        _displayAspectRatio = VideoAspectRatio.AR_2_21_1;
                    }
                }

                if (sourceLines[i].StartsWith("Field Order:"))
                {
                    if (sourceLines[i].Contains("Bottom"))
                    {
                        _fieldOrder = VideoFieldOrder.BottomFieldFirst;
                    }

                    if (sourceLines[i].Contains("Top"))
                    {
                        _fieldOrder = VideoFieldOrder.TopFieldFirst;
                    }
                }

                if (sourceLines[i].StartsWith("Coded Number:"))
                {
                    // For example "Coded Number: 4520" splits on ": " into two fields and gives
                    // 4520; a failed parse sets the count to 0.
                    string[] lineFields2 = sourceLines[i].Split(new [] { ": " }, StringSplitOptions.RemoveEmptyEntries);

                    if (lineFields2.Length == 2)
                    {
                        Int32.TryParse(lineFields2[1].Trim(), out _frameCount);
                    }
                }

                if (sourceLines[i].StartsWith("Frame Rate:"))
                {
                    if (sourceLines[i].Contains("23.976"))
                    {
                        _framerate = VideoFramerate.FPS_23_976;
                    }

                    if (sourceLines[i].Contains("25"))
                    {
                        _framerate = VideoFramerate.FPS_25;
                    }

                    if (sourceLines[i].Contains("29.970"))
                    {
                        _framerate = VideoFramerate.FPS_29_970;
                    }
                }

                if (sourceLines[i].StartsWith("Frame Type:"))
                {
                    if (sourceLines[i].Contains("Interlaced"))
                    {
                        _frameType = VideoFrameType.Interlaced;
                    }

                    if (sourceLines[i].Contains("Progressive"))
                    {
                        _frameType = VideoFrameType.Progressive;
                    }
                }

                if (sourceLines[i].StartsWith("Frame Size:"))
                {
                    // For example "Frame Size: 720x480" splits into "Frame Size", "720" and "480";
                    // any other field count leaves width and height unchanged.
                    lineFields = sourceLines[i].Split(new [] { ": ", "x" }, StringSplitOptions.RemoveEmptyEntries);

                    if (lineFields.Length == 3)
                    {
                        Int32.TryParse(lineFields[1].Trim(), out _sourceWidth);
                        Int32.TryParse(lineFields[2], out _sourceHeight);
                    }
                }

                // For example "Video Type: Film 96.5%" splits into four fields and gives Film,
                // while "Video Type: Film 80.2%" gives Hybrid because 80.2 is below 95. "Video
                // Type: NTSC" has three fields and keeps the percentage at 100.
                if (sourceLines[i].StartsWith("Video Type:"))
                {
                    _videoTypePercentage = 100;
                    lineFields = sourceLines[i].Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                    if (lineFields.Length == 4)
                    {
                        // Drops the '%', e.g. "96.5%" gives 96.5.
                        Double.TryParse(lineFields[3].TrimEnd('%'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _videoTypePercentage);
                    }

                    // The type is the third field, with or without a percentage after it.
                    if (lineFields.Length >= 3)
                    {
                        if (lineFields[2] == "PAL")
                        {
                            _videoType = VideoType.PAL;
                        }

                        if (lineFields[2] == "NTSC")
                        {
                            _videoType = VideoType.NTSC;
                        }

                        if (lineFields[2] == "Film")
                        {
                            _videoType = VideoType.Film;

                            if (_videoTypePercentage < 95)
                            {
                                _videoType = VideoType.Hybrid;
                            }
                        }

                        if (lineFields[2] == "Video")
                        {
                            _videoType = VideoType.Video;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The worker is created before either branch because OnStarted and OnCompleted raise
        /// nothing while it is null. When both index files exist the indexer is skipped: Started,
        /// parsing and Completed all run on the caller's thread before Start returns, so a parse
        /// exception reaches the caller. Otherwise the work runs on the background worker and Start
        /// returns at once.
        /// </summary>
        public void Start()
        {
            _worker = new BackgroundWorker();

            if (File.Exists(Path.ChangeExtension(_sourceFilename, "d2v")) &&
                File.Exists(Path.ChangeExtension(_sourceFilename, "log")))
            {
                OnStarted();
                Thread.Sleep(100);
                _indexesExist = true;
                ParseLog();
                ParseD2v();
                _status = JobStatus.Completed;
                _hasExited = true;
                OnCompleted();
            }
            else
            {
                _worker.WorkerSupportsCancellation = true;
                _worker.DoWork += worker_DoWork;
                _worker.RunWorkerCompleted += worker_RunWorkerCompleted;
                _worker.RunWorkerAsync();
            }
        }

        public event EventHandler Completed;

        /// <summary>
        /// Handlers may be invoked on the caller's thread or on a background thread, depending on
        /// which path raised the event.
        /// </summary>
        public void OnCompleted()
        {
            if (Completed != null && _worker != null)
            {
                // Keeps events at least 50 ms apart.
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    // The wait is a flat 50 ms, not the rest of the interval, and it blocks
                    // whichever thread is raising the event.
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
        /// Runs on the process's output-reading thread once per line. A line that is not an integer
        /// sets ProgressPercent to 0, because TryParse writes 0 on failure, and Progress is raised
        /// either way.
        /// </summary>
        private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Data))
            {
                return;
            }

            if (_process == null || _status == JobStatus.Canceled)
            {
                return;
            }

            Int32.TryParse(e.Data, out _progressPercent);
            OnProgress();
        }

        /// <summary>
        /// Runs on the worker thread; an exception thrown here surfaces in
        /// worker_RunWorkerCompleted as e.Error.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            _status = JobStatus.Running;
            OnStarted();
            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            _process.StartInfo.UseShellExecute = false;
            // Standard output is redirected because the progress numbers arrive there;
            // BeginOutputReadLine then hands each line to process_OutputDataReceived.
            _process.StartInfo.RedirectStandardOutput = true;
            _process.OutputDataReceived += process_OutputDataReceived;
            _process.Start();
            _process.BeginOutputReadLine();

            // Polls every 100 ms until cancelled, until the output files report completion, or
            // until the started indexer has exited, whichever comes first.
            while (!_cancelled && !IsFinished() && !_process.HasExited)
            {
                Thread.Sleep(100);
            }

            // Reached when the run was cancelled or the files report completion while the indexer
            // is still running; the indexer is killed so it does not keep running after the job
            // ends.
            if (_process != null && !_process.HasExited)
            {
                _process.Kill();
            }

            // Status is settled in rising priority: Completed, then Canceled if Cancel was called,
            // then Error if an expected output file is missing. A cancelled run with a missing
            // file therefore reports Error.
            _status = JobStatus.Completed;

            if (_cancelled)
            {
                _status = JobStatus.Canceled;
            }

            if (!File.Exists(Path.ChangeExtension(_sourceFilename, "log")) ||
                (!_isPreview && !File.Exists(Path.ChangeExtension(_sourceFilename, "d2v"))))
            {
                _status = JobStatus.Error;
            }

            // Properties are parsed only for a Completed run.
            if (_status != JobStatus.Canceled && _status != JobStatus.Error)
            {
                ParseLog();
                ParseD2v();
            }

            _hasExited = true;
            OnCompleted();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, such as the indexer failing to start, ends the run with an
            // error and still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Error;
                _hasExited = true;
                OnCompleted();
            }
        }
    }
}
