/*
 * Runs the job queue behind the main window. Adding a video indexes it, loads its audio tracks and
 * computes its processing, while the two list views mirror _jobs and the selected job's tracks row
 * for row. RunJobs snapshots the jobs to run and hands them to a background thread. On that thread
 * RunJob chains external tools (DGIndex, x264, per-track audio encoders, then MP4Box or mkvmerge)
 * through RunStep, which blocks on each worker's Completed event. The UI thread and the run thread
 * share _cancelRun, _cancelStep, _runMode and _config, and the run thread touches controls only
 * through BeginInvoke.
 */
namespace DVDSwarm
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;
    using DVDSwarm.Dvd;
    using DVDSwarm.Tools;
    using DVDSwarm.Tools.Flac;
    using DVDSwarm.Tools.Matroska;
    using DVDSwarm.Tools.Vorbis;
    using DVDSwarm.Tools.X264;

    /// <summary>
    /// The main window: the queue of encoding jobs with their audio tracks, and the menu that
    /// reaches every other part of the program.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The cancel action of the step now running. RunStep sets it and clears it, and CancelRun
        /// calls it from the UI thread so that the running tool is stopped at once.
        /// </summary>
        private Action _cancelStep = null;
        /// <summary>
        /// Set by CancelRun and reset by RunJobs. The run thread polls it between jobs, in every
        /// 100 ms throttle slice and in every 250 ms wait in RunStep.
        /// </summary>
        private bool _cancelRun = false;
        /// <summary>
        /// LoadSettings and SaveSettings replace this reference as a whole. The run thread reads it
        /// at each use, so preferences saved during a run apply to the steps that start afterwards.
        /// </summary>
        private ConfigurationInfo _config = new ConfigurationInfo();
        /// <summary>
        /// Its order matches the rows of listViewJobs, since SelectedJob turns a row index straight
        /// into an index into this list.
        /// </summary>
        private List<JobInfo> _jobs = new List<JobInfo>();
        /// <summary>
        /// Ended means that no run is active. RunJobs refuses to start while it has any other
        /// value, and the run thread sets it back to Ended when it finishes.
        /// </summary>
        private JobRunMode _runMode = JobRunMode.Ended;
        /// <summary>
        /// Created as a background thread, so it does not keep the process alive once the window
        /// closes.
        /// </summary>
        private Thread _runThread = null;

        public Form1()
        {
            InitializeComponent();
            Icon = Properties.Resources.App;
            // LoadSettings does not catch errors, so a settings file that fails to deserialize
            // throws out of the constructor.
            LoadSettings();
        }

        internal ConfigurationInfo Configuration
        {
            get { return _config; }
        }

        internal List<JobInfo> Jobs
        {
            get { return _jobs; }
        }

        internal JobRunMode RunMode
        {
            get { return _runMode; }
        }

        /// <summary>
        /// The settings file beside the program.
        /// </summary>
        internal static string SettingsFilename
        {
            // Application.StartupPath is the folder of the running executable.
            get { return Path.Combine(Application.StartupPath, "DVDSwarm.xml"); }
        }

        private static string ToolFilename(string name)
        {
            // Every external tool must sit in the Tools folder beneath the program's folder.
            return Application.StartupPath + "\\Tools\\" + name;
        }

        #region Settings

        private void LoadSettings()
        {
            // With no file, the defaults from the field initializer stay in use.
            if (File.Exists(SettingsFilename))
            {
                using (FileStream stream = File.OpenRead(SettingsFilename))
                {
                    _config = (ConfigurationInfo)new XmlSerializer(typeof(ConfigurationInfo)).Deserialize(stream);
                }
            }
        }

        internal void SaveSettings(ConfigurationInfo config)
        {
            // The new options take effect before the write, so they are used even if writing the
            // file throws.
            _config = config;

            // File.Create truncates an existing settings file before the new XML is written.
            using (FileStream stream = File.Create(SettingsFilename))
            {
                new XmlSerializer(typeof(ConfigurationInfo)).Serialize(stream, _config);
            }
        }

        #endregion

        #region Jobs

        /// <summary>
        /// Indexes a source and adds it to the queue with the audio tracks found beside it; a
        /// source already queued, or one whose output another job writes, is refused.
        /// </summary>
        internal JobInfo AddVideoJob(string filename)
        {
            // IndexOfJobSourceFilename returns -1 when no queued job already has this source.
            if (Utility.IndexOfJobSourceFilename(filename, _jobs) != -1)
            {
                MessageBox.Show("'" + filename + "' is already in the job list.", "Add Video Job", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // Passes the source name without its extension as the base name of the output to
            // check.
            if (Utility.IndexOfJobOutputFilename(filename, Path.GetFileNameWithoutExtension(filename), _jobs) != -1)
            {
                MessageBox.Show("Another job already writes the output of '" + filename + "'.", "Add Video Job", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            JobInfo job = new JobInfo();
            // The wait cursor is restored by finally, even if indexing throws, and in that case
            // the job is never added.
            Cursor = Cursors.WaitCursor;

            try
            {
                Utility.PreviewIndexVideo(filename, job, _config);
            }
            finally
            {
                Cursor = Cursors.Default;
            }

            Utility.LoadAudioTracks(job, _config);
            Utility.ComputeVideoProcessing(job);
            // The new job goes last, and SelectJob(_jobs.Count - 1) selects its row after the
            // rebuild so that its audio tracks are shown.
            _jobs.Add(job);
            UpdateJobList();
            SelectJob(_jobs.Count - 1);
            return job;
        }

        internal JobInfo SelectedJob
        {
            // Gives null unless exactly one row is selected; with MultiSelect off, at most one row
            // can be.
            get { return listViewJobs.SelectedIndices.Count == 1 ? _jobs[listViewJobs.SelectedIndices[0]] : null; }
        }

        internal AudioTrackInfo SelectedAudioTrack
        {
            get
            {
                JobInfo job = SelectedJob;
                // The audio rows follow job.AudioTracks in order, as UpdateAudioTrackList fills
                // them.
                return job != null && listViewAudioTracks.SelectedIndices.Count == 1 ? job.AudioTracks[listViewAudioTracks.SelectedIndices[0]] : null;
            }
        }

        internal void SelectJob(int index)
        {
            foreach (ListViewItem item in listViewJobs.Items)
            {
                // Deselects every other row. An index outside the list leaves no row selected.
                item.Selected = item.Index == index;
            }

            UpdateAudioTrackList();
        }

        internal void TrimJob(JobInfo job, SmpteTimecode start, SmpteTimecode end)
        {
            job.TrimStartTimecode = start;
            job.TrimEndTimecode = end;
            // Trimming is on when either timecode has frames, so two zero timecodes turn it off.
            // ComputeVideoProcessing then recomputes the processing for the new range.
            job.Trim = start.TotalFrames > 0 || end.TotalFrames > 0;
            Utility.ComputeVideoProcessing(job);
        }

        private void UpdateJobList()
        {
            // Items.Clear drops the selection, so the selected index is kept here and restored
            // afterwards. Removing row 2 of 4 selects the job that moves into row 2; removing the
            // last row leaves nothing selected, because the saved index then equals _jobs.Count.
            int selected = listViewJobs.SelectedIndices.Count == 1 ? listViewJobs.SelectedIndices[0] : -1;
            listViewJobs.BeginUpdate();
            listViewJobs.Items.Clear();

            foreach (JobInfo job in _jobs)
            {
                ListViewItem item = listViewJobs.Items.Add(job.SourceFilename);
                item.SubItems.Add(job.SourceWidth + "x" + job.SourceHeight);
                // The frame rate is shown with three decimals, computed with dropFrames set to
                // true.
                item.SubItems.Add(Utility.ConvertVideoFramerateToValue(job.Framerate, true).ToString("0.000") + " fps");
                // An enabled override is shown in place of the computed processing.
                item.SubItems.Add(Utility.ConvertVideoProcessingTypeToName(job.ProcessingOverrideEnabled ? job.ProcessingOverride : job.Processing));
                item.SubItems.Add(job.Status.ToString());
            }

            if (selected != -1 && selected < _jobs.Count)
            {
                listViewJobs.Items[selected].Selected = true;
            }

            listViewJobs.EndUpdate();
            // The job selection may have changed, so the audio list is rebuilt to match it.
            UpdateAudioTrackList();
        }

        private void UpdateAudioTrackList()
        {
            // Cleared first, so the list stays empty when no job is selected.
            listViewAudioTracks.Items.Clear();
            JobInfo job = SelectedJob;

            if (job == null)
            {
                return;
            }

            foreach (AudioTrackInfo track in job.AudioTracks)
            {
                ListViewItem item = listViewAudioTracks.Items.Add(Path.GetFileName(track.Filename));
                item.SubItems.Add(Utility.ConvertAudioFormatToName(track.Format));
                item.SubItems.Add(Utility.ConvertAudioFormatToName(track.OutputFormat));
                item.SubItems.Add(track.Delay + " ms");
            }
        }

        #endregion

        #region Run

        /// <summary>
        /// Runs the queued jobs, or the selected one, on a thread of its own.
        /// </summary>
        internal void RunJobs(JobRunMode mode)
        {
            // Only one run at a time; a call made during a run is ignored.
            if (_runMode != JobRunMode.Ended)
            {
                return;
            }

            List<JobInfo> jobs = new List<JobInfo>();

            if (mode == JobRunMode.SingleJobRun)
            {
                // A single run takes the selected job whatever its status; an all-jobs run takes
                // only the Queued ones.
                if (SelectedJob != null)
                {
                    jobs.Add(SelectedJob);
                }
            }
            else
            {
                // FindAll makes a snapshot, so jobs added after the run starts are not part of it.
                jobs.AddRange(_jobs.FindAll(job => job.Status == JobStatus.Queued));
            }

            if (jobs.Count == 0)
            {
                return;
            }

            // The flag is reset so that an earlier cancel cannot end the new run, and _runMode is
            // set on this thread before the start so that an immediate second call is refused.
            _cancelRun = false;
            _runMode = mode;
            _runThread = new Thread(() => RunJobList(jobs, mode));
            _runThread.IsBackground = true;
            _runThread.Start();
        }

        internal void CancelRun()
        {
            // The flag is set before the step is cancelled, so that when the killed tool's
            // Completed event wakes RunStep, RunStep reports Cancelled rather than the worker's
            // own status.
            _cancelRun = true;
            // Read into a local because the run thread may clear _cancelStep between the null
            // check and the call.
            Action cancel = _cancelStep;

            if (cancel != null)
            {
                cancel();
            }
        }

        internal void WaitForRun()
        {
            if (_runThread != null)
            {
                // Blocks the caller until the run thread has finished all of its jobs.
                _runThread.Join();
            }
        }

        private void RunJobList(List<JobInfo> jobs, JobRunMode mode)
        {
            for (int i = 0; i < jobs.Count && !_cancelRun; i++)
            {
                // The pause comes only between jobs, never before the first one.
                if (i > 0 && _config.Throttle)
                {
                    ShowStatus("Pausing " + _config.ThrottleSeconds + " seconds between jobs...");

                    // Sleeping in 100 ms slices lets a cancel end the pause within about 100 ms.
                    for (int wait = 0; wait < _config.ThrottleSeconds * 10 && !_cancelRun; wait++)
                    {
                        Thread.Sleep(100);
                    }
                }

                if (!_cancelRun)
                {
                    RunJob(jobs[i]);
                }
            }

            // Reset before the final status, so a new run can start from here on.
            _runMode = JobRunMode.Ended;
            ShowStatus(_cancelRun ? "Run cancelled." : "Run finished.");

            if (mode == JobRunMode.MultiJobRun && !_cancelRun && _config.ShutdownAfterRun)
            {
                // Windows' shutdown with -s -t 60 shuts the machine down after 60 seconds.
                Process.Start(ToolFilename("shutdown.exe"), "-s -t 60");
            }
        }

        private void RunJob(JobInfo job)
        {
            // The output, the log and the video intermediates are all written beside the source.
            string directory = Path.GetDirectoryName(job.SourceFilename);
            string output = Path.Combine(directory, job.BaseFilename + Utility.ConvertOutputContainerFormatToExtension(_config.ContainerFormat));
            string video = Path.Combine(directory, job.BaseFilename + ".264");
            List<string> intermediates = new List<string>();
            LogWriter log = new LogWriter(Path.Combine(directory, job.BaseFilename + " - DVDSwarm Log.txt"));
            log.AppendLine("==> Job Started (" + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + "): " + job.SourceFilename);
            log.AppendLine();
            SetJobStatus(job, JobStatus.Active);

            try
            {
                /* Index Video */
                ShowStatus("Indexing " + job.SourceFilename + "...");
                DgindexBackgroundWorker dgindex = new DgindexBackgroundWorker(ToolFilename("DGIndex.exe"), job.SourceFilename, false);
                // Intermediates are recorded before their step runs, so that they are deleted even
                // when the step fails or throws.
                intermediates.Add(Path.ChangeExtension(job.SourceFilename, "d2v"));
                intermediates.Add(Path.ChangeExtension(job.SourceFilename, "log"));
                // Passes a way to subscribe to Completed, the start and cancel methods, and a
                // getter for the worker's final status.
                JobStatus status = RunStep(handler => dgindex.Completed += handler, dgindex.Start, dgindex.Cancel, () => dgindex.Status);
                log.AppendLine("==> DGIndex: " + status);

                /* Encode Video */
                if (status == JobStatus.Completed)
                {
                    // The Avisynth script must exist before x264 starts, since x264's input is
                    // that .avs file.
                    Utility.WriteAvisynthVideoScript(job, log);
                    intermediates.Add(Path.ChangeExtension(job.SourceFilename, "avs"));
                    intermediates.Add(video);
                    ShowStatus("Encoding video of " + job.SourceFilename + "...");
                    X264BackgroundWorker x264 = new X264BackgroundWorker(ToolFilename("x264.exe"),
                        Tools.X264.Utility.GenerateArguments(Path.ChangeExtension(job.SourceFilename, "avs"), video,
                            _config.VideoEncoderQualityOption, DecoderLevel.Auto, _config.X264EncoderEfficiency, InputTuning.Film,
                            OutputProfile.None, job.SourceHeight, _config.SmallestFilesize, job.IsAnimation));
                    log.AppendLine("==> x264 " + x264.Arguments);
                    status = RunStep(handler => x264.Completed += handler, x264.Start, x264.Cancel, () => x264.Status);
                    log.AppendLine("==> x264: " + status);
                }

                /* Encode Audio */
                List<string> audioFilenames = new List<string>();
                List<int> audioDelays = new List<int>();

                // Stops at the first track that does not complete; the tracks after it are never
                // encoded.
                for (int i = 0; i < job.AudioTracks.Count && status == JobStatus.Completed; i++)
                {
                    string audio;
                    status = EncodeAudioTrack(job, i, log, intermediates, out audio);
                    // Added even when the track fails, which does no harm because the mux then
                    // does not run.
                    audioFilenames.Add(audio);
                    audioDelays.Add(job.AudioTracks[i].Delay);
                }

                /* Mux */
                if (status == JobStatus.Completed)
                {
                    ShowStatus("Muxing " + output + "...");
                    // A resize size of zero or less means the source size is used.
                    int width = job.ResizeWidth > 0 ? job.ResizeWidth : job.SourceWidth;
                    int height = job.ResizeHeight > 0 ? job.ResizeHeight : job.SourceHeight;

                    if (_config.ContainerFormat == OutputContainerFormat.Mpeg4)
                    {
                        Mp4boxBackgroundWorker mp4box = new Mp4boxBackgroundWorker(ToolFilename("MP4Box.exe"), video, output, width, height,
                            job.OutputFramerate, audioFilenames.ToArray(), audioDelays.ToArray());
                        log.AppendLine("==> MP4Box " + mp4box.Arguments);
                        status = RunStep(handler => mp4box.Completed += handler, mp4box.Start, mp4box.Cancel, () => mp4box.Status);
                    }
                    else
                    {
                        MkvmergeBackgroundWorker mkvmerge = new MkvmergeBackgroundWorker(ToolFilename("mkvmerge.exe"), video, output, width, height,
                            job.OutputFramerate, audioFilenames.ToArray(), audioDelays.ToArray());
                        log.AppendLine("==> mkvmerge " + mkvmerge.Arguments);
                        status = RunStep(handler => mkvmerge.Completed += handler, mkvmerge.Start, mkvmerge.Cancel, () => mkvmerge.Status);
                    }

                    log.AppendLine("==> Mux: " + status);
                }

                // A partial output is removed whenever any step ended without completing.
                if (status != JobStatus.Completed && File.Exists(output))
                {
                    File.Delete(output);
                }

                SetJobStatus(job, status);
            }
            catch (Exception exception)
            {
                log.AppendLine("==> Error: " + exception.Message);
                // A throw during a cancel counts as Cancelled; any other throw counts as Failed.
                SetJobStatus(job, _cancelRun ? JobStatus.Cancelled : JobStatus.Failed);
            }

            /* Remove Intermediate Files */
            foreach (string filename in intermediates)
            {
                // Runs on success too, so the index, the .264 video and any converted audio are
                // removed once they have been muxed; source audio that was muxed unchanged was
                // never listed.
                if (File.Exists(filename))
                {
                    File.Delete(filename);
                }
            }

            log.AppendLine("==> Job " + job.Status + " (" + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ")");
            log.UpdateLog();
        }

        /// <summary>
        /// Renders one audio track to WAV and encodes it to its output format; a track kept in its
        /// own format goes to the mux as it is.
        /// </summary>
        private JobStatus EncodeAudioTrack(JobInfo job, int index, LogWriter log, List<string> intermediates, out string audio)
        {
            AudioTrackInfo track = job.AudioTracks[index];
            // Starts as the source file, so a track kept in its own format is muxed as it is.
            audio = track.Filename;

            if (track.OutputFormat == track.Format)
            {
                return JobStatus.Completed;
            }

            ShowStatus("Converting audio track " + Path.GetFileName(track.Filename) + "...");
            // The WAV is written beside the track, with the track's extension replaced.
            string wav = Path.ChangeExtension(track.Filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav));
            audio = Path.ChangeExtension(track.Filename, Utility.ConvertAudioFormatToExtension(track.OutputFormat));
            // Writes the track's .avs script, which wavi then renders to the WAV.
            Utility.WriteAvisynthAudioScript(job, index, log);
            intermediates.Add(Path.ChangeExtension(track.Filename, "avs"));
            intermediates.Add(wav);
            WaviBackgroundWorker wavi = new WaviBackgroundWorker(ToolFilename("wavi.exe"), Path.ChangeExtension(track.Filename, "avs"), wav);
            JobStatus status = RunStep(handler => wavi.Completed += handler, wavi.Start, wavi.Cancel, () => wavi.Status);
            log.AppendLine("==> wavi: " + status);

            // For WAV output, audio and wav are the same path, so the rendered file is the one
            // muxed.
            if (status != JobStatus.Completed || track.OutputFormat == AudioFormat.Wav)
            {
                return status;
            }

            // The encoded file is deleted after the mux along with the other intermediates.
            intermediates.Add(audio);

            // At most one of these three branches matches; an output format that matches none of
            // them keeps wavi's status.
            if (track.OutputFormat == AudioFormat.Aac)
            {
                NeroAacEncoderBackgroundWorker aac = new NeroAacEncoderBackgroundWorker(ToolFilename("NeroAacEnc.exe"), wav, audio, _config.AudioEncoderQualityOption);
                status = RunStep(handler => aac.Completed += handler, aac.Start, aac.Cancel, () => aac.Status);
            }

            if (track.OutputFormat == AudioFormat.Flac)
            {
                FlacEncoderBackgroundWorker flac = new FlacEncoderBackgroundWorker(ToolFilename("flac.exe"),
                    Tools.Flac.Utility.GenerateArguments(wav, audio, _config.AudioEncoderQualityOption));
                status = RunStep(handler => flac.Completed += handler, flac.Start, flac.Cancel, () => flac.Status);
            }

            if (track.OutputFormat == AudioFormat.Vorbis)
            {
                OggEncoderBackgroundWorker ogg = new OggEncoderBackgroundWorker(ToolFilename("oggenc2.exe"),
                    Tools.Vorbis.Utility.GenerateArguments(wav, audio, _config.AudioEncoderQualityOption));
                status = RunStep(handler => ogg.Completed += handler, ogg.Start, ogg.Cancel, () => ogg.Status);
            }

            log.AppendLine("==> " + Utility.ConvertAudioFormatToName(track.OutputFormat) + " encoder: " + status);
            return status;
        }

        /// <summary>
        /// Starts one worker and waits for its Completed event, or for a cancel of the run.
        /// </summary>
        private JobStatus RunStep(Action<EventHandler> completed, Action start, Action cancel, Func<JobStatus> status)
        {
            // Not disposed: a cancelled step may still raise Completed after the wait below ends.
            ManualResetEvent done = new ManualResetEvent(false);
            // Subscribed before the start, so that a tool which finishes at once cannot raise
            // Completed unseen.
            completed((sender, e) => done.Set());
            // Published before the start, so that CancelRun can stop the tool from the moment it
            // runs.
            _cancelStep = cancel;
            start();

            // Waits in 250 ms slices so that _cancelRun is checked regularly.
            while (!done.WaitOne(250))
            {
                if (_cancelRun)
                {
                    // Also covers a CancelRun that came before _cancelStep was set and so could
                    // only raise the flag.
                    cancel();
                    // The killed tool's worker raises Completed once the tool has gone.
                    done.WaitOne(5000);
                    break;
                }
            }

            _cancelStep = null;

            // Any cancel overrides the worker's own status.
            return _cancelRun ? JobStatus.Cancelled : status();
        }

        private void SetJobStatus(JobInfo job, JobStatus status)
        {
            job.Status = status;
            // job.Status is set first, so the list that UpdateJobList rebuilds on the UI thread
            // shows it; BeginInvoke is needed because this runs on the run thread.
            BeginInvoke(new MethodInvoker(UpdateJobList));
        }

        private void ShowStatus(string text)
        {
            // Queued to the UI thread without waiting, because the run thread cannot touch the
            // control itself.
            BeginInvoke(new MethodInvoker(() => statusLabel.Text = text));
        }

        #endregion

        #region Menu

        private void listViewJobs_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAudioTrackList();
        }

        private void menuItemAbout_Click(object sender, EventArgs e)
        {
            using (AboutBoxDialog dialog = new AboutBoxDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void menuItemAddAudioTracks_Click(object sender, EventArgs e)
        {
            JobInfo job = SelectedJob;

            if (job == null)
            {
                return;
            }

            openFileDialog.Title = "Add Audio Tracks";
            openFileDialog.Filter = Utility.SupportedAudioDialogFilters;
            // FilterIndex is 1-based, so this preselects the seventh filter in
            // SupportedAudioDialogFilters.
            openFileDialog.FilterIndex = 7;
            openFileDialog.Multiselect = true;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Utility.AddAudioTracks(job, _config, openFileDialog.FileNames);
                UpdateAudioTrackList();
            }
        }

        private void menuItemAddJob_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Add Video Job";
            openFileDialog.Filter = Utility.SupporteVideoDialogFilters;
            openFileDialog.FilterIndex = 1;
            openFileDialog.Multiselect = false;

            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                AddVideoJob(openFileDialog.FileName);
            }
        }

        private void menuItemCancelRun_Click(object sender, EventArgs e)
        {
            CancelRun();
        }

        private void menuItemConvertAudio_Click(object sender, EventArgs e)
        {
            using (ConvertAudioDialog dialog = new ConvertAudioDialog())
            {
                // The dialog receives copies of these settings, and nothing it changes is written
                // back into _config.
                dialog.AudioEncoderQualityOption = _config.AudioEncoderQualityOption;
                dialog.DynamicRangeCompression = _config.AudioDynamicRangeCompression;
                dialog.NormalizeAudio = _config.NormalizeAudio;
                dialog.ShowDialog(this);
            }
        }

        private void menuItemEditAudioTrack_Click(object sender, EventArgs e)
        {
            AudioTrackInfo track = SelectedAudioTrack;

            if (track == null)
            {
                return;
            }

            using (EditJobAudioTrackDialog dialog = new EditJobAudioTrackDialog(track.Format, track.OutputFormat, _config.ContainerFormat,
                track.Delay, track.DynamicRangeCompression, track.Normalize))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The track is changed only on OK; a cancel leaves it as it was.
                    track.OutputFormat = dialog.AudioOutputFormat;
                    track.Delay = dialog.AudioDelay;
                    track.DynamicRangeCompression = dialog.AudioDynamicRangeCompression;
                    track.Normalize = dialog.AudioNormalize;
                    UpdateAudioTrackList();
                }
            }
        }

        private void menuItemExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void menuItemOpenDvd_Click(object sender, EventArgs e)
        {
            using (DemuxDvdDialog dialog = new DemuxDvdDialog(_config))
            {
                dialog.ShowDialog(this);
            }
        }

        private void menuItemPreferences_Click(object sender, EventArgs e)
        {
            using (PreferencesDialog dialog = new PreferencesDialog(_config))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The dialog's result becomes the current options and is written to the
                    // settings file.
                    SaveSettings(dialog.ConfigurationData);
                }
            }
        }

        private void menuItemRemoveAudioTrack_Click(object sender, EventArgs e)
        {
            AudioTrackInfo track = SelectedAudioTrack;

            if (track != null)
            {
                // A non-null SelectedAudioTrack implies a non-null SelectedJob, since the track
                // comes from that job.
                SelectedJob.AudioTracks.Remove(track);
                UpdateAudioTrackList();
            }
        }

        private void menuItemRemoveJob_Click(object sender, EventArgs e)
        {
            JobInfo job = SelectedJob;

            // During a run, the job being encoded cannot be removed; any other job can.
            if (job != null && (_runMode == JobRunMode.Ended || job.Status != JobStatus.Active))
            {
                _jobs.Remove(job);
                UpdateJobList();
            }
        }

        private void menuItemRunAll_Click(object sender, EventArgs e)
        {
            RunJobs(JobRunMode.MultiJobRun);
        }

        private void menuItemRunSelected_Click(object sender, EventArgs e)
        {
            RunJobs(JobRunMode.SingleJobRun);
        }

        private void menuItemSimd_Click(object sender, EventArgs e)
        {
            using (SimdDialog dialog = new SimdDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void menuItemTrimJob_Click(object sender, EventArgs e)
        {
            JobInfo job = SelectedJob;

            if (job == null)
            {
                return;
            }

            using (JobTrimDialog dialog = new JobTrimDialog(job.TrimStartTimecode, job.TrimEndTimecode))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The list is rebuilt so that the Processing column shows what TrimJob
                    // recomputed.
                    TrimJob(job, dialog.TrimStartTimecode, dialog.TrimEndTimecode);
                    UpdateJobList();
                }
            }
        }

        #endregion
    }
}
