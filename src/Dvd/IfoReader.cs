/*
 * Reads a DVD's VIDEO_TS folder. The constructor validates the folder, then ParseMainIfo groups
 * the VTS VOB files into title sets by ID and parses each title set IFO for streams, program
 * chains, cells and programs. It then gives empty chain lists to slots that got none, reads region
 * bits and angle counts from VIDEO_TS.IFO, and picks the longest program chain as the main one.
 * The title set array is the shared state that the properties read. Close clears it and the other
 * fields.
 */
using System;
using System.IO;

namespace DVDSwarm.Dvd
{
    public sealed class IfoReader
    {
		/// <summary>
		/// Counts program chains flagged Checked across all title sets, returning 0 once Close has
		/// run.
		/// </summary>
		public int CheckedProgramChainsCount
		{
			get
			{
				int checkedProgramChainsCount = 0;
				if (!_isClosed)
				{
					for (int i = 0; i < _titleSets.Length; i++)
					{
						for (int j = 0; j < _titleSets[i].ProgramChains.Length; j++)
						{
							if (_titleSets[i].ProgramChains[j].Checked)
							{
								checkedProgramChainsCount++;
							}
						}
					}
				}
				return checkedProgramChainsCount;
			}
	    }

		/// <summary>
		/// Sums the Length of checked program chains in a long accumulator, returning 0 after
		/// Close.
		/// </summary>
		public long CheckedProgramChainsLength
		{
			get
			{
				long checkedProgramChainsLength = 0;
				if (!_isClosed)
				{
					for (int i = 0; i < _titleSets.Length; i++)
					{
						for (int j = 0; j < _titleSets[i].ProgramChains.Length; j++)
						{
							if (_titleSets[i].ProgramChains[j].Checked)
							{
								checkedProgramChainsLength += _titleSets[i].ProgramChains[j].Length;
							}
						}
					}
				}
				return checkedProgramChainsLength;
			}
		}

		/// <summary>
		/// True when all eight flags are set, which happens when the region byte read from
		/// VIDEO_TS.IFO has no low bit set.
		/// </summary>
		public bool IsRegionAll
		{
			get
			{
				bool result = true;
				for (int i = 0; i < _regions.Length; i++)
				{
					if (!_regions[i])
					{
						result = false;
						break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// True when no flag is set, which happens when all eight low bits of the region byte are
		/// 1.
		/// </summary>
		public bool IsRegionZero
		{
			get
			{
				bool result = true;
				for (int i = 0; i < _regions.Length; i++)
				{
					if (_regions[i])
					{
						result = false;
						break;
					}
				}
				return result;
			}
		}

		/// <summary>
		/// 1-based chain number within the main title set; 0 when no chain had a positive length.
		/// </summary>
		public int MainProgramChainId
		{
			get { return _mainProgramChainId; }
		}

		public int MainTitleSetId
		{
			get { return _mainTitleSetId; }
		}

		public string Path
		{
			get { return _path; }
		}

		public bool[] Regions
		{
			get { return _regions; }
		}

		/// <summary>
		/// Builds a comma-separated list of 1-based region numbers, or "0" when none are set.
		/// Example: flags for regions 1 and 3 give "1, 3, ", and trimming the last two characters
		/// leaves "1, 3"; with none set, "0, " becomes "0".
		/// </summary>
		public string RegionString
		{
			get
			{
				var regionString = new System.Text.StringBuilder();
				if (IsRegionZero)
				{
					regionString.Append("0, ");
				}
				for (int i = 0; i < _regions.Length; i++)
				{
					if (_regions[i])
					{
						regionString.Append((i + 1).ToString() + ", ");
					}
				}
				// Drops the separator left by the last append.
				if (regionString.Length > 2)
				{
					regionString.Remove(regionString.Length - 2, 2);
				}
				return regionString.ToString();
			}
		}

		public TitleSet[] TitleSets
		{
			get { return _titleSets; }
			internal set { _titleSets = value; }
		}

		private bool _isClosed = false;

		private int _mainProgramChainId = 0;

		private int _mainTitleSetId = 0;

		private string _path = string.Empty;

		/// <summary>
		/// Index i stands for region i+1; true means the region's bit was clear in VIDEO_TS.IFO.
		/// </summary>
		private bool[] _regions = new bool[8];

		/// <summary>
		/// One slot per VTS*.IFO file, indexed by title set ID minus one, filled by ParseMainIfo.
		/// </summary>
		private TitleSet[] _titleSets = null;

        /// <summary>
        /// Checks the argument, the folder and VIDEO_TS.IFO in that order, throwing before any
        /// parsing, then parses at once so a constructed reader is fully populated.
        /// </summary>
        public IfoReader(string path)
        {
            if (string.IsNullOrEmpty(path))
			{
				throw new System.ArgumentException("path is null or empty.");
			}
			if (!System.IO.Directory.Exists(path))
			{
				throw new System.IO.DirectoryNotFoundException("'" + path + "' not found.");
			}
			if (!System.IO.File.Exists(path + "\\VIDEO_TS.IFO"))
			{
				throw new System.IO.FileNotFoundException("VIDEO_TS.IFO not found.");
			}
			_path = path;
			ParseMainIfo();
        }

        /// <summary>
        /// After this, the Checked totals see _isClosed and return zero, while the other members
        /// see the cleared values.
        /// </summary>
        public void Close()
        {
			_isClosed = true;
			_mainProgramChainId = 0;
			_mainTitleSetId = 0;
			_path = string.Empty;
			_regions = null;
			_titleSets = null;
        }

		private void ParseMainIfo()
		{
			string[] videoTitleSetIfoFilenames = System.IO.Directory.GetFiles(_path, "VTS*.IFO");
			string[] videoTitleSetVobFilenames = System.IO.Directory.GetFiles(_path, "VTS*.VOB");
			// Without both IFO and VOB files, an empty array keeps every later loop and property
			// at zero chains.
			if (videoTitleSetIfoFilenames.Length == 0 ||
				videoTitleSetVobFilenames.Length == 0)
			{
				// no title sets to read
				_titleSets = new TitleSet[0];
				return;
			}
			_titleSets = new TitleSet[videoTitleSetIfoFilenames.Length];
			// Groups VOBs by title set ID. The first file for an ID not ending in "0.VOB" creates
			// the set as part 1, and each later file whose part number is above 0 adds a part,
			// appending its name and size and growing the total Length. A "0.VOB" file with no set
			// yet creates nothing.
			for (int i = 0; i < videoTitleSetVobFilenames.Length; i++)
			{
				int titleSetId = Utility.GetVideoTitleSetID(videoTitleSetVobFilenames[i]);
				if (_titleSets[titleSetId - 1] != null)
				{
					int titleSetPartNumber = Utility.GetVideoTitleSetPartNumber(videoTitleSetVobFilenames[i]);
					if (titleSetPartNumber > 0)
					{
						_titleSets[titleSetId - 1].Parts++;
						long titleSetLength = new System.IO.FileInfo(videoTitleSetVobFilenames[i]).Length;
						_titleSets[titleSetId - 1].VobFilenames.Add(videoTitleSetVobFilenames[i]);
						_titleSets[titleSetId - 1].VobLengths.Add(titleSetLength);
						_titleSets[titleSetId - 1].Length += titleSetLength;
					}
				}
				// Checked after the append branch, so it fires only for IDs still empty; that
				// branch never empties a slot, so no file is counted twice.
				if (_titleSets[titleSetId - 1] == null &&
					!videoTitleSetVobFilenames[i].EndsWith("0.VOB"))
				{
					_titleSets[titleSetId - 1] = new TitleSet(titleSetId);
					_titleSets[titleSetId - 1].VobFilenames.Add(videoTitleSetVobFilenames[i]);
					_titleSets[titleSetId - 1].Parts = 1;
					long titleSetLength = new System.IO.FileInfo(videoTitleSetVobFilenames[i]).Length;
					_titleSets[titleSetId - 1].VobLengths.Add(titleSetLength);
					_titleSets[titleSetId - 1].Length = titleSetLength;
				}
			}

			// Fills streams and chains for title sets that got a VOB above; ParseTitleSetIfo
			// returns early for IDs left null.
			for (int i = 0; i < videoTitleSetIfoFilenames.Length; i++)
			{
				ParseTitleSetIfo(videoTitleSetIfoFilenames[i]);
			}

			// A title set with only a menu VOB has no content to demux, so it is kept with no
			// program chains.
			for (int i = 0; i < _titleSets.Length; i++)
			{
				// Must run before the angle reading and the main-chain search, which index
				// ProgramChains of every slot.
				if (_titleSets[i] == null)
				{
					_titleSets[i] = new TitleSet(i + 1);
					_titleSets[i].ProgramChains = new ProgramChain[0];
				}
			}

			int titleSetsRegionBits = 0;
			using (FileStream dvdVideoIfo = new System.IO.FileStream(System.IO.Path.Combine(_path, "VIDEO_TS.IFO"), System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
			{
				// Bit i clear marks region i+1. Example: 0xFE leaves only bit 0 clear, so only
				// region 1 is set.
				dvdVideoIfo.Seek(0x23L, System.IO.SeekOrigin.Begin);
				titleSetsRegionBits = dvdVideoIfo.ReadByte();
				for (int i = 0; i < _regions.Length; i++)
				{
					if (((titleSetsRegionBits >> i) & 1) == 0)
					{
						_regions[i] = true;
					}
				}

				dvdVideoIfo.Seek(0xC4L, System.IO.SeekOrigin.Begin);
				// Four bytes, big-endian, give a sector number that DvdSectorSize turns into a
				// byte position.
				long dvdMenuTitlesTableOffset =
					(dvdVideoIfo.ReadByte() * 16777216 + dvdVideoIfo.ReadByte() * 65536 + dvdVideoIfo.ReadByte() * 256 + dvdVideoIfo.ReadByte()) * Utility.DvdSectorSize;
				dvdVideoIfo.Seek(dvdMenuTitlesTableOffset, System.IO.SeekOrigin.Begin);
				// A two-byte big-endian entry count; the next 6 header bytes are skipped so
				// reading starts at the first 12-byte entry.
				int dvdMenuTitlesCount = dvdVideoIfo.ReadByte() * 256 + dvdVideoIfo.ReadByte();
				dvdVideoIfo.Seek(6L, System.IO.SeekOrigin.Current);

				byte[] dvdMenuTitleInfo = new byte[12];

				int dvdMenuTitleSetId = 1;
				int dvdMenuTitleProgramChainId = 1;

				for (int i = 0; i < dvdMenuTitlesCount; i++)
				{
					// A short read ends the loop, leaving the remaining chains' AnglesCount as it
					// was.
					if (dvdVideoIfo.Read(dvdMenuTitleInfo, 0, dvdMenuTitleInfo.Length) < dvdMenuTitleInfo.Length)
					{
						break;
					}

					// Bytes 6 and 7 are 1-based title set and chain numbers; byte 1 becomes that
					// chain's AnglesCount.
					dvdMenuTitleSetId = dvdMenuTitleInfo[6];
					dvdMenuTitleProgramChainId = dvdMenuTitleInfo[7];
					_titleSets[dvdMenuTitleSetId - 1].ProgramChains[dvdMenuTitleProgramChainId - 1].AnglesCount = dvdMenuTitleInfo[1];
					dvdMenuTitleSetId = 1;
					dvdMenuTitleProgramChainId = 1;
				}
			}

			// Scans title sets, then chains, in order, and the strict greater-than keeps the first
			// chain on ties; if no chain has a positive length, both IDs stay 0.
			long maxProgramChainLength = 0;
			for (int i = 0; i < _titleSets.Length; i++)
			{
				for (int j = 0; j < _titleSets[i].ProgramChains.Length; j++)
				{
					if (_titleSets[i].ProgramChains[j].Length > maxProgramChainLength)
					{
						maxProgramChainLength = _titleSets[i].ProgramChains[j].Length;
						_mainTitleSetId = i + 1;
						_mainProgramChainId = j + 1;
					}
				}
			}
		}

		private void ParseTitleSetIfo(string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				throw new System.ArgumentException("filename is null or empty.");
			}
			if (!System.IO.File.Exists(filename))
			{
				throw new System.IO.FileNotFoundException("'" + filename + "' not found.");
			}

			byte[] videoTitleSetIfo;

			// The ID parsed from the filename picks the slot; sets without a content VOB stay null
			// here and get empty chains in ParseMainIfo.
			int titleSetId = Utility.GetVideoTitleSetID(filename);
			if (_titleSets[titleSetId - 1] == null)
				return;
			_titleSets[titleSetId - 1].IfoFilename = filename;

			// The whole file is held in memory, and every offset below indexes this array.
			videoTitleSetIfo = System.IO.File.ReadAllBytes(filename);

			TitleSet titleSet = _titleSets[titleSetId - 1];
			// A sector number read big-endian from 0xCC, multiplied by DvdSectorSize wherever it
			// is used as a byte offset.
			titleSet.ProgramChainsTableOffset = videoTitleSetIfo[0xCC] * 16777216 + videoTitleSetIfo[0xCD] * 65536 + videoTitleSetIfo[0xCE] * 256 + videoTitleSetIfo[0xCF];
			titleSet.VideoAttributes = new byte[2] { videoTitleSetIfo[0x200], videoTitleSetIfo[0x201] };
			// The stream count comes from 0x202–0x203. Stream j takes 8 attribute bytes at
			// 0x204+8j and 24 channel bytes at 0x318+24j.
			titleSet.AudioStreams = new AudioStream[videoTitleSetIfo[0x202] * 256 + videoTitleSetIfo[0x203]];
			byte[] audioAttributes;
			byte[] audioChannels;

			for (int j = 0; j < titleSet.AudioStreams.Length; j++)
			{
				audioAttributes = new byte[0x8];
				audioChannels = new byte[0x18];
				Array.Copy(videoTitleSetIfo, 0x204 + j * audioAttributes.Length, audioAttributes, 0, audioAttributes.Length);
				Array.Copy(videoTitleSetIfo, 0x318 + j * audioChannels.Length, audioChannels, 0, audioChannels.Length);
				titleSet.AudioStreams[j] = new AudioStream(audioAttributes, audioChannels);
				audioAttributes = null;
				audioChannels = null;
			}

			// The count comes from 0x254–0x255, with 6-byte records from 0x256 numbered from 1.
			titleSet.Subpictures = new Subpicture[videoTitleSetIfo[0x254] * 256 + videoTitleSetIfo[0x255]];
			byte[] subpictureAttributes;

			for (int j = 0; j < titleSet.Subpictures.Length; j++)
			{
				subpictureAttributes = new byte[6];
				Array.Copy(videoTitleSetIfo, 0x256 + j * subpictureAttributes.Length, subpictureAttributes, 0, subpictureAttributes.Length);
				titleSet.Subpictures[j] = new Subpicture(j + 1, subpictureAttributes);
				subpictureAttributes = null;
			}

			// The first two bytes of the program chain table give the chain count.
			titleSet.ProgramChains = new ProgramChain[videoTitleSetIfo[titleSet.ProgramChainsTableOffset * Utility.DvdSectorSize] * 256 + videoTitleSetIfo[titleSet.ProgramChainsTableOffset * Utility.DvdSectorSize + 1]];
			byte[] programChainHeader;
			byte[] programChainInfo;
			byte[] cellInfo;
			byte[] cellPosition;

			for (int j = 0; j < titleSet.ProgramChains.Length; j++)
			{

				programChainHeader = new byte[4];
				// Entries are 8 bytes apart from table+8, with a 4-byte offset at +4, so chain 0
				// reads table+12 and chain 1 reads table+20. The offset is relative to the table
				// start, hence the addition below.
				Array.Copy(videoTitleSetIfo, titleSet.ProgramChainsTableOffset * Utility.DvdSectorSize + j * 8 + 12, programChainHeader, 0, programChainHeader.Length);
				int programChainOffset = programChainHeader[0] * 16777216 + programChainHeader[1] * 65536 + programChainHeader[2] * 256 + programChainHeader[3];
				programChainOffset += titleSet.ProgramChainsTableOffset * Utility.DvdSectorSize;

				programChainInfo = new byte[6];
				Array.Copy(videoTitleSetIfo, programChainOffset + 2, programChainInfo, 0, programChainInfo.Length);
				titleSet.ProgramChains[j] = new ProgramChain(j + 1, titleSet, programChainInfo, videoTitleSetIfo[programChainOffset + 0xa3]);
				programChainInfo = null;

				titleSet.ProgramChains[j].AudioStreamRefs = new AudioStreamRef[titleSet.AudioStreams.Length];

				for (int k = 0; k < titleSet.ProgramChains[j].AudioStreamRefs.Length; k++)
				{
					// Entries are one byte per stream, 2 apart from chain+0xC. The low three bits
					// give a number appended to the coding mode prefix, and bit 7 becomes the
					// flag. Example: 0x81 gives number 1 and flag true. Refs whose number is not
					// below the stream count stay null.
					int streamRef = videoTitleSetIfo[programChainOffset + 0xC + 2 * k];
					if ((streamRef & 0x07) < titleSet.AudioStreams.Length)
					{
						titleSet.ProgramChains[j].AudioStreamRefs[k] = new AudioStreamRef(k,
							Utility.AudioStreamCodingModePrefixes[titleSet.AudioStreams[k].CodingModeValue] + (streamRef & 0x07),
							((streamRef >> 7) & 0x01) == 0x01);
					}
				}

				titleSet.ProgramChains[j].SubpictureRefs = new SubpictureStreamRef[titleSet.Subpictures.Length];

				for (int k = 0; k < titleSet.ProgramChains[j].SubpictureRefs.Length; k++)
				{
					subpictureAttributes = new byte[4];
					// Four bytes per subpicture, read from chain+0x1C.
					Array.Copy(videoTitleSetIfo, programChainOffset + 0x1C + subpictureAttributes.Length * k, subpictureAttributes, 0, subpictureAttributes.Length);
					titleSet.ProgramChains[j].SubpictureRefs[k] = new SubpictureStreamRef(k, subpictureAttributes);
					subpictureAttributes = null;
				}

				// Cells already has its length here, so this loop only fills it. The two-byte
				// offsets at chain+0xE8 and chain+0xEA, relative to the chain start, locate the
				// 24-byte info and 4-byte position records.
				for (int k = 0; k < titleSet.ProgramChains[j].Cells.Length; k++)
				{
					cellInfo = new byte[24];
					cellPosition = new byte[4];

					Array.Copy(videoTitleSetIfo, programChainOffset + videoTitleSetIfo[programChainOffset + 0xE8] * 256 + videoTitleSetIfo[programChainOffset + 0xE9] + cellInfo.Length * k, cellInfo, 0, cellInfo.Length);
					Array.Copy(videoTitleSetIfo, programChainOffset + videoTitleSetIfo[programChainOffset + 0xEA] * 256 + videoTitleSetIfo[programChainOffset + 0xEB] + cellPosition.Length * k, cellPosition, 0, cellPosition.Length);

					titleSet.ProgramChains[j].Cells[k] = new Cell(cellInfo, cellPosition);
					cellInfo = null;
					cellPosition = null;
				}

				for (int k = 0; k < titleSet.ProgramChains[j].Programs.Length; k++)
				{
					titleSet.ProgramChains[j].Programs[k] = new Program(k + 1);
					// The program map offset sits at chain+0xE6; it holds one byte per program,
					// giving its start cell.
					titleSet.ProgramChains[j].Programs[k].StartCell = videoTitleSetIfo[programChainOffset + videoTitleSetIfo[programChainOffset + 0xE6] * 256 + videoTitleSetIfo[programChainOffset + 0xE7] + k];
				}
				// Called only after the refs, cells and programs are filled.
				titleSet.ProgramChains[j].Update();
			}
		}
	}
}
