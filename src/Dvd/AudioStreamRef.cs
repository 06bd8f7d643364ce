using System;

namespace DVDSwarm.Dvd
{
    public sealed class AudioStreamRef
    {

        #region Public Properties

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public int ID
        {
            get { return _id; }
        }

        public string IDString
        {
            get { return _idString; }
        }

        public int Index
        {
            get { return _index; }
        }

        public bool IsPresent
        {
            get { return _isPresent; }
        }

        public int TrackId
        {
            get { return _trackId; }
        }

        #endregion Public Properties

        #region Private Fields

        private bool _checked = true;
        private int _id = 0;
        private int _index = 0;
        private string _idString = string.Empty;
        private bool _isPresent = true;
        private int _trackId = 0;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// index is the reference's position in the program chain, which is also the position of
        /// its attributes in the title set; trackId is the stream's packet id, the coding mode's
        /// prefix plus the stream number in its low three bits.
        /// </summary>
        public AudioStreamRef(int index, int trackId, bool isPresent)
        {
            _index = index;
            _id = trackId & 7;
            _trackId = trackId;
            // Formatted as two hex digits; AC3 stream 2 gives "82".
            _idString = trackId.ToString("X2");
            _isPresent = isPresent;
        }

        #endregion Public Constructors
    }
}
