/*
 * Holds one demux request for a program chain: which titleset, PGC and angle to extract, which
 * video, audio and subtitle stream IDs to keep, and the file name each extracted stream gets.
 * PgcdemuxBackgroundWorker reads it to build the tool's arguments and later to rename the tool's
 * output. The class itself only stores values and checks nothing.
 */
namespace DVDSwarm
{
    public class DemuxPgcSelection
    {
        #region Fields (12) 

        /// <summary>
        /// Defaults to 1 and is passed as the -ang argument.
        /// </summary>
        private int _angle = 1;
        /// <summary>
        /// Each ID is read as a hexadecimal number whose low three bits pick the stream's delay
        /// slot; for example "82" is 0x82 = 130, and 130 &amp; 7 = 2. It must be non-null before
        /// the worker is constructed, since its Length is read there.
        /// </summary>
        private string[] _audioIDs = null;
        /// <summary>
        /// Index for index with AudioIDs; a %DELAY% token in a name is replaced by that stream's
        /// delay.
        /// </summary>
        private string[] _audioOutputFilenames = null;
        private string _ifoFilename = string.Empty;
        /// <summary>
        /// Passed as -pgc and, formatted as two digits, used in the chapter-information file
        /// pattern.
        /// </summary>
        private int _pgc = 0;
        /// <summary>
        /// Must be non-null before the worker is constructed; an empty array means no -sub
        /// argument.
        /// </summary>
        private string[] _subtitleIDs = null;
        /// <summary>
        /// Index for index with SubtitleIDs.
        /// </summary>
        private string[] _subtitleOutputFilenames = null;
        private int _titleset = 0;
        private long _videoLength = 0;
        /// <summary>
        /// A non-empty value makes the worker add -m2v and produce VideoOutputFilename.
        /// </summary>
        private string _videoID = string.Empty;
        private string _videoOutputFilename = string.Empty;
        private string[] _vobFilenames = null;
        #endregion Fields 

        #region Properties (12) 

        public int Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public string[] AudioIDs
        {
            get { return _audioIDs; }
            set { _audioIDs = value; }
        }

        public string[] AudioOutputFilenames
        {
            get { return _audioOutputFilenames; }
            set { _audioOutputFilenames = value; }
        }

        public string IfoFilename
        {
            get { return _ifoFilename; }
            set { _ifoFilename = value; }
        }

        public int Pgc
        {
            get { return _pgc; }
            set { _pgc = value; }
        }

        public string[] SubtitleIDs
        {
            get { return _subtitleIDs; }
            set { _subtitleIDs = value; }
        }

        public string[] SubtitleOutputFilenames
        {
            get { return _subtitleOutputFilenames; }
            set { _subtitleOutputFilenames = value; }
        }

        public int Titleset
        {
            get { return _titleset; }
            set { _titleset = value; }
        }

        public long VideoLength
        {
            get { return _videoLength; }
            set { _videoLength = value; }
        }

        public string VideoID
        {
            get { return _videoID; }
            set { _videoID = value; }
        }

        public string VideoOutputFilename
        {
            get { return _videoOutputFilename; }
            set { _videoOutputFilename = value; }
        }

        public string[] VobFilenames
        {
            get { return _vobFilenames; }
            set { _vobFilenames = value; }
        }
        #endregion Properties 
    }
}
