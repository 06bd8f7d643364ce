/*
 * Decodes one four-byte subpicture stream entry into a stream index, a hex ID string, a presence
 * flag and one track ID per display mode. The constructor rejects an index outside 0-31, a null
 * array, or an array that is not exactly four bytes long. Once built, only Checked can change, and
 * it starts as true.
 */
using System;

namespace DVDSwarm.Dvd
{
    public sealed class SubpictureStreamRef
    {
        #region Public Properties

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public int FullscreenTrackId
        {
            get { return _fullscreenID; }
        }

        public int Index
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

        public int LetterboxTrackId
        {
            get { return _letterboxID; }
        }

        public int PanScanTrackId
        {
            get { return _panScanID; }
        }

        public int WidescreenTrackId
        {
            get { return _widescreenID; }
        }

        #endregion Public Properties

        #region Private Fields

        private bool _checked = true;
        private int _fullscreenID = 0;
        private int _id = 0;
        private string _idString = string.Empty;
        private bool _isPresent = true;
        private int _letterboxID = 0;
        private int _panScanID = 0;
        private int _widescreenID = 0;

        #endregion Private Fields

        #region Public Constructors

        public SubpictureStreamRef(int value, byte[] bytes)
        {
            if ((value < 0) || (value > 31))
            {
                throw new ArgumentOutOfRangeException("value is out of valid range [0-31].");
            }

            if (bytes == null)
            {
                throw new ArgumentNullException("bytes");
            }

            if (bytes.Length != 4)
            {
                throw new ArgumentException("bytes length must be four bytes.");
            }

            // Byte 0 gives fullscreen, byte 1 widescreen, byte 2 letterbox and byte 3 pan-scan.
            // Masking with 31 keeps the low five bits, so each track ID is 0-31; for example, 0x85
            // gives 5.
            _fullscreenID = bytes[0] & 31;
            _id = value;
            // Offsetting by 32 gives two hex digits: index 5 becomes 37, which is "25", and index
            // 31 becomes 63, which is "3F".
            _idString = (_id + 32).ToString("X2");
            // Bit 7 of byte 0 sets presence, so 0x85 is present and 0x05 is not.
            _isPresent = ((bytes[0] >> 7) & 1) == 1;
            _letterboxID = bytes[2] & 31;
            _panScanID = bytes[3] & 31;
            _widescreenID = bytes[1] & 31;
        }

        #endregion Public Constructors
    }
}
