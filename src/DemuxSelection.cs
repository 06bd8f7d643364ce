/*
 * A plain holder for the choices of one demux run: the angle, Pgc and titleset, the video, audio
 * and subpicture stream IDs, and the IFO and VOB files to read. The setters store whatever callers
 * pass with no range or null checks, so any validation must happen before or after the values are
 * set here.
 */
namespace DVDSwarm
{
    public class DemuxSelection
    {
        #region Public Properties

        public int Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        public string AudioID
        {
            get { return _audioID; }
            set { _audioID = value; }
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

        public string SubpictureID
        {
            get { return _subpictureID; }
            set { _subpictureID = value; }
        }

        public int Titleset
        {
            get { return _titleset; }
            set { _titleset = value; }
        }

        public string VideoID
        {
            get { return _videoID; }
            set { _videoID = value; }
        }

        /// <summary>
        /// Unlike the string properties, which start empty, this starts null, so callers must check
        /// for null before enumerating it.
        /// </summary>
        public string[] VobFilenames
        {
            get { return _vobFilenames; }
            set { _vobFilenames = value; }
        }

        #endregion Public Properties

        #region Private Fields

        /// <summary>
        /// Angle defaults to 1, while Pgc and Titleset default to 0.
        /// </summary>
        private int _angle = 1;
        private string _audioID = string.Empty;
        private string _ifoFilename = string.Empty;
        private int _pgc = 0;
        private string _subpictureID = string.Empty;
        private int _titleset = 0;
        private string _videoID = string.Empty;
        private string[] _vobFilenames = null;

        #endregion Private Fields
    }
}
