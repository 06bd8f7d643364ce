/*
 * Runs an external encoder as a child process on a BackgroundWorker thread and reports on it
 * through the Started, Progress and Completed events. The constructor checks the tool path and
 * reads the source and output filenames from the argument string, and Start launches the job.
 * DoWork starts the process, parses its stderr lines into percent done and time remaining, and
 * then judges success by whether the output file exists. Cancel sets the status before killing the
 * process so that neither the stderr handler nor DoWork overwrites it. All three events share one
 * timestamp that keeps them at least 50 ms apart.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DVDSwarm.Dvd;

namespace DVDSwarm.Tools.Vorbis
{
	public sealed class OggEncoderBackgroundWorker
	{
		private string _appFilename = string.Empty;
		private string _arguments = string.Empty;
		/// <summary>
		/// Shared by OnStarted, OnProgress and OnCompleted, so the 50 ms spacing holds across all
		/// three events.
		/// </summary>
		private DateTime _lastRaisedDateTime = DateTime.Now;
		private string _outputFilename = string.Empty;
		/// <summary>
		/// Created in DoWork and read by Cancel and the stderr handler.
		/// </summary>
		private Process _process = null;
		private double _progressPercent = 0.0d;
		private string _sourceFilename = string.Empty;
		private JobStatus _status = JobStatus.Inactive;
		private Timecode _timeRemaining = new Timecode();
		private BackgroundWorker _worker = null;

		public string Arguments
		{
			get { return _arguments; }
		}

		public string OutputFilename
		{
			get { return _outputFilename; }
		}

		public double ProgressPercent
		{
			get { return _progressPercent; }
		}

		public string SourceFilename
		{
			get { return _sourceFilename; }
		}

		public JobStatus Status
		{
			get { return _status; }
		}

		public Timecode TimeRemaining
		{
			get { return _timeRemaining; }
		}

		/// <summary>
		/// Throws ArgumentException for a null or empty path or argument string, and
		/// FileNotFoundException if the tool is missing.
		/// </summary>
		public OggEncoderBackgroundWorker(string appFilename, string arguments)
		{
			if (string.IsNullOrEmpty(appFilename))
				{ throw new ArgumentException("appFilename is null or empty."); }

			if (string.IsNullOrEmpty(arguments))
				{ throw new ArgumentException("arguments is null or empty."); }

			if (!File.Exists(appFilename))
				{ throw new FileNotFoundException("'" + appFilename + "' not found."); }

			_appFilename = appFilename;
			_arguments = arguments;

			Utility.ParseFilenames(_arguments, ref _sourceFilename, ref _outputFilename);
		}

		/// <summary>
		/// Acts only while the job is Active. Killing the process lets WaitForExit in DoWork
		/// return, which then raises Completed with the status left as Cancelled.
		/// </summary>
		public void Cancel()
		{
			if (_worker != null && _process != null && _status == JobStatus.Active)
			{
				_status = JobStatus.Cancelled;
				_worker.CancelAsync();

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

		#region Method - Start

		/// <summary>
		/// Each call builds a fresh worker and runs DoWork on a thread-pool thread.
		/// </summary>
		public void Start()
		{
			_worker = new BackgroundWorker();
			_worker.WorkerSupportsCancellation = true;
			_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			_worker.RunWorkerAsync();
		}

		#endregion	// Method - Start

		#region Event - Completed

		public event EventHandler Completed;

		/// <summary>
		/// If the last event of any kind was under 50 ms ago, this sleeps a full 50 ms. For
		/// example, Progress at t=0 followed by a Completed request at t=20 fires at about t=70.
		/// </summary>
		public void OnCompleted()
		{
			if (Completed != null && _worker != null)
			{
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
					{ Thread.Sleep(50); }
				_lastRaisedDateTime = DateTime.Now;

				Completed(this, EventArgs.Empty);
			}
		}

		#endregion	// Event - Completed

		#region Event - Progress

		public event EventHandler Progress;

		public void OnProgress()
		{
			if (Progress != null && _worker != null)
			{
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
					{ Thread.Sleep(50); }
				_lastRaisedDateTime = DateTime.Now;

				Progress(this, EventArgs.Empty);
			}
		}

		#endregion	// Event - Progress

		#region Event - Started

		public event EventHandler Started;

		public void OnStarted()
		{
			if (Started != null && _worker != null)
			{
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
					{ Thread.Sleep(50); }
				_lastRaisedDateTime = DateTime.Now;

				Started(this, EventArgs.Empty);
			}
		}

		#endregion	// Event - Started

		#region Private Members

		#region Method - process_ErrorDataReceived

		/// <summary>
		/// For "[ 11.5%] [ 0m34s remaining]", the first '[' gives i=1, and the text up to '%'
		/// parses to 11.5. The next '[' gives i=10, "0" before the first 'm' gives 0 minutes, and
		/// "34" before the first 's' gives 34 seconds. Any field that fails to parse becomes zero.
		/// </summary>
		private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			// Drops blank lines, lines arriving before the process is assigned, and all output
			// after cancellation.
			if (string.IsNullOrEmpty(e.Data) || _process == null || _status == JobStatus.Cancelled)
				{ return; }

			// [ 11.5%] [ 0m34s remaining]
			if (e.Data.Contains("%") && e.Data.Contains("remaining"))
			{
				// [ 11.5%] [ 0m34s remaining]
				int i = e.Data.IndexOf('[') + 1;
				if (i != -1)
					{ double.TryParse(e.Data.Substring(i, e.Data.IndexOf('%') - i).Trim(), out _progressPercent); }

				// [ 11.5%] [ 0m34s remaining]
				i = e.Data.IndexOf('[', i) + 1;
				if (i != -1)
				{
					int minutes = 0;
					int.TryParse(e.Data.Substring(i, e.Data.IndexOf('m') - i).Trim(), out minutes);

					i = e.Data.IndexOf('m') + 1;
					int seconds = 0;
					int.TryParse(e.Data.Substring(i, e.Data.IndexOf('s') - i).Trim(), out seconds);

					_timeRemaining = new Timecode(0, minutes, seconds, 0);
				}

				OnProgress();
			}
		}

		#endregion	// Method - process_ErrorDataReceived

		#region Method - worker_DoWork

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// Removes any old output first, so its presence after exit shows that this run
			// produced it.
			if (File.Exists(_outputFilename))
				{ File.Delete(_outputFilename); }

			_process = new Process();
			_process.StartInfo.CreateNoWindow = true;
			_process.StartInfo.FileName = _appFilename;
			_process.StartInfo.Arguments = _arguments;
			_process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
			// Shell execute must be off for stderr to be redirected.
			_process.StartInfo.UseShellExecute = false;
			_process.StartInfo.RedirectStandardError = true;
			_process.ErrorDataReceived += new DataReceivedEventHandler(process_ErrorDataReceived);

			_process.Start();
			// From here, stderr lines reach process_ErrorDataReceived asynchronously on other
			// threads.
			_process.BeginErrorReadLine();

			// Set only after the process has started, so Cancel does nothing before this point.
			_status = JobStatus.Active;
			OnStarted();

			_process.WaitForExit();

			// A Cancelled status is kept. The exit code is not read; only the existence of the
			// output file decides between Completed and Failed.
			if (_status == JobStatus.Active)
			{
				if (!File.Exists(_outputFilename))
					{ _status = JobStatus.Failed; }
				else
					{ _status = JobStatus.Completed; }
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

		#endregion	// Method - worker_DoWork

		#endregion	// Private Members
	}
}
