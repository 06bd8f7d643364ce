namespace DVDSwarm.Dvd
{
	using System;
	using System.Collections.Generic;
	using System.Text;

	/// <summary>
	/// One playback sequence of a title set. Program and cell arrays are sized by the constructor,
	/// and Update must run after they are filled before the chapter, length and subtitle members
	/// give meaningful results.
	/// </summary>
	public sealed class ProgramChain
	{
		public int AnglesCount
		{
			get
			{
				return _anglesCount;
			}
			internal set
			{
				_anglesCount = value;
			}
		}
		public AudioStreamRef[] AudioStreamRefs
		{
			get
			{
				return _audioStreamRefs;
			}
			internal set
			{
				_audioStreamRefs = value;
			}
		}
		public Cell[] Cells
		{
			get
			{
				return _cells;
			}
			internal set
			{
				_cells = value;
			}
		}
		/// <summary>
		/// Returns one entry per program: the total number of frames in this program chain at the end of that program.
		/// Frame numbers are written in decimal notation.
		/// </summary>
		public string[] ChapterEndFrames
		{
			get
			{
				// Every frame rate other than name index 1 is counted as 30 fps non-drop. Entries
				// are running totals: programs of 100 and 50 frames give 100 and 150.
				VideoFramerate mode = VideoFramerate.Fps30;
				if (_framerateString == Utility.ProgramChainFramerateNames[1])
				{
					mode = VideoFramerate.Fps25;
				}

				SmpteTimecode timeCode = new SmpteTimecode(mode, false);

				string[] output = new string[this._programs.Length];

				for (int index = 0; index < this._programs.Length; index++)
				{
					timeCode.Add(this._programs[index].Duration);
					output[index] = timeCode.TotalFrames.ToString();
				}

				return output;
			}
		}
		/// <summary>
		/// Returns one line per program in the program chain.
		/// Each line contains five values seperated by commas:
		/// The id of the current program.
		/// The duration of the current program.
		/// The length of the current program in frames.
		/// The total number of frames in this program chain at the end of the current program.
		/// The timecode of this program chain at the end of the current program.
		/// </summary>
		public string Chapters
		{
			get
			{
				StringBuilder output = new StringBuilder();

				VideoFramerate mode = VideoFramerate.Fps30;
				if (_framerateString == Utility.ProgramChainFramerateNames[1])
				{
					mode = VideoFramerate.Fps25;
				}

				SmpteTimecode timeCode = new SmpteTimecode(mode, false);

				for (int index = 0; index < this._programs.Length; index++)
				{
					timeCode.Add(this._programs[index].Duration);

					output.Append(this._programs[index].ID.ToString() + ",");
					output.Append(this._programs[index].Duration.ToString() + ",");
					output.Append(this._programs[index].Frames.ToString() + ",");
					output.Append(timeCode.TotalFrames.ToString() + ",");

					output.AppendLine(timeCode.ToString());
				}

				return output.ToString();
			}
		}
		/// <summary>
		/// Returns the duration of each program in the program chain as a timecode.
		///</summary>
		public string[] ChapterTimecodes
		{
			get
			{
				string[] results = new string[this._programs.Length];

				for (int index = 0; index < this._programs.Length; index++)
				{
					results[index] = this._programs[index].Duration.ToString();
				}

				return results;
			}
		}
		public bool Checked
		{
			get
			{
				// Needs a nonzero sector length and duration and at least one selected video,
				// audio or subtitle stream.
				return (this._length > 0 && this._duration.TotalFrames > 0) && ((this._videoChecked || CheckedAudioStreamsCount > 0) || CheckedSubtitlesCount > 0);
			}
		}
		public string[] CheckedAudioOutputFilenames
		{
			get
			{
				List<string> filenames = new List<string>();

				// One name per selected audio reference, in reference order.
				for (int index = 0; index < this._audioStreamRefs.Length; index++)
				{
					if (this._audioStreamRefs[index].Checked)
					{
						filenames.Add(this.FormatAudioOutputFilename(index));
					}
				}

				return filenames.ToArray();
			}
		}
		public int CheckedAudioStreamsCount
		{
			get
			{
				int count = 0;

				for (int index = 0; index < this._audioStreamRefs.Length; index++)
				{
					if (this._audioStreamRefs[index].Checked)
					{
						count++;
					}
				}

				return count;
			}
		}
		public string[] CheckedAudioTrackIds
		{
			get
			{
				List<string> ids = new List<string>();

				for (int index = 0; index < _audioStreamRefs.Length; index++)
				{
					if (_audioStreamRefs[index].Checked)
					{
						// Two-digit uppercase hex, for example 128 becomes 80.
						ids.Add(this._audioStreamRefs[index].TrackId.ToString("X2"));
					}
				}

				return ids.ToArray();
			}
		}
		public int CheckedProgramsCount
		{
			get
			{
				int count = 0;

				for (int index = 0; index < this._programs.Length; index++)
				{
					if (this._programs[index].Checked)
					{
						count++;
					}
				}

				return count;
			}
		}
		public long CheckedProgramsLength
		{
			get
			{
				long length = 0;

				for (int index = 0; index < this._programs.Length; index++)
				{
					if (this._programs[index].Checked)
					{
						// Sums the sectors of cells StartCell to EndCell inclusive, so it relies
						// on Update having set EndCell.
						for (int i = this._programs[index].StartCell - 1; i < this._programs[index].EndCell; i++)
						{
							length += this._cells[i].Length;
						}
					}
				}

				return length;
			}
		}
		public string[] CheckedSubtitleOutputFilenames
		{
			get
			{
				List<string> filenames = new List<string>();

				for (int index = 0; index < _subtitles.Length; index++)
				{
					if (_subtitles[index].Checked)
					{
						filenames.Add(FormatSubtitleOutputFilename(index));
					}
				}

				return filenames.ToArray();
			}
		}
		public int CheckedSubtitlesCount
		{
			get
			{
				int count = 0;

				for (int index = 0; index < this._subtitles.Length; index++)
				{
					if (this._subtitles[index].Checked)
					{
						count++;
					}
				}

				return count;
			}
		}
		public string[] CheckedSubtitleTrackIds
		{
			get
			{
				List<string> ids = new List<string>();

				for (int index = 0; index < _subtitles.Length; index++)
				{
					if (_subtitles[index].Checked)
					{
						ids.Add(this._subtitles[index].TrackId.ToString("X2"));
					}
				}

				return ids.ToArray();
			}
		}
		/// <summary>
		/// Returns the duration of this program chain.
		/// </summary>
		public SmpteTimecode Duration
		{
			get
			{
				return _duration;
			}
		}
		public VideoFramerate Framerate
		{
			get
			{
				return _framerate;
			}
			internal set
			{
				_framerate = value;
			}
		}
		public string FramerateString
		{
			get
			{
				return _framerateString;
			}
			internal set
			{
				_framerateString = value;
			}
		}
		public int Id
		{
			get
			{
				return _id;
			}
		}
		public long Length
		{
			get
			{
				return _length;
			}
			internal set
			{
				_length = value;
			}
		}
		public ProgramChainPlaybackMode PlaybackMode
		{
			get
			{
				return _playbackMode;
			}
			internal set
			{
				_playbackMode = value;
			}
		}
		public Program[] Programs
		{
			get
			{
				return _programs;
			}
			internal set
			{
				_programs = value;
			}
		}
		public SubpictureStreamRef[] SubpictureRefs
		{
			get
			{
				return _subpictureRefs;
			}
			internal set
			{
				_subpictureRefs = value;
			}
		}
		public Subtitle[] Subtitles
		{
			get
			{
				return _subtitles;
			}
			internal set
			{
				_subtitles = value;
			}
		}
		public bool VideoChecked
		{
			get
			{
				return _videoChecked;
			}
			set
			{
				_videoChecked = value;
			}
		}
		public string VideoIDString
		{
			get
			{
				// Matches the 0xE0 written into VideoOutputFilename.
				return "E0";
			}
		}
		public string VideoOutputFilename
		{
			get
			{
				StringBuilder fileName = new StringBuilder();

				fileName.Append("VTS_" + _titleset.Id.ToString("00") + "_PGC_" + _id.ToString("00"));
				fileName.Append(" - 0xE0 - VIDEO");
				fileName.Append(" - " + _titleset.VideoCodingMode);
				fileName.Append(" - " + _titleset.VideoResolution + " (" + _titleset.VideoStandard + ")");

				// A tilde stands in for the colon, which Windows file names cannot contain.
				if (_titleset.VideoAspectRatio == VideoAspectRatio.Aspect_1_33)
				{
					fileName.Append(" - 4~3");
				}

				if (_titleset.VideoAspectRatio == VideoAspectRatio.Aspect_1_78)
				{
					fileName.Append(" - 16~9");
				}

				// These three conditions are mutually exclusive. With no letterbox flag and no
				// pan-scan flag, nothing is appended.
				if ((_titleset.VideoAutoLetterbox || _titleset.VideoIsLetterBoxed) && !_titleset.VideoAutoPanScan)
				{
					fileName.Append(" (Letterboxed)");
				}

				if (!_titleset.VideoAutoLetterbox && !_titleset.VideoIsLetterBoxed && _titleset.VideoAutoPanScan)
				{
					fileName.Append(" (PanScan)");
				}

				if ((_titleset.VideoAutoLetterbox || _titleset.VideoIsLetterBoxed) && _titleset.VideoAutoPanScan)
				{
					fileName.Append(" (Letterboxed-PanScan)");
				}

				fileName.Append(".m2v");

				return fileName.ToString();
			}
		}

		private int _anglesCount = 1; // IFO offset 0x0001
		private AudioStreamRef[] _audioStreamRefs = null; // IFO offset 0x000C
		private Cell[] _cells = null;
		private SmpteTimecode _duration = new SmpteTimecode(VideoFramerate.Fps30, true); // IFO offset 0x0004
		private VideoFramerate _framerate = VideoFramerate.Fps30; // IFO offset 0x0009
		private string _framerateString = string.Empty;
		private int _id = 0; // Program chain #
		private long _length = 0; // Cell block length in sectors
		private ProgramChainPlaybackMode _playbackMode = ProgramChainPlaybackMode.Sequential; // IFO offset 0x0003
		private Program[] _programs = null; // IFO offset 0x0002
		private SubpictureStreamRef[] _subpictureRefs = null; // IFO offset 0x001C
		private Subtitle[] _subtitles = null;
		private TitleSet _titleset = null;
		private bool _videoChecked = true;

		/// <summary>
		/// Creates and returns a new ProgramChain instance using the specified bytes for initialization.
		/// </summary>
		/// <param name="bytes">Must be six bytes long.</param>
		public ProgramChain(int value, TitleSet titleset, byte[] bytes, byte playbackMode)
		{
			if (titleset == null)
			{
				throw new ArgumentNullException("titleset");
			}

			if (bytes == null)
			{
				throw new ArgumentNullException("bytes");
			}

			if (bytes.Length != 6)
			{
				throw new ArgumentException("bytes length must be six bytes.");
			}

			this._id = value;
			// Byte 0 is the program count and byte 1 the cell count. The arrays start with empty
			// slots.
			this._programs = new Program[bytes[0]];
			this._cells = new Cell[bytes[1]];
			// The top two bits of the last byte select the frame rate, giving an index from 0 to
			// 3, for example 0xC0 gives 3. The same byte is also the last of the four duration
			// bytes copied below.
			this._framerate = Utility.ProgramChainFramerates[(bytes[5] >> 6) & 3];
			this._framerateString = Utility.ProgramChainFramerateNames[(bytes[5] >> 6) & 3];
			this._titleset = titleset;

			if (playbackMode == 0)
			{
				_playbackMode = ProgramChainPlaybackMode.Sequential;
			}
			else
			{
				// Any nonzero mode is Random when its top bit is clear and Shuffle when it is set,
				// so exactly one branch runs.
				if (((playbackMode >> 7) & 1) == 0)
				{
					_playbackMode = ProgramChainPlaybackMode.Random;
				}

				if (((playbackMode >> 7) & 1) == 1)
				{
					_playbackMode = ProgramChainPlaybackMode.Shuffle;
				}
			}

			// Put the duration bytes into their own array for processing.
			byte[] programChainDurationBytes = new byte[4];
			Array.Copy(bytes, 2, programChainDurationBytes, 0, programChainDurationBytes.Length);

			// Initialize duration.
			if (this._framerateString == Utility.ProgramChainFramerateNames[0x01]) // 25fps PAL
			{
				this._duration = new SmpteTimecode(programChainDurationBytes, VideoFramerate.Fps25, false);
			}

			if (this._framerateString == Utility.ProgramChainFramerateNames[0x03]) // 29.97fps NTSC
			{
				this._duration = new SmpteTimecode(programChainDurationBytes, VideoFramerate.Fps30, true);
			}

			// Free memory.
			programChainDurationBytes = null;
		}

		public string FormatAudioOutputFilename(int value) // audio stream reference index
		{
			// Index value will be capped at 7.
			if (value > 7)
			{
				// If value is greater than 7, strip off some bits to get the correct index.
				// Value was probably sent as either track id, or the raw value from the IFO file.
				value &= 7;
			}

			StringBuilder fileName = new StringBuilder();
			AudioStream audioStream = _titleset.AudioStreams[_audioStreamRefs[value].Index];

			fileName.Append("VTS_" + _titleset.Id.ToString("00") + "_PGC_" + _id.ToString("00"));
			fileName.Append(" - 0x" + _audioStreamRefs[value].TrackId.ToString("X2"));
			fileName.Append(" - AUDIO - " + audioStream.CodingMode);
			fileName.Append(" - " + audioStream.ChannelCount.ToString() + "ch");
			fileName.Append(" - " + audioStream.SampleRate);
			fileName.Append(" - " + audioStream.Quantization);

			// Language and code extension are left out when they read "Unspecified".
			if (audioStream.Language != "Unspecified")
			{
				fileName.Append(" - " + audioStream.Language);
			}

			if (audioStream.CodeExtension != "Unspecified")
			{
				fileName.Append(" - " + audioStream.CodeExtension);
			}

			fileName.Append(" - DELAY 0ms" + audioStream.FileExtension);

			return fileName.ToString();
		}
		public string FormatSubtitleOutputFilename(int value) // subtitle index
		{
			// Index value will be capped at 31.
			if (value > 0x1f)
			{
				// If value is greater than 31, strip off some bits to get the correct index.
				// Value was probably sent as either track id, or the raw value from the IFO file.
				value &= 0x1f;
			}

			StringBuilder fileName = new StringBuilder();

			fileName.Append("VTS_" + _titleset.Id.ToString("00") + "_PGC_" + _id.ToString("00"));
			fileName.Append(" - 0x" + _subtitles[value].TrackId.ToString("X2"));
			fileName.Append(" - SUBTITLE - " + Utility.ConvertSubtitleAspectToName(_subtitles[value].Aspect));

			if ((_subtitles[value & 0x1f].Language) != "Unspecified")
			{
				fileName.Append(" - " + _subtitles[value].Language);
			}

			// "???" descriptions are left out as well as unspecified ones.
			if ((_subtitles[value].Description) != "Unspecified" && (_subtitles[value].Description) != "???")
			{
				fileName.Append(" - " + _subtitles[value].Description);
			}

			fileName.Append(" - DELAY 0ms.SUP");

			return fileName.ToString();
		}
		/// <summary>
		/// Derives each program's cell range, duration and sector length, the chain's total length
		/// and the subtitle list. Subtitles are rebuilt from scratch on every call.
		/// </summary>
		public void Update()
		{
			int endCell = this._cells.Length;

			// Walks programs backwards so each one ends on the cell before the next program's
			// start. With 5 cells and programs starting at cells 1 and 3, the last gets cells 3 to
			// 5 (count 3) and the first gets cells 1 to 2 (count 2). A program with StartCell 0 is
			// skipped and leaves the running end unchanged.
			for (int index = this._programs.Length - 1; index >= 0; index--)
			{
				if (this._programs[index].StartCell > 0)
				{
					// The chapter counts its frames at the chain's own rate.
					this._programs[index].Duration = new SmpteTimecode(this._duration.Framerate, this._duration.DropFrames);
					this._programs[index].EndCell = endCell;
					this._programs[index].CellCount = endCell - this._programs[index].StartCell + 1;

					endCell = this._programs[index].StartCell - 1;

					// Cell durations and lengths are added onto the program's current values
					// rather than assigned. StartCell is one-based, hence the minus one.
					for (int i = 0; i < this._programs[index].CellCount; i++)
					{
						this._programs[index].Duration.Add(this._cells[this._programs[index].StartCell + i - 1].Duration);
						this._programs[index].Length = this._programs[index].Length + this._cells[this._programs[index].StartCell + i - 1].Length;
					}
				}
			}

			this._length = 0;

			// The total covers every cell, whether or not a program claims it.
			for (int index = 0; index < this._cells.Length; index++)
			{
				this._length += this._cells[index].Length;
			}

			// Build an array of the real subtitle-streams by iterating all the sub-picture streams for this program chain and making an
			// array of Subtitle objects for each subpicture stream found that is present.
			List<Subtitle> subtitles = new List<Subtitle>();

			for (int index = 0; index < this._subpictureRefs.Length; index++)
			{
				SubpictureStreamRef subpictureRef = this._subpictureRefs[index];

				if (subpictureRef.IsPresent)
				{
					Subpicture subpictureStream = this._titleset.Subpictures[subpictureRef.Index];

					if (this._titleset.VideoAspectRatio == VideoAspectRatio.Aspect_1_33) // 4:3 pan&scan/letterbox
					{
						// On a 4:3 title set, equal fullscreen and pan-scan ids yield one combined
						// entry, otherwise up to two separate ones. Title sets of any other aspect
						// yield no subtitles.
						if (subpictureRef.FullscreenTrackId == subpictureRef.PanScanTrackId) // pan&scan track matches the fullscreen track (no hints that this is really an widescreen track, no offsetting in vobsub file)
						{
							subtitles.Add(new Subtitle(subpictureRef.FullscreenTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.FullscreenPanScan));
						}
						else
						{
							// Not set or track 0xff (unused track).
							if ((subpictureRef.FullscreenTrackId == 0x00 && index == 0) || (subpictureRef.FullscreenTrackId > 0x000))
							{
								subtitles.Add(new Subtitle(subpictureRef.FullscreenTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.Fullscreen));
							}

							if (subpictureRef.PanScanTrackId > 0x0000)
							{
								subtitles.Add(new Subtitle(subpictureRef.PanScanTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.PanScan));
							}
						}
					}

					if (this._titleset.VideoAspectRatio == VideoAspectRatio.Aspect_1_78) // 16:9 widescreen
					{
						if (subpictureRef.WidescreenTrackId == subpictureRef.LetterboxTrackId)
						{
							subtitles.Add(new Subtitle(subpictureRef.WidescreenTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.WidescreenLetterbox));
						}
						else
						{
							// Not set or track 0xff (unused track).
							if ((subpictureRef.WidescreenTrackId == 0x00 && index == 0) || (subpictureRef.WidescreenTrackId > 0x000))
							{
								subtitles.Add(new Subtitle(subpictureRef.WidescreenTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.Widescreen));
							}

							if (subpictureRef.LetterboxTrackId > 0x0000)
							{
								subtitles.Add(new Subtitle(subpictureRef.LetterboxTrackId, subpictureRef.Index, subpictureStream.Language, this._titleset.Subpictures[subpictureRef.Index].CodeExtension, SubtitleAspect.Letterbox));
							}
						}
					}
				}
			}

			this._subtitles = subtitles.ToArray();
		}
	}
}
