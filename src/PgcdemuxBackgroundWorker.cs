/*
 * Runs the PGCDemux tool on a background thread to extract one program chain's streams, then gives
 * the tool's fixed-name outputs the names held in a DemuxPgcSelection. The constructor checks its
 * inputs and builds the command line once. Start creates a BackgroundWorker whose DoWork launches
 * the process and waits for it. On failure it cleans up; otherwise it reads audio delays from
 * LogFile.txt, renames or creates the video, audio and subtitle files, and deletes leftovers.
 * Cancel marks the job and kills the process, and DoWork then sees the mark. Completed is raised
 * once the outcome is set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using FicSprout.Bacicworx.IO;

namespace DVDSwarm
{
    public sealed class PgcdemuxBackgroundWorker
    {
        #region Fields (11) 

        private string _appFilename = string.Empty;
        private string _arguments = string.Empty;
        /// <summary>
        /// Eight slots, reset to "0" by ParseLog and indexed by an audio ID's low three bits.
        /// </summary>
        private string[] _audioDelays = new string[8];
        /// <summary>
        /// When Completed was last raised; OnCompleted compares against it to space events out.
        /// </summary>
        private DateTime _lastRaisedDateTime = DateTime.Now;
        private string _outputPath = string.Empty;
        private Process _process = null;
        private int _progressPercent = 0;
        private DemuxPgcSelection _selection = null;
        private string _sourceFilename = string.Empty;
        private JobStatus _status = JobStatus.Stopped;
        private System.ComponentModel.BackgroundWorker _worker = null;

        #endregion Fields 

        #region Constructors (1) 

        /// <summary>
        /// Throws ArgumentException for an empty argument, FileNotFoundException when the tool or
        /// the output folder is missing, since the folder must already exist, and
        /// ArgumentNullException for a null selection, all before anything is stored.
        /// </summary>
        public PgcdemuxBackgroundWorker(string appFilename, string source, string output, DemuxPgcSelection selection)
        {
            if (string.IsNullOrEmpty(appFilename))
            {
                throw new ArgumentException("appFilename is null or empty.");
            }

            if (string.IsNullOrEmpty(source))
            {
                throw new ArgumentException("source is null or empty.");
            }

            if (string.IsNullOrEmpty(output))
            {
                throw new ArgumentException("output is null or empty.");
            }

            if (!File.Exists(appFilename))
            {
                throw new FileNotFoundException("'" + appFilename + "' not found.");
            }

            if (!Directory.Exists(output))
            {
                throw new FileNotFoundException("'" + output + "' not found.");
            }

            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }

            _appFilename = appFilename;
            _outputPath = output;
            _selection = selection;
            _sourceFilename = source;

            StringBuilder sb = new StringBuilder();
            // Example: Pgc 1, Angle 1, a video ID, two audio IDs and no subtitles give -pgc 1 -ang
            // 1 -m2v -aud followed by the quoted source and output paths.
            sb.Append("-pgc " + _selection.Pgc.ToString());
            sb.Append(" -ang " + _selection.Angle.ToString());

            if (!string.IsNullOrEmpty(_selection.VideoID))
            {
                sb.Append(" -m2v");
            }
            // AudioIDs and SubtitleIDs must be non-null here, because Length is read directly.
            if (_selection.AudioIDs.Length > 0)
            {
                sb.Append(" -aud");
            }
            if (_selection.SubtitleIDs.Length > 0)
            {
                sb.Append(" -sub");
            }
            // Both paths are quoted so that paths with spaces each stay a single argument. A
            // trailing backslash is doubled so it does not escape the closing quote.
            sb.Append(" \"" + _sourceFilename + "\" \"" + (_outputPath.EndsWith("\\") ? _outputPath + "\\" : _outputPath) + "\"");

            _arguments = sb.ToString();
        }

        #endregion Constructors 

        #region Events and Delegates (1) 

        #region Events (1) 

        public event EventHandler Completed;

        /// <summary>
        /// Does nothing until Start has created the worker. When called from DoWork, handlers run
        /// on the worker thread, not the UI thread. If the last event was under 50 ms ago, it waits
        /// a full 50 ms before raising.
        /// </summary>
        public void OnCompleted()
        {
            if (Completed != null && _worker != null)
            {
                // Make sure UI has time to update (on slow systems, these progress
                // messages might get overwhelmened).
                if (DateTime.Now.Subtract(_lastRaisedDateTime).TotalMilliseconds < 50)
                {
                    Thread.Sleep(50);
                }
                _lastRaisedDateTime = DateTime.Now;
                Completed(this, EventArgs.Empty);
            }
        }
        #endregion Events 

        #endregion Events and Delegates 

        #region Properties (5) 

        public string Arguments
        {
            get { return _arguments; }
        }

        public string OutputPath
        {
            get { return _outputPath; }
        }

        public int ProgressPercent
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

        #endregion Properties 

        #region Methods (6) 

        // Public Methods (2) 

        public void Cancel()
        {
            // Status is set before Kill so that DoWork, returning from WaitForExit, takes the
            // failure path, cleans up and closes the process. Only a started job is cancelled; a
            // process not yet started or already exited has nothing to kill.
            if (_worker != null && _process != null && _status == JobStatus.Started)
            {
                _status = JobStatus.Canceled;
                _worker.CancelAsync();
                try
                {
                    // Kill throws InvalidOperationException when the process has already exited,
                    // and that case is ignored.
                    _process.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        /// <summary>
        /// Each call makes a new BackgroundWorker; Cancel and OnCompleted act only once _worker is
        /// set.
        /// </summary>
        public void Start()
        {
            _worker = new System.ComponentModel.BackgroundWorker();
            _worker.WorkerSupportsCancellation = true;
            _worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            _worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            _worker.RunWorkerAsync();
        }

        // Private Methods (4) 

        private void CleanupFiles()
        {
            // Make sure output folder is cleaned up.
            if (File.Exists(_outputPath + "\\LogFile.txt"))
            {
                File.Delete(_outputPath + "\\LogFile.txt");
            }
            if (File.Exists(_outputPath + "\\Celltimes.txt"))
            {
                File.Delete(_outputPath + "\\Celltimes.txt");
            }
            if (File.Exists(_outputPath + "\\VideoFile.m2v"))
            {
                File.Delete(_outputPath + "\\VideoFile.m2v");
            }

            // The wildcards remove every AudioFile_ and Subpictures_ file still in the folder,
            // including streams that were not selected.
            string[] files = Directory.GetFiles(_outputPath, "AudioFile_*.*");
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
            files = null;

            files = Directory.GetFiles(_outputPath, "Subpictures_*.*");
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
            files = null;
        }

        /// <summary>
        /// Reads the [Audio Delays] section of LogFile.txt, up to [Subs Streams]. Each line there
        /// that starts with Audio_ and splits into exactly two parts at '=' fills the next slot in
        /// order of appearance; "Audio_1=-40" stores "-40". Slots not filled stay "0".
        /// </summary>
        private void ParseLog()
        {
            for (int i = 0; i < _audioDelays.Length; i++)
            {
                _audioDelays[i] = "0";
            }

            // Throws if the log is missing; DoWork calls this only after checking that it exists.
            string[] lines = File.ReadAllLines(_outputPath + "\\LogFile.txt");
            bool found = false;
            int audioStreamNumber = 0;
            for (int i = 0; i < lines.Length; i++)
            {
                if (lines[i].StartsWith("[Audio Delays]"))
                {
                    found = true;
                }
                else if (lines[i].StartsWith("[Subs Streams]"))
                {
                    found = false;
                }
                else if (found && lines[i].StartsWith("Audio_"))
                {
                    string[] value = lines[i].Split('=');
                    if (value.Length == 2)
                    {
                        _audioDelays[audioStreamNumber] = value[1];
                        audioStreamNumber++;
                    }
                }
            }
        }

        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Set on the worker thread, so until DoWork reaches this line Status still reads
            // Stopped and Cancel does nothing.
            _status = JobStatus.Started;

            _process = new Process();
            _process.StartInfo.CreateNoWindow = true;
            _process.StartInfo.FileName = _appFilename;
            _process.StartInfo.Arguments = _arguments;
            _process.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            // CreateNoWindow takes effect only when UseShellExecute is false.
            _process.StartInfo.UseShellExecute = false;
            _process.Start();

            // Blocks the worker thread until the tool exits or Cancel kills it.
            _process.WaitForExit();
            _process.Dispose();

            // A missing LogFile.txt is treated as the tool failing. A cancelled job takes the same
            // path and ends as Failed, not Canceled.
            if (_status == JobStatus.Canceled || !File.Exists(_outputPath + "\\LogFile.txt"))
            {
                // PGCDemux.exe failed.
                _status = JobStatus.Failed;

                CleanupFiles();

                // Delete file chapter information.
                string[] files = Directory.GetFiles(_outputPath, "VTS_" + _selection.Titleset.ToString("00") + "_PGC_" + _selection.Pgc.ToString("00") + " - Chapter Information - *.txt");
                for (int i = 0; i < files.Length; i++)
                {
                    File.Delete(files[i]);
                }
                files = null;

                OnCompleted();
            }
            else
            {
                // Set before the renaming, so Status already reads Completed while files are still
                // being moved.
                _status = JobStatus.Completed;

                ParseLog();

                // Rename or create output files as needed.
                if (!string.IsNullOrEmpty(_selection.VideoID))
                {
                    if (File.Exists(_outputPath + "\\VideoFile.m2v"))
                    {
                        FicSprout.Bacicworx.IO.Utility.RenameFile(_outputPath + "\\VideoFile.m2v", _outputPath + "\\" + _selection.VideoOutputFilename, true);
                    }

                    // If the tool wrote no video file, an empty file is created under the expected
                    // name instead.
                    if (!File.Exists(_outputPath + "\\" + _selection.VideoOutputFilename))
                    {
                        File.Create(_outputPath + "\\" + _selection.VideoOutputFilename).Close();
                    }
                }

                if (_selection.AudioIDs.Length > 0)
                {
                    for (int i = 0; i < _selection.AudioIDs.Length; i++)
                    {
                        string tempName = _outputPath + "\\AudioFile_" + _selection.AudioIDs[i];
                        // The file looked for is AudioFile_ plus the ID, with the extension taken
                        // from the output name, so that extension must match what the tool wrote.
                        // Example: ID "81" gives 0x81 & 7 = 1, so %DELAY% becomes _audioDelays[1],
                        // and "Track %DELAY%ms.ac3" with a delay of -40 becomes "Track -40ms.ac3".
                        // An ID that is not valid hexadecimal makes Convert.ToInt32 throw.
                        string preliminaryName = _outputPath + "\\" + _selection.AudioOutputFilenames[i].Replace("%DELAY%", _audioDelays[(Convert.ToInt32(_selection.AudioIDs[i], 16) & 7)].ToString());

                        if (File.Exists(tempName + Path.GetExtension(preliminaryName)))
                        {
                            FicSprout.Bacicworx.IO.Utility.RenameFile(tempName + Path.GetExtension(preliminaryName), preliminaryName, true);
                        }

                        if (!File.Exists(preliminaryName))
                        {
                            File.Create(preliminaryName).Close();
                        }
                    }
                }

                if (_selection.SubtitleIDs.Length > 0)
                {
                    for (int i = 0; i < _selection.SubtitleIDs.Length; i++)
                    {
                        // Subtitle files are looked for with a .sup extension whatever the output
                        // name is.
                        if (File.Exists(_outputPath + "\\Subpictures_" + _selection.SubtitleIDs[i] + ".sup"))
                        {
                            FicSprout.Bacicworx.IO.Utility.RenameFile(_outputPath + "\\Subpictures_" + _selection.SubtitleIDs[i] + ".sup", _outputPath + "\\" + _selection.SubtitleOutputFilenames[i], true);
                        }

                        if (!File.Exists(_outputPath + "\\" + _selection.SubtitleOutputFilenames[i]))
                        {
                            File.Create(_outputPath + "\\" + _selection.SubtitleOutputFilenames[i]).Close();
                        }
                    }
                }

                // Removes the log, the cell times and any stream files the renames above did not
                // move.
                CleanupFiles();

                OnCompleted();
            }
        }

        /// <summary>
        /// Runs after DoWork ends. Without an error, DoWork has already raised Completed, so
        /// nothing more is done.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork, e.g. the tool failing to start, ends the job as failed and
            // still raises Completed.
            if (e.Error != null)
            {
                _status = JobStatus.Failed;
                OnCompleted();
            }
        }

        #endregion Methods 
    }
}
