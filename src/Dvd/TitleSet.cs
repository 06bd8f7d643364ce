using System;
using System.Collections.Generic;

namespace DVDSwarm.Dvd
{
    /// <summary>
    /// A coupling of title/program chains and audio streams.
    /// </summary>
    public sealed class TitleSet
    {
        /// <summary>
        /// Gets/Sets the AudioStreams that the TitleSet contains.
        /// </summary>
        public AudioStream[] AudioStreams
        {
            get { return this._audioStreams; }
            internal set { this._audioStreams = value; }
        }
        /// <summary>
        /// Gets whether any of the ProgramChains are checked.
        /// </summary>
        public bool Checked
        {
            // ProgramChains must be assigned first because the field starts null. The loop stops
            // at the first checked chain, and an empty array gives false.
            get
            {
                Boolean check = false;

                for (Int32 index = 0; index < this._programChains.Length; index++)
                {
                    if (this._programChains[index].Checked)
                    {
                        check = true;
                        break;
                    }
                }

                return check;
            }
        }
        /// <summary>
        /// Gets the number of ProgramChains that are checked.
        /// </summary>
        public Int32 CheckedCount
        {
            // Counts every chain and returns 0 for an empty array; like Checked, it needs
            // ProgramChains assigned.
            get
            {
                Int32 count = 0;

                for (Int32 index = 0; index < this._programChains.Length; index++)
                {
                    if (this._programChains[index].Checked)
                    {
                        count++;
                    }
                }

                return count;
            }
        }
        /// <summary>
        /// Gets the Id of the <code>TitleSet</code>.
        /// </summary>
        public Int32 Id
        {
            get { return this._id; }
        }
        /// <summary>
        /// Gets or sets path to the <code>TitleSet</code> .ifo file.
        /// </summary>
        public String IfoFilename
        {
            get { return this._ifoFilename; }
            internal set { this._ifoFilename = value; }
        }
        /// <summary>
        /// Gets/Sets the length of the TitleSet.
        /// </summary>
        public Int64 Length
        {
            get { return this._length; }
            internal set { this._length = value; }
        }
        /// <summary>
        /// Gets/Sets the number of parts in the TitleSet .vob files.
        /// </summary>
        public Int32 Parts
        {
            get { return this._parts; }
            internal set { this._parts = value; }
        }
        /// <summary>
        /// The ProgramChains associated with the TitleSet.
        /// </summary>
        public ProgramChain[] ProgramChains
        {
            get { return this._programChains; }
            internal set { this._programChains = value; }
        }
        /// <summary>
        /// Gets/Sets the offset in file for the program chains table of TitleSet.
        /// </summary>
        public Int32 ProgramChainsTableOffset
        {
            get { return this._programChainsTableOffset; }
            internal set { this._programChainsTableOffset = value; }
        }
        /// <summary>
        /// Gets/Sets the Subpictures associated with the TitleSet.
        /// </summary>
        public Subpicture[] Subpictures
        {
            get { return this._subpictures; }
            internal set { this._subpictures = value; }
        }
        /// <summary>
        /// Feth the Video AspectRatio
        /// </summary>
        public VideoAspectRatio VideoAspectRatio
        {
            get { return this._videoAspectRatio; }
        }
        /// <summary>
        /// Gets the VideoBitrate.
        /// </summary>
        public String VideoBitrate
        {
            get { return this._videoBitrate; }
        }
        /// <summary>
        /// Gets whether closed captioning is available on field 1.
        /// </summary>
        public Boolean VideoClosedCaptionLine21Field1
        {
            get { return this._videoClosedCaptionLine21Field1; }
        }
        /// <summary>
        /// Gets whether closed captioning is available on field 2.
        /// </summary>
        public Boolean VideoClosedCaptionLine21Field2
        {
            get { return this._videoClosedCaptionLine21Field2; }
        }
        /// <summary>
        /// Gets the VideoCodingMode.
        /// </summary>
        public String VideoCodingMode
        {
            get { return this._videoCodingMode; }
        }
        /// <summary>
        /// Gets the VideoFilm.
        /// </summary>
        public String VideoFilm
        {
            get { return this._videoFilm; }
        }
        /// <summary>
        /// Gets the frames per second of the video on the TitleSet.
        /// </summary>
        public String VideoFramerate
        {
            // The frame rate is derived from the standard name, not stored. Any value other than
            // "PAL", including the empty default before attributes are set, reports 30fps.
            get
            {
                String frameRate = "30fps";

                if (this._videoStandard == "PAL")
                {
                    frameRate = "25fps";
                }

                return frameRate;
            }
        }
        /// <summary>
        /// Gets whether the Video is Letterboxed.  
        /// </summary>
        public Boolean VideoIsLetterBoxed
        {
            get { return this._videoIsLetterBoxed; }
        }
        /// <summary>
        /// This means the LetterBox information is not displayed.
        /// </summary>
        public Boolean VideoAutoLetterbox
        {
            // True when byte 0 bit 0 is clear, so the flag reads inverted from the stored bit.
            get { return this._videoAutoLetterbox; }

        }
        /// <summary>
        /// This means the pan and scan information is not displayed.
        /// </summary>
        public Boolean VideoAutoPanScan
        {
            // True when byte 0 bit 1 is clear, inverted in the same way as the letterbox flag.
            get { return this._videoAutoPanScan; }

        }
        /// <summary>
        /// Gets the Resolution of the Video.
        /// </summary>
        public String VideoResolution
        {
            // Assigned only when the standard decodes to "NTSC" or "PAL"; for any other standard
            // it keeps its previous value.
            get { return this._videoResolution; }
        }
        /// <summary>
        /// Gets the standard, either NTSC or PAL, of the Video.
        /// </summary>
        public String VideoStandard
        {
            get { return this._videoStandard; }
        }
        /// <summary>
        /// Gets the .vob file names that exist for the TitleSet.
        /// </summary>
        public List<String> VobFilenames
        {
            get { return this._vobFilenames; }
        }
        /// <summary>
        /// Gets the .vob file lengths.
        /// </summary>
        public List<Int64> VobLengths
        {
            get { return this._vobLengths; }
        }
        /// <summary>
        /// Video attributes for the current title
        /// </summary>
        public Byte[] VideoAttributes
        {
            // Decodes two raw attribute bytes into the cached video fields; there is no getter.
            // Layout used: byte 0 bits 7-6 coding mode, 5-4 standard, 3-2 aspect, 1 pan-scan flag,
            // 0 letterbox flag; byte 1 bit 7 caption field 2, 6 caption field 1, 5 rate, 4-3
            // resolution, 2 letterboxed, 0 film. For example, byte 0 = 0x4D gives mode index 1,
            // standard index 0, aspect 1.78, auto pan-scan true and auto letterbox false.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("bytes");
                }

                // Exactly two bytes are accepted; a longer array is rejected rather than
                // truncated.
                if (value.Length != 2)
                {
                    throw new ArgumentException("bytes length must be two bytes.");
                }

                // The reset is needed because only aspect patterns 0 and 3 are mapped; patterns 1
                // and 2 stay Unknown instead of keeping a ratio from an earlier assignment.
                this._videoAspectRatio = VideoAspectRatio.Aspect_Unknown;

                // get ratio bits 
                if ((value[0] >> 2 & 3) == 0)
                    this._videoAspectRatio = VideoAspectRatio.Aspect_1_33;

                // Each mask yields 0..3 or 0..1, and byte 0 shifted right by 6 is also 0..3, so
                // each Utility name table must have at least that many entries.
                if ((value[0] >> 2 & 3) == 3)
                    this._videoAspectRatio = VideoAspectRatio.Aspect_1_78;

                // get rate bit 
                this._videoBitrate = Utility.VideoBitrateNames[value[1] >> 5 & 1];

                // get mode bit 
                this._videoCodingMode = Utility.VideoCodingModeNames[value[0] >> 6];

                // get letterboxed bit 
                this._videoIsLetterBoxed = (value[1] >> 2 & 1) > 0;

                // get film bit 
                this._videoFilm = Utility.VideoFilmNames[value[1] & 1];

                // get pan scan warning bit 
                this._videoAutoPanScan = (value[0] >> 1 & 1) == 0;

                // get letterbox warning 
                this._videoAutoLetterbox = (value[0] & 1) == 0;

                // get standard bit set 
                this._videoStandard = Utility.VideoStandardNames[value[0] >> 4 & 3];

                // standard is NTSC 
                if (this._videoStandard == "NTSC")
                {
                    // get reolution bits 
                    this._videoResolution = Utility.VideoResolutionNtscNames[value[1] >> 3 & 3];
                }

                // standard is PAL 
                if (this._videoStandard == "PAL")
                {
                    // get reolution bits 
                    this._videoResolution = Utility.VideoResolutionPalNames[value[1] >> 3 & 3];
                }
                // get closed captioninng bits 
                this._videoClosedCaptionLine21Field1 = (value[1] >> 7 & 1) > 0;

                // Field 1 is bit 7 of byte 1 and field 2 is bit 6, so 0xC0 sets both flags.
                this._videoClosedCaptionLine21Field2 = (value[1] >> 6 & 1) > 0;
            }
        }

        // values 
        private AudioStream[] _audioStreams = null;
        private Int32 _id = 0;
        private String _ifoFilename = String.Empty;
        private Int64 _length = 0;
        private Int32 _parts = 0;
        private ProgramChain[] _programChains = null;
        private Int32 _programChainsTableOffset = 0;
        private Subpicture[] _subpictures = null;
        private VideoAspectRatio _videoAspectRatio = VideoAspectRatio.Aspect_Unknown;
        private String _videoBitrate = String.Empty;
        private Boolean _videoClosedCaptionLine21Field1 = false;
        private Boolean _videoClosedCaptionLine21Field2 = false;
        private String _videoCodingMode = String.Empty;
        private String _videoFilm = String.Empty;
        private Boolean _videoIsLetterBoxed = false;
        private Boolean _videoAutoLetterbox = false;
        private Boolean _videoAutoPanScan = false;
        private String _videoResolution = String.Empty;
        private String _videoStandard = String.Empty;
        /// <summary>
        /// Both lists are created once and exposed without a setter, so callers fill them in place.
        /// </summary>
        private List<String> _vobFilenames = new List<String>();
        private List<Int64> _vobLengths = new List<Int64>();

        /// <summary>
        /// Sole constructor.
        /// </summary>
        /// <param name="value">The Id value of the TitleSet.</param>
        public TitleSet(Int32 value)
        {
            // Only the Id is set here; the other members keep their defaults until the internal
            // setters and VideoAttributes are assigned.
            this._id = value;
        }
    }
}
