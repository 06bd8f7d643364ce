/*
 * Runs an external command-line encoder as a child process on a BackgroundWorker, turns its
 * standard-error progress lines into a percentage, and raises Started, Progress and Completed
 * events. Start launches the worker; DoWork deletes any old output, starts the process, waits for
 * it, then judges the result by whether the output file exists. Cancel, the stderr handler and
 * DoWork share the status field, and Cancel sets it before killing the process so the later check
 * leaves it Cancelled. Progress is raised on the thread that delivers stderr lines and Started on
 * the worker's thread, so handlers cannot assume the UI thread.
 */
namespace DVDSwarm.Tools.Flac
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Threading;

	public sealed class FlacEncoderBackgroundWorker
	{
		private string _appFilename = string.Empty;
		private string _arguments = string.Empty;
		/// <summary>
		/// Shared by the three On methods to space events apart, and written from more than one
		/// thread.
		/// </summary>
		private DateTime _lastRaisedDateTime = DateTime.Now;
		private string _outputFilename = string.Empty;
		private Process _process = null;
		private int _progressPercent = 0;
		private string _sourceFilename = string.Empty;
		/// <summary>
		/// Moves from Inactive to Active once the process starts, then to Completed, Failed or
		/// Cancelled.
		/// </summary>
		private JobStatus _status = JobStatus.Inactive;
		private BackgroundWorker _worker = null;

		/// <summary>
		/// Checks that both strings are non-empty and the tool file exists, then fills the source
		/// and output names from the argument string, so those properties are ready before Start.
		/// </summary>
		public FlacEncoderBackgroundWorker(string appFilename, string arguments)
		{
			if (string.IsNullOrEmpty(appFilename))
			{
				throw new ArgumentException("appFilename is null or empty.");
			}

			if (string.IsNullOrEmpty(arguments))
			{
				throw new ArgumentException("arguments is null or empty.");
			}

			if (File.Exists(appFilename) == false)
			{
				throw new FileNotFoundException("'" + appFilename + "' not found.");
			}

			_appFilename = appFilename;
			_arguments = arguments;

			Utility.ParseFilenames(_arguments, ref _sourceFilename, ref _outputFilename);
		}

		public string Arguments
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _arguments;
			}
		}

		public string OutputFilename
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _outputFilename;
			}
		}

		public int ProgressPercent
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _progressPercent;
			}
		}

		public string SourceFilename
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _sourceFilename;
			}
		}

		public JobStatus Status
		{
			[System.Diagnostics.DebuggerStepThrough()]
			get
			{
				return _status;
			}
		}

		public void Cancel()
		{
			// Does nothing unless the job is running. Status becomes Cancelled first so the stderr
			// handler ignores further lines and DoWork keeps that status after the process exits.
			if ((_worker != null) && (_process != null) && _status == JobStatus.Active)
			{
				_status = JobStatus.Cancelled;

				_worker.CancelAsync();

				try
				{
					// Reading stops and the handler is detached before the kill, so no progress
					// arrives after cancellation.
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
		/// Creates a new worker on each call and returns at once; the process is started on the
		/// worker's thread, not here.
		/// </summary>
		public void Start()
		{
			_worker = new BackgroundWorker();
			_worker.WorkerSupportsCancellation = true;
			_worker.DoWork += new DoWorkEventHandler(worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			_worker.RunWorkerAsync();
		}

		public event EventHandler Completed;

		public void OnCompleted()
		{
			// Raises only when someone has subscribed and Start has created the worker.
			if ((this.Completed != null) && (_worker != null))
			{
				// Sleeps 50 ms when less than 50 ms in total have passed since the last event. This
				// spaces out Started, Progress and Completed, which share one timestamp.
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
				{
					Thread.Sleep(50);
				}

				_lastRaisedDateTime = DateTime.Now;

				this.Completed(this, EventArgs.Empty);
			}
		}

		public event EventHandler Progress;

		public void OnProgress()
		{
			if ((this.Progress != null) && (_worker != null))
			{
				// Example: if Started fired 10 ms ago, this waits the full 50 ms, leaving about 60
				// ms between the two events.
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
				{
					Thread.Sleep(50);
				}

				_lastRaisedDateTime = DateTime.Now;

				this.Progress(this, EventArgs.Empty);
			}
		}

		public event EventHandler Started;

		public void OnStarted()
		{
			if ((this.Started != null) && (_worker != null))
			{
				if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
				{
					Thread.Sleep(50);
				}

				_lastRaisedDateTime = DateTime.Now;

				this.Started(this, EventArgs.Empty);
			}
		}

		private void process_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			// Lines are ignored once cancelled or before the process object exists.
			if ((string.IsNullOrEmpty(e.Data)) || (_process == null) || (_status == JobStatus.Cancelled))
			{
				return;
			}

			// Only lines holding both a percent sign and "ratio=" count as progress; all others
			// are dropped.
			if ((e.Data.Contains("%")) && (e.Data.Contains("ratio=")))
			{
				int i = e.Data.LastIndexOf(':', e.Data.IndexOf('%')) + 1;

				if (i != -1)
				{
					// Takes the text between the last ':' before the '%' and the '%', so a drive
					// letter's colon is passed over. A line such as "C:\a.wav: 42% complete,
					// ratio=0.5" yields 42. When the parse fails, TryParse sets the percentage to 0.
					int.TryParse(e.Data.Substring(i, e.Data.IndexOf('%') - i).Trim(), out _progressPercent);
				}

				this.OnProgress();
			}
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// An old output file would make the existence check after exit report success for a
			// run that wrote nothing, so it is removed first.
			if (File.Exists(_outputFilename))
			{
				File.Delete(_outputFilename);
			}

			_process = new Process();

			_process.StartInfo.CreateNoWindow = true;
			_process.StartInfo.FileName = _appFilename;
			_process.StartInfo.Arguments = _arguments;
			_process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

			// Shell execution must be off for standard error to be redirected.
			_process.StartInfo.UseShellExecute = false;

			_process.StartInfo.RedirectStandardError = true;
			_process.ErrorDataReceived += new DataReceivedEventHandler(process_ErrorDataReceived);

			_process.Start();
			// Asynchronous reading begins after Start; each line then reaches
			// process_ErrorDataReceived.
			_process.BeginErrorReadLine();

			_status = JobStatus.Active;
			this.OnStarted();

			_process.WaitForExit();

			// A cancelled job skips this, so a kill is never reported as a failure. Success
			// depends only on the output file existing; the exit code is not read.
			if (_status == JobStatus.Active)
			{
				if (File.Exists(_outputFilename) == false)
				{
					_status = JobStatus.Failed;
				}
				else
				{
					_status = JobStatus.Completed;
				}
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
	}
}
