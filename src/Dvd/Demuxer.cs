/*
 * Reads the VOB parts of each checked program chain of a DVD sector by sector, sorts the MPEG pack
 * in each sector by packet type, and writes the video, audio and subpicture payloads to per-stream
 * output files. It also exposes counters, progress and a time estimate through read-only
 * properties. Start walks every title set and program chain and hands each checked chain to
 * DemuxProgramChain, which uses the two Compute helpers to map cell sectors onto VOB part files.
 * On exit DemuxProgramChain measures each audio and subpicture stream's start delay against the
 * first navigation time stamp and writes that delay into the file name. Pause and Cancel only flip
 * flags that the per-sector loop polls, so they have to be called from another thread while Start
 * runs, or the pause wait never ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows.Forms;

namespace DVDSwarm.Dvd
{
    public sealed class Demuxer
    {
        #region Fields

        /// <summary>
        /// Start delay in milliseconds of each audio stream, relative to the first navigation
        /// presentation time stamp, filled when a chain's audio writer is closed; slot i matches
        /// position i in the chain's AudioStreamRefs.
        /// </summary>
        private int[] _audioDelays = new int[8];
        /// <summary>
        /// Packet id of the first packet seen for each audio slot, stored together with that
        /// packet's time stamp.
        /// </summary>
        private int[] _audioIds = new int[8];
        /// <summary>
        /// This counter and the other packet counters are only incremented, never cleared in this
        /// class, so they add up over every chain demuxed by this instance.
        /// </summary>
        private int _audioPackets = 0;
        /// <summary>
        /// First presentation time stamp of each audio slot in 90 kHz ticks; zero means none is
        /// recorded yet, which is why resetting a slot to zero makes its next audio packet record
        /// again.
        /// </summary>
        private long[] _audioTimeStamps = new long[8];
        /// <summary>
        /// Set by Cancel and checked after each sector and after each chain; nothing in this class
        /// sets it back to false.
        /// </summary>
        private bool _cancelled = false;
        /// <summary>
        /// Number of checked chains already finished in the current Start run; together with
        /// _indexCount it turns per-chain progress into total progress.
        /// </summary>
        private int _currentIndex = 0;
        /// <summary>
        /// Holds one "Title NN, Program NN" label per chain in which a sector lacked the pack start
        /// code; the number after Program is the chain id.
        /// </summary>
        private List<string> _damagedPrograms = new List<string>();

        /// <summary>
        /// Represent the current dvd having its programs analysed.
        /// </summary>
        private IfoReader _dvd = null;

        /// <summary>
        /// Represent if the process should exit or not.
        /// </summary>
        private bool _hasExited = false;

        /// <summary>
        /// Represent an internal count of all checked programs of the dvd.
        /// </summary>
        private int _indexCount = 0;

        /// <summary>
        /// Number of navigation packets found while demuxing.
        /// </summary>
        private int _navigationPackets = 0;

        /// <summary>
        /// Path where are stored the .demuxed files.
        /// </summary>
        private string _outputPath = string.Empty;

        /// <summary>
        /// Number of padding packets found while demuxing.
        /// </summary>
        private int _paddingPackets = 0;

        /// <summary>
        /// Represent if the demuxing is paused.
        /// </summary>
        private bool _paused = false;

        /// <summary>
        /// Represent the id of the program chain being demuxed.
        /// </summary>
        private int _programChain = 0;

        /// <summary>
        /// Length of program chain being demuxed.
        /// </summary>
        private long _programChainLength = 0;

        /// <summary>
        /// Sum of the payload lengths of the packs read so far in the current chain, compared with
        /// _programChainLength to give the percentage.
        /// </summary>
        private long _programChainProcessedLength = 0;

        /// <summary>
        /// Represent the progression of demux of the program chain being demuxed. This value is used for a progressBar control.
        /// </summary>
        private int _programChainProgress = 0;

        /// <summary>
        /// Represent the estimated time remaining for the demuxing of current program chain.
        /// </summary>
        private Timecode _programChainTimeRemaining = new Timecode();

        /// <summary>
        /// Subpicture counterparts of the audio arrays, with 32 slots matching positions in the
        /// chain's Subtitles array.
        /// </summary>
        private int[] _subpictureDelays = new int[32];
        private int[] _subpictureIds = new int[32];
        private int _subpicturePackets = 0;
        private long[] _subpictureTimeStamps = new long[32];

        /// <summary>
        /// Represent the title set id of the program chain being demuxed.
        /// </summary>
        private int _titleSet = 0;

        /// <summary>
        /// Represent the progression of the demuxing of the dvd.
        /// </summary>
        private int _totalProgress = 0;

        /// <summary>
        /// Number of unknown packets found while demuxing.
        /// </summary>
        private int _unknownPackets = 0;

        /// <summary>
        /// Video output name of the chain being demuxed, set by Start just before each chain and
        /// emptied when Start ends.
        /// </summary>
        private string _videoFilename = string.Empty;
        private int _videoPackets = 0;
        /// <summary>
        /// Full name of the VOB part currently open for reading, taken from its FileStream.
        /// </summary>
        private string _vobFilename = string.Empty;

        #endregion

        #region Constructor

        /// <summary>
        /// Keeps the parsed DVD and the output folder; both are required, so a null reader or an
        /// empty path fails here rather than during Start.
        /// </summary>
        public Demuxer(IfoReader dvd, string path)
        {
            if (dvd == null)
            {
                throw new ArgumentNullException("dvd");
            }
            
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty.");
            }

            _dvd = dvd;
            _outputPath = path;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the field array itself, not a copy, so a caller sees later updates and can also
        /// change the stored values.
        /// </summary>
        public int[] AudioDelays
        {
            get { return _audioDelays; }
        }

        public int[] AudioIds
        {
            get { return _audioIds; }
        }

        public int AudioPackets
        {
            get { return _audioPackets; }
        }

        /// <summary>
        /// Represent if the demuxing has been cancelled while processing.
        /// </summary>
        public bool Cancelled
        {
            get { return _cancelled; }
        }

        /// <summary>
        /// Returns the live list, which keeps growing while a demux runs.
        /// </summary>
        public List<string> DamagedPrograms
        {
            get { return _damagedPrograms; }
        }

        /// <summary>
        /// Represent if the process has exited.
        /// </summary>
        public bool HasExited
        {
            get { return _hasExited; }
        }

        public int NavigationPackets
        {
            get { return _navigationPackets; }
        }

        public int PaddingPackets
        {
            get { return _paddingPackets; }
        }

        /// <summary>
        /// Represent if the demuxing has been paused while processing.
        /// </summary>
        public bool Paused
        {
            get { return _paused; }
        }

        /// <summary>
        /// Current program chain being demuxed.
        /// </summary>
        public int ProgramChain
        {
            get { return _programChain; }
        }

        public long ProgramChainLength
        {
            get { return _programChainLength; }
        }

        public long ProgramChainProcessedLength
        {
            get { return _programChainProcessedLength; }
        }

        public int ProgramChainProgress
        {
            get { return _programChainProgress; }
        }

        public Timecode ProgramChainTimeRemaining
        {
            get { return _programChainTimeRemaining; }
        }

        /// <summary>
        /// Like AudioDelays, this hands out the field array itself.
        /// </summary>
        public int[] SubpictureDelays
        {
            get { return _subpictureDelays; }
        }

        public int[] SubpictureIds
        {
            get { return _subpictureIds; }
        }

        public int SubpicturePackets
        {
            get { return _subpicturePackets; }
        }

        /// <summary>
        /// Current title set being demuxed.
        /// </summary>
        public int TitleSet
        {
            get { return _titleSet; }
        }

        /// <summary>
        /// Sum of the six packet counters; sectors that fail the start code check, and video, audio
        /// or subpicture packs seen before a chain's first matching navigation pack, are counted in
        /// none of them.
        /// </summary>
        public int TotalPackets
        {
            get { return (_audioPackets + _navigationPackets + _paddingPackets + _subpicturePackets + _unknownPackets + _videoPackets); }
        }

        /// <summary>
        /// Represent the total progress of the dvd demuxing. This value is used for a progressBar control.
        /// </summary>
        public int TotalProgress
        {
            get { return _totalProgress; }
        }

        public int UnknownPackets
        {
            get { return _unknownPackets;}
        }

        public string VideoFilename
        {
            get { return _videoFilename; }
        }

        public int VideoPackets
        {
            get { return _videoPackets; }
        }

        public string VobFilename
        {
            get { return _vobFilename; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only sets the flag; the running demux notices it after the current sector, or within 200
        /// ms while paused, and returns through its cleanup, which still closes and renames the
        /// output files.
        /// </summary>
        public void Cancel()
        {
            _cancelled = true;
        }

        /// <summary>
        /// Converts an absolute sector of the title set into a byte offset inside VOB part
        /// vobPartId by subtracting the lengths of all parts before it. Example: with part lengths
        /// 1000 and 800 and a position of 1200 bytes in part 1, the result is 1200 - 1000 = 200.
        /// Positions inside the first part come back unchanged. vobPartId is expected to be what
        /// ComputeVobPartIdFromSector gives for the same sector.
        /// </summary>
        private long ComputeVobOffsetFromSector(List<long> lengths, long vobPartId, long sector)
        {
            if (lengths == null)
            {
                throw new ArgumentNullException("lengths");
            }

            // Sector numbers count from the start of the first part, so multiplying by the sector
            // size gives a byte position across all parts laid end to end.
            long bytesPosition = sector * Utility.DvdSectorSize;

            // An empty lengths list makes this index access throw.
            if (bytesPosition < lengths[0])
            {
                return Convert.ToInt32(bytesPosition);
            }
            else
            {
                long offset = 0;    // offset of "current" vob part to check sector of vob

                for (int i = 0; i < vobPartId; i++)
                {
                    offset += lengths[i];
                }

                return Convert.ToInt64(bytesPosition - offset);
            }
        }

        /// <summary>
        /// Finds which VOB part holds a sector by adding part lengths until the running total
        /// passes the sector's byte position. Example: with lengths 1000 and 800 and a position of
        /// 1500, the total after part 0 is 1000, which is not above 1500; after part 1 it is 1800,
        /// so the result is 1. A position of exactly 1000 also lands in part 1 because the test is
        /// strictly greater. A position past the last part, or an empty list, leaves the result at
        /// 0.
        /// </summary>
        private int ComputeVobPartIdFromSector(List<long> lengths, long sector)
        {
            if (lengths == null)
            {
                throw new ArgumentNullException("lengths");
            }

            long vobId = 0;
            long bytesPosition = sector * Utility.DvdSectorSize;
            long offset = 0;

            for (int i = 0; i < lengths.Count; i++)
            {
                offset += lengths[i];

                if (offset > bytesPosition)
                {
                    vobId = i;
                    break;
                }
            }

            return Convert.ToInt32(vobId);
        }

        /// <summary>
        /// Demuxes one checked program chain of title set vts into files under path. Output streams
        /// are opened first; then the cells of each checked program are walked sector by sector.
        /// Each sector is parsed as one pack, routed by type, and followed by a progress update.
        /// The finally block runs on every exit, including cancel and short reads, to close the
        /// files, compute the delays and rename the files.
        /// </summary>
        private void DemuxProgramChain(int vts, int pgc, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("path is null or empty.");
            }

            // skip the program chain if it is not checked
            if (!_dvd.TitleSets[vts].ProgramChains[pgc].Checked)
            {
                return;
            }

            // Writer slots are indexed by a stream's position in AudioStreamRefs or Subtitles,
            // with room for 8 and 32; a null slot means the stream is unchecked, so its packets
            // are counted but not written.
            FileStream videoWriter = null;
            FileStream[] audioWriters = new FileStream[8];
            FileStream[] subpictureWriters = new FileStream[32];

            // open outpurfile streams if required
            if (_dvd.TitleSets[vts].ProgramChains[pgc].VideoChecked)
            {
                if (File.Exists(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].VideoOutputFilename))
                {
                    File.Delete(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].VideoOutputFilename);
                }

                videoWriter = new FileStream(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].VideoOutputFilename, FileMode.Create, FileAccess.Write, FileShare.Write, 32 * 1024 * 1024);
            }

            // For each checked audio stream, any earlier output of the same name is deleted before
            // a new stream is created.
            for (int i = 0; i < _dvd.TitleSets[vts].ProgramChains[pgc].AudioStreamRefs.Length; i++)
            {
                if (_dvd.TitleSets[vts].ProgramChains[pgc].AudioStreamRefs[i].Checked)
                {
                    if (File.Exists(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatAudioOutputFilename(i)))
                    {
                        File.Delete(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatAudioOutputFilename(i));
                    }

                    audioWriters[i] = new FileStream(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatAudioOutputFilename(i), FileMode.Create, FileAccess.Write, FileShare.Write, 4 * 1024 * 1024);
                }
            }

            // Subtitles get the same treatment with smaller write buffers.
            for (int i = 0; i < _dvd.TitleSets[vts].ProgramChains[pgc].Subtitles.Length; i++)
            {
                if (_dvd.TitleSets[vts].ProgramChains[pgc].Subtitles[i].Checked)
                {
                    if (File.Exists(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatSubtitleOutputFilename(i)))
                    {
                        File.Delete(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatSubtitleOutputFilename(i));
                    }

                    subpictureWriters[i] = new FileStream(path + "\\" + _dvd.TitleSets[vts].ProgramChains[pgc].FormatSubtitleOutputFilename(i), FileMode.Create, FileAccess.Write, FileShare.Write, 1024 * 1024);
                }
            }

            // One sector holds one pack, and this buffer is reused for every read.
            byte[] sectorBuffer = new byte[Utility.DvdSectorSize];

            // A part id of -1 means no part is open, which forces the first sector to open one.
            // Offset and length both start at 0, so the end-of-part test also fires on the first
            // sector.
            int currentVobId = -1;
            long currentVobLength = 0;
            long currentVobOffset = 0;
            bool firstNavigationFound = false;
            // Time stamps are in 90 kHz ticks. firstPresentationTimeStamp is the reference for
            // every stream delay, and 0 means it is not taken yet.
            long firstPresentationTimeStamp = 0;
            long lastPresentationEndTimeStamp = 0;
            // The previous and last end time stamps let the loop detect when navigation time goes
            // backwards between packs.
            long previousPresentationEndTimeStamp = 0;

            // get vob id and offset
            int vobId = ComputeVobPartIdFromSector(_dvd.TitleSets[vts].VobLengths, _dvd.TitleSets[vts].ProgramChains[pgc].Cells[0].StartSector);

            // initialize progression calculations
            _programChain = _dvd.TitleSets[vts].ProgramChains[pgc].Id;
            _programChainLength = _dvd.TitleSets[vts].ProgramChains[pgc].Length;
            _programChainProcessedLength = 0;
            _programChainProgress = 0;
            // The start time is the base for the remaining-time estimate.
            DateTime startedAt = DateTime.Now;
            double percent = 0;
            // This running offset grows by every backwards jump in navigation time stamps and is
            // handed to each TransportPacket.
            long processedPresentationTimeStamp = 0;

            // initialize public properties
            _titleSet = _dvd.TitleSets[vts].Id;
            _vobFilename = string.Empty;

            // Only one part stream is open at a time; it is declared outside the try so the
            // finally block can dispose it.
            FileStream vob = null;
            try
            {
                // Unchecked programs are skipped along with all their cells. Cell numbers in a
                // program start at 1, so StartCell - 1 is the first zero-based index and EndCell
                // works as the exclusive bound; for example StartCell 2 and EndCell 3 visit
                // indexes 1 and 2.
                for (long prog = 0; prog < _dvd.TitleSets[vts].ProgramChains[pgc].Programs.Length; prog++)
                {
                    // if program is not checked, skip current program
                    if (!_dvd.TitleSets[vts].ProgramChains[pgc].Programs[prog].Checked)
                    {
                        continue;
                    }

                    // browse cells contained in program
                    for (long cell = _dvd.TitleSets[vts].ProgramChains[pgc].Programs[prog].StartCell - 1; cell < _dvd.TitleSets[vts].ProgramChains[pgc].Programs[prog].EndCell; cell++)
                    {
                        // update vob id; the part is opened again at the cell's first sector, since
                        // a cell need not follow the sectors read before it
                        vobId = ComputeVobPartIdFromSector(_dvd.TitleSets[vts].VobLengths, _dvd.TitleSets[vts].ProgramChains[pgc].Cells[cell].StartSector);
                        // Resetting to -1 makes the check below reopen and seek, even when the
                        // cell lies in the part that is already open.
                        currentVobId = -1;

                        // browse sectors contained in cell
                        for (long sector = _dvd.TitleSets[vts].ProgramChains[pgc].Cells[cell].StartSector; sector <= _dvd.TitleSets[vts].ProgramChains[pgc].Cells[cell].EndSector; sector++)
                        {
                            // if end of current vob is reached, open the next vob part
                            if (currentVobOffset == currentVobLength)
                            {
                                // Once a whole part has been read, mapping the sector again yields
                                // the following part, and its different id triggers the reopen
                                // below.
                                vobId = ComputeVobPartIdFromSector(_dvd.TitleSets[vts].VobLengths, sector);
                            }

                            if (currentVobId != vobId)
                            {
                                if (vob != null)
                                {
                                    vob.Dispose();
                                    vob = null;
                                }

                                vob = new FileStream(_dvd.TitleSets[vts].VobFilenames[vobId], FileMode.Open, FileAccess.Read, FileShare.Read, 64 * 1024);
                                _vobFilename = vob.Name;
                                currentVobLength = vob.Length;
                                currentVobId = vobId;
                                // Seeking to the sector's offset inside the part lets a cell start
                                // anywhere within it.
                                currentVobOffset = ComputeVobOffsetFromSector(_dvd.TitleSets[vts].VobLengths, currentVobId, sector);
                                vob.Seek(currentVobOffset, SeekOrigin.Begin);
                            }

                            // The read position advances by the bytes actually read, which keeps
                            // the end-of-part test above in step with the file.
                            long sectorBytesRead = vob.Read(sectorBuffer, 0, Utility.DvdSectorSize);
                            currentVobOffset += sectorBytesRead;

                            // check if enough bytes are read in current sector
                            if (sectorBytesRead != Utility.DvdSectorSize)
                            {
                                // A short read ends this chain after showing a message box; the
                                // finally block still closes and renames whatever was written.
                                MessageBox.Show("Unexpected end of vob occurred.");
                                return;
                            }

                            // check if pack header start code is found in layer 1, if not exit
                            if ((sectorBuffer[0] << 24) + (sectorBuffer[1] << 16) + (sectorBuffer[2] << 8) + sectorBuffer[3] != 442)
                            {
                                // 442 is 0x000001BA, the MPEG pack start code expected in the
                                // first four bytes. A sector without it marks the chain damaged
                                // and is skipped, with no packet count and no progress update.
                                if (!_damagedPrograms.Contains("Title " + _dvd.TitleSets[vts].Id.ToString("00") + ", Program " + _dvd.TitleSets[vts].ProgramChains[pgc].Id.ToString("00")))
                                {
                                    _damagedPrograms.Add("Title " + _dvd.TitleSets[vts].Id.ToString("00") + ", Program " + _dvd.TitleSets[vts].ProgramChains[pgc].Id.ToString("00"));
                                }

                                continue;
                            }
                            else
                            {
                                // get transport packet from sector bytes
                                TransportPacket packet = new TransportPacket(sectorBuffer, processedPresentationTimeStamp);

                                // define if packet is navigation and has time stamps
                                if (packet.PacketType == TransportPacketType.Navigation)
                                {
                                    // verify if navigation packet is the first of the cell
                                    if (packet.NavigationVobId == _dvd.TitleSets[vts].ProgramChains[pgc].Cells[cell].VobID && packet.NavigationCellId == _dvd.TitleSets[vts].ProgramChains[pgc].Cells[cell].ID)
                                    {
                                        // Video, audio and subpicture output only begins once a
                                        // navigation pack names this cell's VOB id and cell id;
                                        // earlier packs are dropped and counted nowhere. The flag
                                        // is never cleared, so it stays set for every later cell
                                        // of the chain.
                                        firstNavigationFound = true;
                                    }

                                    // verify if navigation packet has time stamps
                                    if (packet.HasPresentationTimeStamp)
                                    {
                                        // The first navigation pack with time stamps sets the
                                        // reference, and so does the next one after a late audio
                                        // start has reset it to 0.
                                        if (firstPresentationTimeStamp == 0)
                                        {
                                            firstPresentationTimeStamp = packet.NavigationPresentationStartTimeStamp;
                                        }

                                        previousPresentationEndTimeStamp = lastPresentationEndTimeStamp;
                                        lastPresentationEndTimeStamp = packet.NavigationPresentationEndTimeStamp;

                                        // set processedPresentationTimeStamp with a coherent value
                                        if (previousPresentationEndTimeStamp > packet.NavigationPresentationStartTimeStamp)
                                        {
                                            // Example: a previous end of 900000 and a new start of
                                            // 0 add 900000 ticks, which is 10 seconds at 90 kHz,
                                            // to the running offset.
                                            processedPresentationTimeStamp += previousPresentationEndTimeStamp - packet.NavigationPresentationStartTimeStamp;
                                        }
                                    }

                                    // Navigation packs are counted whether or not they match the
                                    // current cell.
                                    _navigationPackets++;
                                }

                                // define if packet belongs to current cell
                                if (firstNavigationFound && packet.PacketType == TransportPacketType.Video)
                                {
                                    // write packet in file
                                    if (videoWriter != null)
                                    {
                                        packet.Demux(videoWriter);
                                    }

                                    // Video packs are counted even when video output is unchecked.
                                    _videoPackets++;
                                }

                                // define if packet belongs to current cell
                                if (firstNavigationFound && packet.PacketType == TransportPacketType.Audio)
                                {
                                    // Writers and time stamps stand at the position of the stream's reference.
                                    int audioIndex = Array.FindIndex(_dvd.TitleSets[vts].ProgramChains[pgc].AudioStreamRefs, r => r != null && r.TrackId == packet.Id);

                                    // get first time stamp of each audio stream if not got yet
                                    if (audioIndex != -1 && _audioTimeStamps[audioIndex] == 0)
                                    {
                                        // The first time stamp and id are recorded per slot; audio
                                        // packets whose id matches no stream reference are counted
                                        // but neither timed nor written.
                                        _audioTimeStamps[audioIndex] = packet.PresentationTimeStamp;
                                        _audioIds[audioIndex] = packet.Id;

                                        // if audio stream starts more than 1 second after video stream, reset both time stamps
                                        if (firstPresentationTimeStamp > 0 && Convert.ToInt32((_audioTimeStamps[audioIndex] - firstPresentationTimeStamp) / 90) > 1000)
                                        {
                                            // Dividing by 90 turns 90 kHz ticks into milliseconds.
                                            // Example: audio at 200000 against a reference of
                                            // 100000 gives 100000 / 90 = 1111 ms, which is above
                                            // 1000, so both are reset; the next timed navigation
                                            // pack becomes the reference, and the slot's next
                                            // audio packet records again.
                                            firstPresentationTimeStamp = 0;
                                            _audioTimeStamps[audioIndex] = 0;
                                        }
                                    }

                                    // write packet in file
                                    if (audioIndex != -1 && audioWriters[audioIndex] != null)
                                    {
                                        packet.Demux(audioWriters[audioIndex]);
                                    }

                                    _audioPackets++;
                                }

                                // define if packet belongs to current cell
                                if (firstNavigationFound && packet.PacketType == TransportPacketType.Subpicture)
                                {
                                    // Writers and time stamps stand at the position of the stream's subtitle.
                                    int subtitleIndex = Array.FindIndex(_dvd.TitleSets[vts].ProgramChains[pgc].Subtitles, t => t.TrackId == (packet.Id & 31));

                                    // get first time stamp of each subpicture stream if not got yet
                                    if (subtitleIndex != -1 && _subpictureTimeStamps[subtitleIndex] == 0)
                                    {
                                        // Only the low five bits of the subpicture id (0 to 31)
                                        // are compared with TrackId, so id 0x21 matches TrackId 1.
                                        // Subpicture streams get no one-second check.
                                        _subpictureTimeStamps[subtitleIndex] = packet.PresentationTimeStamp;
                                        _subpictureIds[subtitleIndex] = packet.Id;
                                    }

                                    // write packet in file
                                    if (subtitleIndex != -1 && subpictureWriters[subtitleIndex] != null)
                                    {
                                        packet.Demux(subpictureWriters[subtitleIndex]);
                                    }

                                    _subpicturePackets++;
                                }

                                // Padding and unknown packs are counted without waiting for the
                                // first navigation pack.
                                if (packet.PacketType == TransportPacketType.Padding)
                                {
                                    _paddingPackets++;
                                }

                                if (packet.PacketType == TransportPacketType.Unknown)
                                {
                                    _unknownPackets++;
                                }

                                // Progress is measured in payload bytes, not in sectors.
                                _programChainProcessedLength += packet.PayloadLength;
                                packet = null;

                                // to be sure to never have values less than 1 in calculations below, set 1
                                percent = _programChainProcessedLength;
                                // Example: 50 MB processed of 200 MB gives 25.
                                percent = percent / _programChainLength * 100;

                                // A chain length of 0 makes the division NaN or infinite; that
                                // case and any value below 1 are clamped to 1, so the time
                                // estimate below never divides by zero.
                                if (Double.IsNaN(percent) || Double.IsInfinity(percent) || percent < 1)
                                {
                                    percent = 1;
                                }

                                _programChainProgress = Convert.ToInt32(percent);

                                // Each chain weighs 1/_indexCount of the total. Example: with 4
                                // chains, 1 finished and the current one at 50, the result is 0.25
                                // × 1.5 = 0.375, reported as 38.
                                percent = _indexCount;
                                percent = 1 / percent;
                                percent *= _currentIndex + Convert.ToDouble(_programChainProgress) / 100;
                                _totalProgress = Convert.ToInt32(percent * 100);

                                // The estimate is elapsed milliseconds per percent times the
                                // percent left. Example: 30000 ms at 25 gives 1200 × 75 = 90000,
                                // which is handed to Timecode.
                                percent = DateTime.Now.Subtract(startedAt).TotalMilliseconds / _programChainProgress;
                                percent *= 100 - _programChainProgress;
                                _programChainTimeRemaining = new Timecode(0, 0, 0, Convert.ToInt32(percent));

                                // if process is paused, wait
                                while (_paused)
                                {
                                    // The loop waits in 200 ms steps while paused and leaves only
                                    // when Pause is called again or Cancel is called.
                                    Thread.Sleep(200);

                                    // if process is cancelled, exit
                                    if (_cancelled)
                                    {
                                        return;
                                    }
                                }

                                // if process is cancelled, exit
                                if (_cancelled)
                                {
                                    // Cancel is seen after each sector; returning still runs the
                                    // finally block.
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Cleanup runs on every exit path, so the writers are always flushed and closed
                // before the delays are measured.
                if (vob != null)
                {
                    vob.Dispose();
                }

                if (videoWriter != null)
                {
                    videoWriter.Flush();
                    videoWriter.Dispose();
                }

                for (int i = 0; i < audioWriters.Length; i++)
                {
                    if (audioWriters[i] != null)
                    {
                        // The delay in milliseconds is the slot's first time stamp minus the
                        // reference, divided by 90. A value above 1000 becomes 0, so the file
                        // keeps its name, and zero or negative delays also leave the name alone.
                        _audioDelays[i] = Convert.ToInt32((_audioTimeStamps[i] - firstPresentationTimeStamp) / 90);

                        if (_audioDelays[i] > 1000)
                        {
                            _audioDelays[i] = 0;
                        }

                        audioWriters[i].Flush();
                        audioWriters[i].Dispose();

                        if (_audioDelays[i] > 0)
                        {
                            // Renaming replaces every "0ms" in the full path with the delay, so a
                            // delay of 240 turns 0ms into 240ms. It runs after Dispose because the
                            // file has to be closed to be moved, and an existing target is deleted
                            // first because File.Move throws when the destination exists.
                            if (File.Exists(audioWriters[i].Name.Replace("0ms", _audioDelays[i].ToString() + "ms")))
                            {
                                File.Delete(audioWriters[i].Name.Replace("0ms", _audioDelays[i].ToString() + "ms"));
                            }

                            File.Move(audioWriters[i].Name, audioWriters[i].Name.Replace("0ms", _audioDelays[i].ToString() + "ms"));
                        }
                    }
                }

                for (int i = 0; i < subpictureWriters.Length; i++)
                {
                    if (subpictureWriters[i] != null)
                    {
                        // Subpicture delays have no 1000 ms cap before the rename.
                        _subpictureDelays[i] = Convert.ToInt32((_subpictureTimeStamps[i] - firstPresentationTimeStamp) / 90);

                        subpictureWriters[i].Flush();
                        subpictureWriters[i].Dispose();

                        if (_subpictureDelays[i] > 0)
                        {
                            if (File.Exists(subpictureWriters[i].Name.Replace("0ms", _subpictureDelays[i].ToString() + "ms")))
                            {
                                File.Delete(subpictureWriters[i].Name.Replace("0ms", _subpictureDelays[i].ToString() + "ms"));
                            }

                            File.Move(subpictureWriters[i].Name, subpictureWriters[i].Name.Replace("0ms", _subpictureDelays[i].ToString() + "ms"));
                        }
                    }
                }

                // ref reset for reading and percents calculations
                _programChain = 0;
                // Clears the chain fields so pollers see no active chain; _programChainProgress
                // keeps its last value, which Start reads right after this returns.
                _programChainLength = 0;
                _programChainProcessedLength = 0;
                _titleSet = 0;
                _vobFilename = string.Empty;
            }
        }

        public void Pause()
        {
            _paused = !_paused;
        }

        /// <summary>
        /// Runs the whole demux on the calling thread: it resets total progress, counts the checked
        /// chains, demuxes each one in title set and chain order, and returns when all are done or
        /// after a cancel.
        /// </summary>
        public void Start()
        {
            _currentIndex = 0;
            _hasExited = false;
            // The checked-chain count becomes the divisor for total progress.
            _indexCount = _dvd.CheckedProgramChainsCount;
            _totalProgress = 0;

            double percent;

            for (int vts = 0; vts < _dvd.TitleSets.Length; vts++)
            {
                for (int pgc = 0; pgc < _dvd.TitleSets[vts].ProgramChains.Length; pgc++)
                {
                    if (_dvd.TitleSets[vts].ProgramChains[pgc].Checked)
                    {
                        // Published before the chain starts so pollers can show which output is
                        // being written.
                        _videoFilename = _dvd.TitleSets[vts].ProgramChains[pgc].VideoOutputFilename;

                        DemuxProgramChain(vts, pgc, _outputPath);

                        // Recomputes total progress from the chain's last progress value before
                        // the chain is counted as finished.
                        percent = _indexCount;
                        percent = 1 / percent;
                        percent *= _currentIndex + Convert.ToDouble(_programChainProgress) / 100;

                        _totalProgress = Convert.ToInt32(percent * 100);

                        // Counting the chain as finished makes the next chain's share start after
                        // it.
                        _currentIndex++;
                    }

                    // if process is cancelled, exit
                    if (_cancelled)
                    {
                        // Cancel is checked after every chain, checked or not, and breaks both
                        // loops.
                        break;
                    }
                }

                // if process is cancelled, exit
                if (_cancelled)
                {
                    break;
                }
            }

            // reset datas for read
            _currentIndex = 0;
            // The final values report 100 percent even after a cancel; HasExited is set last,
            // after every other field is reset.
            _indexCount = 0;
            _programChain = 0;
            _programChainLength = 0;
            _programChainProcessedLength = 0;
            _programChainProgress = 100;
            _titleSet = 0;
            _totalProgress = 100;
            _videoFilename = string.Empty;
            _hasExited = true;
        }

        #endregion
    }
}
