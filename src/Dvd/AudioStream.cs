using System;

namespace DVDSwarm.Dvd
{
    /// <summary>
    /// The attributes of one audio stream of a title set, decoded from its 8-byte entry in the
    /// title set's IFO.
    /// </summary>
    public sealed class AudioStream
    {
        private static readonly string[] CodingModeNames = { "AC3", "Unknown", "MPEG-1", "MPEG-2", "LPCM", "Unknown", "DTS", "Unknown" };
        private static readonly string[] FileExtensions = { ".ac3", ".bin", ".mpa", ".mpa", ".pcm", ".bin", ".dts", ".bin" };
        private static readonly string[] CodeExtensionNames = { "Unspecified", "Normal", "For Visually Impaired", "Director's Comments", "Alternate Director's Comments" };
        private static readonly string[] QuantizationNames = { "16bit", "20bit", "24bit", "Unknown" };
        private static readonly string[] SampleRateNames = { "48Khz", "96Khz", "Unknown", "Unknown" };

        private int _channelCount = 0;
        private string _codeExtension = "Unspecified";
        private int _codingModeValue = 0;
        private string _language = "Unspecified";
        private string _quantization = string.Empty;
        private string _sampleRate = string.Empty;

        /// <summary>
        /// attributes is the 8-byte audio attribute entry; channels is the 24-byte multichannel
        /// extension entry, which holds nothing that is shown.
        /// </summary>
        public AudioStream(byte[] attributes, byte[] channels)
        {
            if (attributes == null)
            {
                throw new ArgumentNullException("attributes");
            }

            if (attributes.Length != 8)
            {
                throw new ArgumentException("attributes length must be eight bytes.");
            }

            // Byte 0: bits 7-5 coding mode, bits 3-2 language type (1 = a language code follows).
            // Byte 1: bits 7-6 quantization, bits 5-4 sample rate, bits 2-0 channels - 1.
            _codingModeValue = attributes[0] >> 5;
            // For LPCM the quantization is the sample size; other coding modes use it as the DRC
            // flag.
            _quantization = _codingModeValue == 4 ? QuantizationNames[attributes[1] >> 6] : (attributes[1] >> 6 == 0 ? "No DRC" : "DRC");
            _sampleRate = SampleRateNames[(attributes[1] >> 4) & 3];
            _channelCount = (attributes[1] & 7) + 1;

            if (((attributes[0] >> 2) & 3) == 1)
            {
                _language = Utility.ConvertLanguageCodeToName(attributes[2], attributes[3]);
            }

            if (attributes[5] < CodeExtensionNames.Length)
            {
                _codeExtension = CodeExtensionNames[attributes[5]];
            }
        }

        public int ChannelCount
        {
            get { return _channelCount; }
        }

        public string CodeExtension
        {
            get { return _codeExtension; }
        }

        public string CodingMode
        {
            get { return CodingModeNames[_codingModeValue]; }
        }

        public int CodingModeValue
        {
            get { return _codingModeValue; }
        }

        public string FileExtension
        {
            get { return FileExtensions[_codingModeValue]; }
        }

        public string Language
        {
            get { return _language; }
        }

        public string Quantization
        {
            get { return _quantization; }
        }

        public string SampleRate
        {
            get { return _sampleRate; }
        }
    }
}
