using System;

namespace DVDSwarm.Dvd
{
    /// <summary>
    /// Name tables and helpers for decoding DVD-Video IFO data.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// The first packet id of each audio coding mode (AC3, -, MPEG-1, MPEG-2, LPCM, -, DTS, -);
        /// the stream number is added to it.
        /// </summary>
        public static readonly int[] AudioStreamCodingModePrefixes = { 0x80, 0x80, 0xC0, 0xC0, 0xA0, 0x80, 0x88, 0x80 };

        public const int DvdSectorSize = 2048;

        /// <summary>
        /// The ISO 639 language codes that IFO files use, in order; LanguageNames holds their
        /// names at the same positions, English at 24.
        /// </summary>
        private static readonly string[] LanguageCodes =
        {
            "aa", "ab", "af", "am", "ar", "as", "ay", "az", "ba", "be", "bg", "bh", "bi", "bn",
            "bo", "br", "ca", "co", "cs", "cy", "da", "de", "dz", "el", "en", "eo", "es", "et",
            "eu", "fa", "fi", "fj", "fo", "fr", "fy", "ga", "gd", "gl", "gn", "gu", "ha", "he",
            "hi", "hr", "hu", "hy", "ia", "id", "ie", "ik", "is", "it", "iu", "ja", "jw", "ka",
            "kk", "kl", "km", "kn", "ko", "ks", "ku", "ky", "la", "ln", "lo", "lt", "lv", "mg",
            "mi", "mk", "ml", "mn", "mo", "mr", "ms", "mt", "my", "na", "ne", "nl", "no", "oc",
            "om", "or", "pa", "pl", "ps", "pt", "qu", "rm", "rn", "ro", "ru", "rw", "sa", "sd",
            "sg", "sh", "si", "sk", "sl", "sm", "sn", "so", "sq", "sr", "ss", "st", "su", "sv",
            "sw", "ta", "te", "tg", "th", "ti", "tk", "tl", "tn", "to", "tr", "ts", "tt", "tw",
            "ug", "uk", "ur", "uz", "vi", "vo", "wo", "xh", "yi", "yo", "za", "zh", "zu"
        };

        public static readonly string[] LanguageNames =
        {
            "Afar", "Abkhazian", "Afrikaans", "Amharic", "Arabic", "Assamese", "Aymara",
            "Azerbaijani", "Bashkir", "Byelorussian", "Bulgarian", "Bihari", "Bislama", "Bengali",
            "Tibetan", "Breton", "Catalan", "Corsican", "Czech", "Welsh", "Danish", "German",
            "Bhutani", "Greek", "English", "Esperanto", "Spanish", "Estonian", "Basque", "Persian",
            "Finnish", "Fiji", "Faroese", "French", "Frisian", "Irish", "Scots Gaelic", "Galician",
            "Guarani", "Gujarati", "Hausa", "Hebrew", "Hindi", "Croatian", "Hungarian", "Armenian",
            "Interlingua", "Indonesian", "Interlingue", "Inupiak", "Icelandic", "Italian",
            "Inuktitut", "Japanese", "Javanese", "Georgian", "Kazakh", "Greenlandic", "Cambodian",
            "Kannada", "Korean", "Kashmiri", "Kurdish", "Kirghiz", "Latin", "Lingala", "Laothian",
            "Lithuanian", "Latvian", "Malagasy", "Maori", "Macedonian", "Malayalam", "Mongolian",
            "Moldavian", "Marathi", "Malay", "Maltese", "Burmese", "Nauru", "Nepali", "Dutch",
            "Norwegian", "Occitan", "Oromo", "Oriya", "Punjabi", "Polish", "Pashto", "Portuguese",
            "Quechua", "Rhaeto-Romance", "Kirundi", "Romanian", "Russian", "Kinyarwanda",
            "Sanskrit", "Sindhi", "Sangho", "Serbo-Croatian", "Sinhalese", "Slovak", "Slovenian",
            "Samoan", "Shona", "Somali", "Albanian", "Serbian", "Siswati", "Sesotho", "Sundanese",
            "Swedish", "Swahili", "Tamil", "Telugu", "Tajik", "Thai", "Tigrinya", "Turkmen",
            "Tagalog", "Setswana", "Tonga", "Turkish", "Tsonga", "Tatar", "Twi", "Uighur",
            "Ukrainian", "Urdu", "Uzbek", "Vietnamese", "Volapuk", "Wolof", "Xhosa", "Yiddish",
            "Yoruba", "Zhuang", "Chinese", "Zulu"
        };

        /// <summary>
        /// Indexed by the two frame rate bits of a playback time: 1 is 25 fps, 3 is 29.97 fps.
        /// </summary>
        public static readonly string[] ProgramChainFramerateNames = { "Illegal", "25fps", "Illegal", "30fps" };

        public static readonly VideoFramerate[] ProgramChainFramerates =
        {
            VideoFramerate.Unknown, VideoFramerate.Fps25, VideoFramerate.Unknown, VideoFramerate.Fps30
        };

        public static readonly string[] VideoBitrateNames = { "Variable Bitrate", "Constant Bitrate" };

        public static readonly string[] VideoCodingModeNames = { "MPEG-1", "MPEG-2", "Unknown", "Unknown" };

        public static readonly string[] VideoFilmNames = { "Camera", "Film" };

        public static readonly string[] VideoResolutionNtscNames = { "720x480", "704x480", "352x480", "352x240" };

        public static readonly string[] VideoResolutionPalNames = { "720x576", "704x576", "352x576", "352x288" };

        public static readonly string[] VideoStandardNames = { "NTSC", "PAL", "Unknown", "Unknown" };

        private static readonly string[] SubtitleAspectNames =
        {
            "Fullscreen", "Fullscreen-PanScan", "Letterbox", "PanScan", "Widescreen", "Widescreen-Letterbox"
        };

        /// <summary>
        /// The name of a two-letter language code, or the code itself when it is not in the table.
        /// </summary>
        public static string ConvertLanguageCodeToName(byte first, byte second)
        {
            string code = new string(new char[] { (char)first, (char)second }).ToLowerInvariant();
            int index = Array.IndexOf(LanguageCodes, code);
            return index == -1 ? code : LanguageNames[index];
        }

        public static string ConvertSubtitleAspectToName(SubtitleAspect value)
        {
            return SubtitleAspectNames[(int)value];
        }

        public static double ConvertVideoFramerateToValue(VideoFramerate value, bool dropFrames)
        {
            return DVDSwarm.Utility.ConvertVideoFramerateToValue(value, dropFrames);
        }

        /// <summary>
        /// The title set number of a path ending in VTS_nn_p.IFO or .VOB: "VTS_03_1.VOB" gives 3.
        /// The name is read from the end, whichever separator the path uses.
        /// </summary>
        public static int GetVideoTitleSetID(string filename)
        {
            return Convert.ToInt32(filename.Substring(filename.Length - 8, 2));
        }

        /// <summary>
        /// The part number of a path ending in VTS_nn_p.VOB: "VTS_03_1.VOB" gives 1, the menu part 0.
        /// </summary>
        public static int GetVideoTitleSetPartNumber(string filename)
        {
            return Convert.ToInt32(filename.Substring(filename.Length - 5, 1));
        }
    }
}
