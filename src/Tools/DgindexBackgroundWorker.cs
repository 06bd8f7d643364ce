using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DVDSwarm.Tools
{
	/// <summary>
	/// Class for index a video source file using the DGIndex application.
	/// </summary>
	public sealed class DgindexBackgroundWorker
	{
		#region Fields

		private string _appFilename = string.Empty;
		private string _arguments = string.Empty;
		private int _bFrameCount = 0;
		private bool _cancelled = false;
		private VideoAspectRatio _displayAspectRatio = VideoAspectRatio.Aspect_1_78;
		private VideoFieldOrder _fieldOrder = VideoFieldOrder.TopFieldFirst;
		private long _fileLength = 0;
		private int _frameCount = 0;
		private VideoFramerate _framerate = VideoFramerate.Fps30;
		private VideoFrameType _frameType = VideoFrameType.Interlaced;
		private bool _hasExited = false;
		private int _iFrameCount = 0;
		private bool _indexesExist = false;
		private bool _isPreview = false;
		/// <summary>
		/// Starts at construction time, so an event raised within 50 ms of construction is delayed.
		/// </summary>
		private DateTime _lastRaisedDateTime = DateTime.Now;
		private int _pFrameCount = 0;
		private Process _process = null;
		private int _progressPercent = 0;
		private string _sourceFilename = string.Empty;
		private int _sourceHeight = 0;
		private int _sourceWidth = 0;
		private JobStatus _status = JobStatus.Inactive;
		private VideoType _videoType = DVDSwarm.VideoType.NtscVideo;
		private double _videoTypePercentage = 0;
		private BackgroundWorker _worker = null;

		#endregion Fields

		#region Public Properties

		public string Arguments
		{
			get
			{
				return _arguments;
			}
		}

		/// <summary>
		/// Returns number of B-Frames.
		/// </summary>
		public int BFrameCount
		{
			get
			{
				return _bFrameCount;
			}
		}

		/// <summary>
		/// Returns video display aspect ratio of video source.
		/// </summary>
		public VideoAspectRatio DisplayAspectRatio
		{
			get
			{
				return _displayAspectRatio;
			}
		}

		/// <summary>
		/// Returns field order of video source.
		/// </summary>
		public VideoFieldOrder FieldOrder
		{
			get
			{
				return _fieldOrder;
			}
		}

		/// <summary>
		/// Returns length of media source in bytes.
		/// </summary>
		public long FileLength
		{
			get
			{
				return _fileLength;
			}
		}

		public int FrameCount
		{
			get
			{
				return _frameCount;
			}
		}

		/// <summary>
		/// Returns framerate of video source.
		/// </summary>
		public VideoFramerate Framerate
		{
			get
			{
				return _framerate;
			}
		}

		/// <summary>
		/// Returns frame type of video source.
		/// </summary>
		public VideoFrameType FrameType
		{
			get
			{
				return _frameType;
			}
		}

		/// <summary>
		/// Returns True if process has exited; False otherwise.
		/// </summary>
		public bool HasExited
		{
			get
			{
				return _hasExited;
			}
		}

		/// <summary>
		/// Returns True if the indexes exist; False otherwise.
		/// </summary>
		public bool IndexesExist
		{
			get
			{
				return _indexesExist;
			}
		}

		/// <summary>
		/// Returns number of I-Frames.
		/// </summary>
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

		/// <summary>
		/// Returns number of P-Frames.
		/// </summary>
		public int PFrameCount
		{
			get
			{
				return _pFrameCount;
			}
		}

		public int ProgressPercent
		{
			get
			{
				return _progressPercent;
			}
		}

		/// <summary>
		/// Returns the filepath for the media source.
		/// </summary>
		public string SourceFilename
		{
			get
			{
				return _sourceFilename;
			}
		}

		/// <summary>
		/// Returns video source height in pixels.
		/// </summary>
		public int SourceHeight
		{
			get
			{
				return _sourceHeight;
			}
		}

		/// <summary>
		/// Returns video source width in pixels.
		/// </summary>
		public int SourceWidth
		{
			get
			{
				return _sourceWidth;
			}
		}

		/// <summary>
		/// Returns status of job.
		/// </summary>
		public JobStatus Status
		{
			get
			{
				return _status;
			}
		}

		/// <summary>
		/// Returns video type of video source.
		/// </summary>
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

		#endregion Public Properties

		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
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

			if (preview)
			{
				// The output name is the source path up to its last '.'. A source with no '.'
				// makes Substring throw. With -preview, IsFinished needs only the log file.
				_arguments = "-i \"" + _sourceFilename + "\" -o \"" + _sourceFilename.Substring(0, _sourceFilename.LastIndexOf('.')) +
					"\" -ia 3 -fo 0 -om 0 -at -hide -preview -minimize -exit -exit";
			}
			else
			{
				_arguments = "-i \"" + _sourceFilename + "\" -o \"" + _sourceFilename.Substring(0, _sourceFilename.LastIndexOf('.')) +
					"\" -ia 3 -fo 0 -om 0 -at -hide -minimize -exit -exit";
			}
		}

		#endregion Constructor

		#region Public Methods

		/// <summary>
		/// Cancel backgound processing.
		/// </summary>
		public void Cancel()
		{
			// _process is set only inside worker_DoWork, so a call before the tool starts, or
			// after existing indexes were reused, does nothing.
			if (_worker != null && _process != null)
			{
				_worker.CancelAsync();
				try
				{
					_process.CancelOutputRead();
					_process.OutputDataReceived -= new DataReceivedEventHandler(process_OutputDataReceived);
				}
				catch (InvalidOperationException)
				{
					// The tool has not started reading, or did not start at all.
				}
				_cancelled = true;
			}
		}

		/// <summary>
		/// Returns True if the source file has been indexed; False otherwise.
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

			bool d2vIsFinished = false;
			bool logIsFinished = false;
			bool isFinished = false;
			string[] lines;

			try
			{
				lines = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "log"));

				for (int i = 0; i < lines.Length; i++)
				{
					// This must match the whole line exactly. Extra spaces make it miss.
					if (lines[i] == "Remain: FINISH")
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
				// In preview the d2v is not required. A missing file throws FileNotFoundException,
				// which is an IOException, so d2vIsFinished just stays false. A read that fails while
				// the file is in use counts as not done, and the next poll tries again.
				lines = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "d2v"));

				for (int i = 0; i < lines.Length; i++)
				{
					if (lines[i].StartsWith("FINISHED"))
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

			if (_isPreview && logIsFinished)
			{
				isFinished = true;
			}

			if (!_isPreview && logIsFinished && d2vIsFinished)
			{
				isFinished = true;
			}

			return isFinished;
		}

		/// <summary>
		/// Parses the d2v file for data.
		/// </summary>
		private void ParseD2v()
		{
			if (!File.Exists(Path.ChangeExtension(_sourceFilename, "d2v")))
			{
				return;
			}

			string[] content = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "d2v"));
			bool count = false;
			int counter = 0;

			for (int i = 0; i < content.Length; i++)
			{
				// Counting starts at the second blank line and stays on after it. Lines before
				// that are never counted.
				if (content[i].Trim() == string.Empty)
				{
					counter++;

					if (counter == 2)
					{
						count = true;
					}
				}

				if (count && content[i].Trim() != string.Empty)
				{
					string[] line = content[i].Split(' ');

					// Tokens 0 to 6 of each data line are skipped. From token 7 on, each token is
					// a hex flag byte whose bits 4 and 5 give the frame type: 1 = I, 2 = P, 3 = B,
					// and 0 is counted nowhere. Example: "B2" is 178, and (178 >> 4) & 3 = 3, so
					// it counts as a B-frame.
					for (int j = 7; j < line.Length; j++)
					{
						int flags = Convert.ToInt32(line[j], 16);
						int type = (flags >> 4) & 3;

						// A flag of 255 stops counting for the rest of this line, and the type
						// computed for it is discarded.
						if (flags == 255)
						{
							break;
						}

						if (type == 1)
						{
							_iFrameCount++;
						}

						if (type == 2)
						{
							_pFrameCount++;
						}

						if (type == 3)
						{
							_bFrameCount++;
						}
					}
				}
			}

			// Both callers run this after ParseLog, so when a d2v file exists this sum replaces
			// the "Coded Number" value. The counts add to the current totals and are never reset
			// here.
			_frameCount = _iFrameCount + _pFrameCount + _bFrameCount;
		}

		/// <summary>
		/// Parses the log file for data.
		/// </summary>
		private void ParseLog()
		{
			if (!File.Exists(Path.ChangeExtension(_sourceFilename, "log")))
			{
				return;
			}

			string[] lines = File.ReadAllLines(Path.ChangeExtension(_sourceFilename, "log"));

			for (int i = 0; i < lines.Length; i++)
			{
				// The checks are independent, so when several match, the last one wins. The same
				// holds for the other groups below.
				if (lines[i].StartsWith("Aspect Ratio:"))
				{
					if (lines[i].Contains("[1]"))
					{
						_displayAspectRatio = VideoAspectRatio.Aspect_1_00;
					}

					if (lines[i].Contains("[2]"))
					{
						_displayAspectRatio = VideoAspectRatio.Aspect_1_33;
					}

					if (lines[i].Contains("[3]"))
					{
						_displayAspectRatio = VideoAspectRatio.Aspect_1_78;
					}

					if (lines[i].Contains("[4]"))
					{
						_displayAspectRatio = VideoAspectRatio.Aspect_2_21;
					}
				}

				if (lines[i].StartsWith("Field Order:"))
				{
					if (lines[i].Contains("Bottom"))
					{
						_fieldOrder = VideoFieldOrder.BottomFieldFirst;
					}

					// This is checked after "Bottom", so a line holding both words gives top field
					// first.
					if (lines[i].Contains("Top"))
					{
						_fieldOrder = VideoFieldOrder.TopFieldFirst;
					}
				}

				if (lines[i].StartsWith("Coded Number:"))
				{
					string[] splitLine = lines[i].Split(new string[] { ": " }, StringSplitOptions.RemoveEmptyEntries);

					if (splitLine.Length == 2)
					{
						// TryParse writes 0 on failure, so a malformed value clears an earlier one
						// instead of keeping it.
						int.TryParse(splitLine[1].Trim(), out _frameCount);
					}
				}

				if (lines[i].StartsWith("Frame Rate:"))
				{
					if (lines[i].Contains("23.976"))
					{
						_framerate = VideoFramerate.Fps24;
					}

					if (lines[i].Contains("25"))
					{
						_framerate = VideoFramerate.Fps25;
					}

					if (lines[i].Contains("29.970"))
					{
						_framerate = VideoFramerate.Fps30;
					}
				}

				if (lines[i].StartsWith("Frame Type:"))
				{
					if (lines[i].Contains("Interlaced"))
					{
						_frameType = VideoFrameType.Interlaced;
					}

					if (lines[i].Contains("Progressive"))
					{
						_frameType = VideoFrameType.Progressive;
					}
				}

				if (lines[i].StartsWith("Frame Size:"))
				{
					// Example: "Frame Size: 720x480" splits into "Frame Size", "720" and "480".
					string[] splitLine = lines[i].Split(new string[] { ": ", "x" }, StringSplitOptions.RemoveEmptyEntries);

					if (splitLine.Length == 3)
					{
						int.TryParse(splitLine[1].Trim(), out _sourceWidth);
						int.TryParse(splitLine[2], out _sourceHeight);
					}
				}

				if (lines[i].StartsWith("Video Type:"))
				{
					// 100 is kept only when the line has no fourth token. A failed parse sets 0.
					_videoTypePercentage = 100;
					string[] splitLine = lines[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

					if (splitLine.Length == 4)
					{
						// Example: "Video Type: Film 96.25%" gives 96.25.
						double.TryParse(splitLine[3].TrimEnd('%'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out _videoTypePercentage);
					}

					// The type is the third token, with or without a percentage after it.
					if (splitLine.Length >= 3)
					{
						if (splitLine[2] == "PAL")
						{
							_videoType = DVDSwarm.VideoType.PalVideo;
						}

						if (splitLine[2] == "NTSC")
						{
							_videoType = DVDSwarm.VideoType.NtscVideo;
						}

						if (splitLine[2] == "Film")
						{
							_videoType = DVDSwarm.VideoType.NtscFilm;

							if (_videoTypePercentage < 95)
							{
								_videoType = DVDSwarm.VideoType.NtscHybridFilm;
							}
						}

						if (splitLine[2] == "Video")
						{
							_videoType = DVDSwarm.VideoType.NtscHybridVideo;
						}
					}
				}
			}
		}

		/// <summary>
		/// Starts backgound processing.
		/// </summary>
		public void Start()
		{
			// Created before the branch because OnStarted and OnCompleted raise nothing while
			// _worker is null.
			_worker = new BackgroundWorker();

			// The tool is skipped only when both files exist, even for a preview. In that case the
			// events fire synchronously on the calling thread.
			if (File.Exists(Path.ChangeExtension(_sourceFilename, "d2v"))
				&& File.Exists(Path.ChangeExtension(_sourceFilename, "log")))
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
				_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
				_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
				_worker.RunWorkerAsync();
			}
		}

		public event EventHandler Completed;

		public void OnCompleted()
		{
			if (Completed != null && _worker != null)
			{
				// Keeps events at least 50 ms apart. _lastRaisedDateTime is shared by all three
				// events.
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

		#endregion Public Methods

		#region Private Methods

		private void process_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			if (string.IsNullOrEmpty(e.Data) || _process == null || _status == JobStatus.Cancelled)
			{
				return;
			}

			// Each output line is read as a whole-number percent. A non-numeric line sets progress
			// to 0 and still raises Progress. These callbacks come from the process's
			// output-reading thread.
			int.TryParse(e.Data, out _progressPercent);
			OnProgress();
		}

		/// <summary>
		/// This runs on a thread-pool thread, so the Started, Progress and Completed events raised
		/// from here do not arrive on the UI thread.
		/// </summary>
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			_status = JobStatus.Active;
			OnStarted();

			_process = new Process();
			_process.StartInfo.CreateNoWindow = true;
			_process.StartInfo.FileName = _appFilename;
			_process.StartInfo.Arguments = _arguments;
			_process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			_process.StartInfo.UseShellExecute = false;
			_process.StartInfo.RedirectStandardOutput = true;
			_process.OutputDataReceived += new DataReceivedEventHandler(process_OutputDataReceived);
			_process.Start();
			_process.BeginOutputReadLine();

			// Polls every 100 ms until cancelled, until both files report completion, or until the
			// started tool has exited.
			while (!_cancelled && !IsFinished() && !_process.HasExited)
			{
				Thread.Sleep(100);
			}

			// Kills the tool if it is still running once completion is detected or after a cancel.
			if (_process != null && !_process.HasExited)
			{
				_process.Kill();
			}

			_status = JobStatus.Completed;

			if (_cancelled)
			{
				_status = JobStatus.Cancelled;
			}

			// Missing output sets Failed even after a cancel, replacing the earlier status.
			// Parsing happens only for Completed.
			if (!File.Exists(Path.ChangeExtension(_sourceFilename, "log"))
				|| (!_isPreview && !File.Exists(Path.ChangeExtension(_sourceFilename, "d2v"))))
			{
				_status = JobStatus.Failed;
			}

			if (_status != JobStatus.Cancelled && _status != JobStatus.Failed)
			{
				ParseLog();
				ParseD2v();
			}

			_hasExited = true;
			OnCompleted();
		}

		/// <summary>
		/// An exception in worker_DoWork, such as the tool failing to start or a bad d2v token,
		/// ends the run as failed and still raises Completed.
		/// </summary>
		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				_status = JobStatus.Failed;
				_hasExited = true;
				OnCompleted();
			}
		}

		#endregion Private Methods
	}
}
