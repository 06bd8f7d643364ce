/*
 * Holds the user's encoding and run options as one serializable object. Form1 reads it from and
 * writes it to an XML settings file with XmlSerializer, so the property initializers are the
 * defaults when no file exists, and any property absent from a saved file keeps its initializer.
 */
namespace DVDSwarm
{
    using System;
    using DVDSwarm.Tools.X264;

    /// <summary>
    /// The program's options, as the preferences dialog edits them and the main window keeps them
    /// in its settings file.
    /// </summary>
    [Serializable]
    public sealed class ConfigurationInfo
    {
        public int AudioDelay { get; set; }
        public bool AudioDynamicRangeCompression { get; set; } = true;
        public EncoderQualityOption AudioEncoderQualityOption { get; set; } = EncoderQualityOption.High;
        public AudioFormat AudioFormat { get; set; } = AudioFormat.Vorbis;
        /// <summary>
        /// RunJob muxes with MP4Box when this is Mpeg4 and with mkvmerge for any other value.
        /// </summary>
        public OutputContainerFormat ContainerFormat { get; set; } = OutputContainerFormat.Matroska;
        public CropMode Crop { get; set; } = CropMode.None;
        public bool DownmixAudio { get; set; } = true;
        public bool ExpandDvdTitles { get; set; } = true;
        public bool NormalizeAudio { get; set; } = true;
        /// <summary>
        /// Only honoured after an all-jobs run that ended without a cancel.
        /// </summary>
        public bool ShutdownAfterRun { get; set; }
        public bool SmallestFilesize { get; set; }
        public bool Throttle { get; set; } = true;
        /// <summary>
        /// RunJobList waits ThrottleSeconds × 10 slices of 100 ms between jobs; the default 2 gives
        /// 20 slices, and zero or less gives no pause.
        /// </summary>
        public int ThrottleSeconds { get; set; } = 2;
        public bool UncheckEmptyDvdPgcs { get; set; } = true;
        public bool UncheckNonEnglishAudioTracks { get; set; }
        public bool UncheckSubtitles { get; set; }
        public EncoderQualityOption VideoEncoderQualityOption { get; set; } = EncoderQualityOption.High;
        public bool WriteDvdChapterFiles { get; set; } = true;
        public EncoderEfficiency X264EncoderEfficiency { get; set; } = EncoderEfficiency.Medium;
    }
}
