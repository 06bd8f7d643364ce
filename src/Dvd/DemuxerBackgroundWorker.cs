namespace DVDSwarm.Dvd
{
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.IO;

	/// <summary>
	/// Class that runs the demux process in the background.
	/// </summary>
	public sealed class DemuxerBackgroundWorker
	{
		// declarations
		private IfoReader _dvd = null;

		/// <summary>
		/// Created by Start before the worker runs, so a Cancel or Pause right after Start reaches
		/// it; the pass-through properties below throw until Start.
		/// </summary>
		private Demuxer _dvdDemuxer = null;

		/// <summary>
		/// Provides a semaphor that is used to stop eventhandle events from firing too quickly.
		/// </summary>
		private System.DateTime _lastRaisedDateTime = System.DateTime.Now;

		private string _outputPath = string.Empty;

		private JobStatus _status = JobStatus.Inactive;

		/// <summary>
		/// Provides access to a background worker thread.
		/// </summary>
		private BackgroundWorker _worker = null;

		/// <summary>
		/// Runs the demux process on the background worker thread.
		/// </summary>
		/// <param name="sender">Class object raising this event.</param>
		/// <param name="e">Class object containing event data.</param>
		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// update thread status
			_status = JobStatus.Active;

			// demux dvd
			_dvdDemuxer.Start();

			// set thread status
			_status = JobStatus.Completed;
			// Cancellation outranks plain completion, but a damaged program overrides it in turn,
			// so a cancelled run that logged damage reports CompletedWarning.
			if (_dvdDemuxer.Cancelled)
			{
				_status = JobStatus.Cancelled;
			}

			// Reached only after Start returns, so the list reflects the whole run, not a partial
			// pass.
			if (_dvdDemuxer.DamagedPrograms.Count > 0)
			{
				_status = JobStatus.CompletedWarning;
			}

			// raise event to notify handle
			this.OnCompleted();
		}

		/// <summary>
		/// Ends the job as failed when the demuxer throws, e.g. on a full disk, and still raises
		/// Completed.
		/// </summary>
		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				_status = JobStatus.Failed;
				this.OnCompleted();
			}
		}

		#region constructors

		/// <summary>
		/// Initializes a new instance of the DemuxerBackgroundWorker class.
		/// </summary>
		/// <param name="dvd">Ifo class object.</param>
		/// <param name="path">Output folder for demuxed files.</param>
		public DemuxerBackgroundWorker(IfoReader dvd, string path)
		{
			// argument checking code
			if (dvd == null)
			{
				// Validation happens here rather than in Start so a bad source or folder fails on
				// the caller's thread instead of inside the worker.
				throw new System.ArgumentNullException("dvd");
			}

			if (string.IsNullOrEmpty(path))
			{
				throw new System.ArgumentException("path is null or empty.");
			}

			// The folder is checked only at construction; it is not rechecked when the worker
			// starts.
			if (!Directory.Exists(path))
			{
				throw new DirectoryNotFoundException("'" + path + "' not found.");
			}

			// give references
			_dvd = dvd;
			_outputPath = path;
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets the array that makes up the audio delays.
		/// </summary>
		public int[] AudioDelays
		{
			// Every pass-through property reads the demuxer while the worker thread may still be
			// writing it; values are a snapshot and may be mid-update.
			get { return _dvdDemuxer.AudioDelays; }
		}

		/// <summary>
		/// Gets the array that makes up the audio packet ids.
		/// </summary>
		public int[] AudioIds
		{
			get { return _dvdDemuxer.AudioIds; }
		}

		/// <summary>
		/// Gets the total audio packets written.
		/// </summary>
		public int AudioPackets
		{
			get { return _dvdDemuxer.AudioPackets; }
		}

		/// <summary>
		/// Gets the List that makes up the paths of the programs that were damaged.
		/// </summary>
		public List<string> DamagedPrograms
		{
			get { return _dvdDemuxer.DamagedPrograms; }
		}

		/// <summary>
		/// Gets the total navigation packets written.
		/// </summary>
		public int NavigationPackets
		{
			get { return _dvdDemuxer.NavigationPackets; }
		}

		/// <summary>
		/// Gets demuxed files output path.
		/// </summary>
		public string OutputPath
		{
			get { return _outputPath; }
		}

		/// <summary>
		/// Gets the total padding packets written.
		/// </summary>
		public int PaddingPackets
		{
			get { return _dvdDemuxer.PaddingPackets; }
		}

		/// <summary>
		/// Gets a value indicating whether the demux process has paused.
		/// </summary>
		public bool Paused
		{
			get { return _dvdDemuxer.Paused; }
		}

		/// <summary>
		/// Gets the program chain being demuxed.
		/// </summary>
		public int ProgramChain
		{
			get { return _dvdDemuxer.ProgramChain; }
		}

		/// <summary>
		/// Gets the total program chain length.
		/// </summary>
		public long ProgramChainLength
		{
			get { return _dvdDemuxer.ProgramChainLength; }
		}

		/// <summary>
		/// Gets the total bytes demuxed.
		/// </summary>
		public long ProgramChainProcessedLength
		{
			get { return _dvdDemuxer.ProgramChainProcessedLength; }
		}

		/// <summary>
		/// Gets the percentage complete.
		/// </summary>
		public int ProgramChainProgress
		{
			get { return _dvdDemuxer.ProgramChainProgress; }
		}

		/// <summary>
		/// Gets the time remaining for the program chain being demuxed.
		/// </summary>
		public Timecode ProgramChainTimeRemaining
		{
			get { return _dvdDemuxer.ProgramChainTimeRemaining; }
		}

		/// <summary>
		/// Gets the demux job status.
		/// </summary>
		public JobStatus Status
		{
			get { return _status; }
		}

		/// <summary>
		/// Gets the array that makes up the subpictures delays.
		/// </summary>
		public int[] SubpictureDelays
		{
			get { return _dvdDemuxer.SubpictureDelays; }
		}

		/// <summary>
		/// Gets the array that makes up the subpicture ids.
		/// </summary>
		public int[] SubpictureIds
		{
			get { return _dvdDemuxer.SubpictureIds; }
		}

		/// <summary>
		/// Gets the total subpicture packets written.
		/// </summary>
		public int SubpicturePackets
		{
			get { return _dvdDemuxer.SubpicturePackets; }
		}

		/// <summary>
		/// Gets the title set being demuxed.
		/// </summary>
		public int TitleSet
		{
			get { return _dvdDemuxer.TitleSet; }
		}

		/// <summary>
		/// Gets the total packets written.
		/// </summary>
		public int TotalPackets
		{
			get { return _dvdDemuxer.TotalPackets; }
		}

		/// <summary>
		/// Gets the total dvd demux progress percentage.
		/// </summary>
		public int TotalProgress
		{
			get { return _dvdDemuxer.TotalProgress; }
		}

		/// <summary>
		/// Gets the total unknown packets written.
		/// </summary>
		public int UnknownPackets
		{
			get { return _dvdDemuxer.UnknownPackets; }
		}

		/// <summary>
		/// Gets the video output filename.
		/// </summary>
		public string VideoFilename
		{
			get { return _dvdDemuxer.VideoFilename; }
		}

		/// <summary>
		/// Gets the total video packets written.
		/// </summary>
		public int VideoPackets
		{
			get { return _dvdDemuxer.VideoPackets; }
		}

		/// <summary>
		/// Gets the vob output filename.
		/// </summary>
		public string VobFilename
		{
			get
			{
				return _dvdDemuxer.VobFilename;
			}
		}
		#endregion

		#region events

		/// <summary>
		/// Event handler which is raised once the thread operation completes.
		/// </summary>
		public event System.EventHandler Completed;

		/// <summary>
		/// Allows the owner object to raise the event.
		/// </summary>
		public void OnCompleted()
		{
			// fire event if exists
			if (this.Completed != null && _worker != null)
			{
				// if event raised too early - pause
				if (System.DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
				{
					// If this event follows another within 50 ms, the call sleeps 50 ms first; the
					// sleep runs on whichever thread calls OnCompleted, usually the worker thread.
					System.Threading.Thread.Sleep(50);
				}

				// update semaphor time
				_lastRaisedDateTime = System.DateTime.Now;

				// fire event
				this.Completed(this, System.EventArgs.Empty);
			}
		}

		#endregion

		#region public methods

		/// <summary>
		/// Cancels thread demux operation.
		/// </summary>
		public void Cancel()
		{
			// Ignored before Start; from Start on the demuxer exists and keeps the request.
			if (_worker != null && _dvdDemuxer != null)
			{
				// cancel thread
				_dvdDemuxer.Cancel();
			}
		}

		/// <summary>
		/// Pauses the demux operation.
		/// </summary>
		public void Pause()
		{
			// Unlike Cancel, this has no null guard and throws if called before Start.
			_dvdDemuxer.Pause();
		}

		/// <summary>
		/// Starts a new background demux thread.
		/// </summary>
		public void Start()
		{
			// create new background worker thread
			_worker = new BackgroundWorker();
			// Cancellation is routed through the demuxer's own flag rather than
			// BackgroundWorker.CancelAsync, which nothing here checks.
			_worker.WorkerSupportsCancellation = true;

			// add event handle for thread dowork
			_worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
			_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);

			// create new dvd demuxer object before the worker runs, since readers of an active
			// worker go through to the demuxer
			_dvdDemuxer = new Demuxer(_dvd, _outputPath);

			// run worker thread
			_worker.RunWorkerAsync();
		}

		#endregion
	}
}
