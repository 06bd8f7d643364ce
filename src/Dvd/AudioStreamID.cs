using System;

namespace DVDSwarm.Dvd
{
    public sealed class AudioStreamID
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

        public bool IsPresent
        {
            get { return _isPresent; }
        }

        #endregion Public Properties

        #region Private Fields

        private bool _checked = true;
        private int _id = 0;
        private string _idString = string.Empty;
        private bool _isPresent = true;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Only the low three bits form the ID and bit 7 is the presence flag; bits 3-6 are
        /// ignored.
        /// </summary>
        public AudioStreamID(int value, TitleSet titleset)
        {
            // value & 7 is always 0-7, so this check never throws.
            if (((value & 7) < 0) || ((value & 7) > 7))
            {
                throw new ArgumentOutOfRangeException("value is out of valid range [0-7].");
            }

            if (titleset == null)
            {
                throw new ArgumentNullException("titleset");
            }

            _id = value & 7;

            // IDs beyond the titleset's audio table leave IDString empty rather than throwing.
            if (_id < titleset.AudioStreams.Length)
            {
                // Prefix plus ID, formatted as two hex digits; with a prefix of 0x80 and ID 2 this
                // gives "82".
                _idString = (Utility.AudioStreamCodingModePrefixes[titleset.AudioStreams[_id].CodingModeValue] + _id).ToString("X2");
            }

            _isPresent = (((value >> 7) & 1) == 1);
        }

        #endregion Public Constructors
    }
}
