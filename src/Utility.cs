namespace DVDSwarm
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using DVDSwarm.Dvd;
    using DVDSwarm.Tools;

    /// <summary>
    /// Provides a set of miscellaneous utility members.
    /// </summary>
    public static class Utility
    {
        #region Static Fields

        /// <summary>
        /// Provides a list of supported audio file extensions.
        /// </summary>
        public static string[] AudioFormatExtensions;

        /// <summary>
        /// Provides a list of supported audio formats.
        /// </summary>
        public static string[] AudioFormatNames;

        /// <summary>
        /// Provides a list of supported crop modes.
        /// </summary>
        public static string[] CropModeNames;

        /// <summary>
        /// Provides a list of supported encoder quality options.
        /// </summary>
        public static string[] EncoderQualityOptionNames;

        /// <summary>
        /// Provides a list of supported output container format file extensions.
        /// </summary>
        public static string[] OutputContainerFormatExtensions;

        /// <summary>
        /// Provides a list of supported output container formats.
        /// </summary>
        public static string[] OutputContainerFormatNames;
        
        /// <summary>
        /// Provides a list of supported audio dialog filters.
        /// </summary>
        public static string SupportedAudioDialogFilters;

        /// <summary>
        /// Provides a list of supported video dialog filters.
        /// </summary>
        public static string SupporteVideoDialogFilters;

        /// <summary>
        /// Provides a list of supported video frame aspect ratios.
        /// </summary>
        public static string[] VideoAspectRatioNames;

        /// <summary>
        /// Provides a list of supported video frame aspect ratio values.
        /// </summary>
        public static double[] VideoAspectRatioValues;

        /// <summary>
        /// Provides a list of supported video processing types.
        /// </summary>
        public static string[] VideoProcessingTypeNames;

        #endregion

        #region Static Methods

        /// <summary>
        /// Adds documented audio tracks sharing a base filename to the job.
        /// </summary>
        /// <param name="job">The job to which the audio tracks are to be added.</param>
        /// <param name="config">The configuration from which audio track settings are to be initialized.</param>
        /// <param name="files">The audio track files with which to initialize the audio track list.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="config"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="files"/> is null.</para>
        /// </exception>
        public static void AddAudioTracks(JobInfo job, ConfigurationInfo config, string[] files)
        {
            /* Validate Argument(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            if (files == null)
            {
                throw new ArgumentNullException("files");
            }

            /* Process Files */
            for (int counter = 0; counter < files.Length; counter++)
            {
                /* Prevent Duplicate File Names */
                if (!job.ContainsAudioTrack(files[counter]) && new FileInfo(files[counter]).Length > 0)
                {
                    /* Create Audio Info */
                    AudioTrackInfo audio = new AudioTrackInfo();
                    audio.Downmix = config.DownmixAudio;
                    audio.DynamicRangeCompression = config.AudioDynamicRangeCompression;
                    audio.Filename = files[counter];
                    audio.Normalize = config.NormalizeAudio;
                    audio.OutputFormat = config.AudioFormat;

                    /* Extract Audio Delay From Filename */
                    string filename = files[counter].ToUpperInvariant();
                    // The filename was upper-cased first, so "delay" and "ms" match in any case.
                    // The whole path is searched, so "DELAY" in a directory name also matches.
                    int delayStart = filename.IndexOf("DELAY");

                    if (delayStart != -1)
                    {
                        // The search for "MS" starts at "DELAY", so an "MS" earlier in the path is
                        // never taken as the end of the delay.
                        int delayEnd = filename.IndexOf("MS", delayStart);

                        if (delayEnd != -1)
                        {
                            // The digits start six characters after "DELAY", which skips the word
                            // and one separator. Example: "TRACK DELAY -120MS.AC3" yields "-120",
                            // so Delay is -120. Anything other than an integer between the
                            // separator and "MS" makes Convert.ToInt32 throw a FormatException,
                            // and a filename with "MS" right after "DELAY" throws an
                            // ArgumentOutOfRangeException.
                            audio.Delay = Convert.ToInt32(filename.Substring(delayStart + 6, delayEnd - delayStart - 6));
                        }
                    }

                    /* Add Audio Track */
                    if (audio.Filename.Length > 0)
                    {
                        job.AudioTracks.Add(audio);
                    }
                }
            }
        }

        /// <summary>
        /// Computes cropped video resolution.
        /// </summary>
        /// <param name="width">The reference specifying the width.</param>
        /// <param name="height">The reference specifying the height.</param>
        /// <param name="aspectRatio">The source video aspect ratio value.</param>
        /// <param name="cropAspectRatio">The crop video aspect ratio value.</param>
        /// <param name="modulus">The modulus.</param>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="width"/> is less than 120.</para>
        /// <para>-or-</para>
        /// <para><paramref name="height"/> is less than 120.</para>
        /// </exception>
        public static void ComputeCroppedVideoResolution(
            ref int width,
            ref int height,
            VideoAspectRatio aspectRatio,
            VideoAspectRatio cropAspectRatio,
            int modulus)
        {
            /* Validate Argument(s) */
            if (width < 120)
            {
                throw new ArgumentException("width is less than 120.");
            }

            if (height < 120)
            {
                throw new ArgumentException("height is less than 120.");
            }
            
            /* Convert Source Aspect Ratio to Floating Point Number */
            double aspect = ConvertVideoAspectRatioToValue(aspectRatio);
            double crop = ConvertVideoAspectRatioToValue(cropAspectRatio);

            /* Skip Square And Unchanged Aspect Ratios */
            if (crop == 1 || crop == aspect)
            {
                return;
            }

            if (crop < aspect)
            {
                // The crop is narrower than the source, so the width is cut to height times crop,
                // rounded up to a multiple of modulus. Example: 480 tall at 1.33 with modulus 16
                // gives 638.4 / 16 = 39.9, which rounds up to 40, so the width is 640.
                width = Convert.ToInt32(Math.Ceiling(height * crop / modulus) * modulus);
            }

            if (crop > aspect)
            {
                // The crop is wider than the source, so the height is cut to width over crop,
                // rounded up to a multiple of modulus. Example: 864 wide at 2.35 with modulus 16
                // gives 367.66 / 16 = 22.98, which rounds up to 23, so the height is 368. A
                // modulus of zero gives an infinite or NaN value and Convert.ToInt32 throws.
                height = Convert.ToInt32(Math.Ceiling(width / crop / modulus) * modulus);
            }
        }

        /// <summary>
        /// Computes the cropped video resolution.
        /// </summary>
        /// <param name="job">The job to read attributes from.</param>
        /// <param name="height">The reference specifying the height.</param>
        /// <param name="width">The reference specifying the width.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// </exception>
        public static void ComputeJobCroppedVideoResolution(JobInfo job, ref int height, ref int width)
        {
            /* Validate Arguments(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }
            
            /* Retrieve Resolutions */
            height = job.ResizeHeight;
            width = job.ResizeWidth;

            /* Compute Cropped Resolution */
            if (height > 0 && width > 0)
            {
                // Width and height are passed in that order here even though this method's
                // parameters are height then width.
                ComputeCroppedVideoResolution(ref width, ref height, job.DisplayAspectRatio, job.CropAspectRatio, 16);
            }
        }

        /// <summary>
        /// Computes the video frame rate, output frame rate and output frame count values.
        /// </summary>
        /// <param name="job">The job to read attributes from and write attributes to.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// </exception>
        public static void ComputeVideoProcessing(JobInfo job)
        {
            /* Validate Arguments(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            /* Initialize Processing */
            job.Processing = VideoProcessingType.None;

            /* Detect Video Processing Mode For NTSC Video */
            if (job.VideoType == VideoType.NtscVideo)
            {
                job.Processing = VideoProcessingType.NtscDeinterlace;

                if (job.FrameType == VideoFrameType.Progressive)
                {
                    // Progressive NTSC is only treated as hybrid video for titles of an hour or
                    // less.
                    if (job.Duration.TotalMinutes <= 60)
                    {
                        job.Processing = VideoProcessingType.NtscHybridVideo;
                    }
                }

                // This test runs after the progressive test, so a long title or a source over 3
                // GiB is always set to IVTC, even when it is progressive.
                if (job.Duration.TotalMinutes > 60 || job.FileLength > 3221225472) // 3 GiB
                {
                    job.Processing = VideoProcessingType.NtscIvtc;
                }
            }

            /* Detect Video Processing Mode For NTSC Hybrid Film */
            if (job.VideoType == VideoType.NtscHybridFilm)
            {
                job.Processing = VideoProcessingType.NtscHybridFilm;

                if (job.IsAnimation)
                {
                    job.Processing = VideoProcessingType.NtscHybridFilmAnime;
                }
            }

            /* Detect Video Processing Mode For NTSC Hybrid Video */
            if (job.VideoType == VideoType.NtscHybridVideo)
            {
                job.Processing = VideoProcessingType.NtscHybridVideo;

                if (job.IsAnimation)
                {
                    job.Processing = VideoProcessingType.NtscHybridVideoAnime;
                }
            }

            /* Detect Video Processing Mode For NTSC Film */
            if (job.VideoType == VideoType.NtscFilm)
            {
                job.Processing = VideoProcessingType.NtscIvtc;

                if (job.IsAnimation)
                {
                    job.Processing = VideoProcessingType.NtscIvtcAnime;
                }
            }

            /* Detect Video Processing Mode For PAL Video */
            if (job.VideoType == VideoType.PalVideo)
            {
                job.Processing = VideoProcessingType.Pal;

                if (job.FrameType == VideoFrameType.Progressive)
                {
                    job.Processing = VideoProcessingType.PalFilm;
                }
            }

            /* Choose Video Processing */
            VideoProcessingType processing = job.Processing;

            if (job.ProcessingOverrideEnabled)
            {
                processing = job.ProcessingOverride;
            }

            /* Set Video Output Frame Rate */
            job.OutputFramerate = job.Framerate;

            if (processing == VideoProcessingType.None)
            {
                job.OutputFramerate = job.Framerate;
            }

            if (processing == VideoProcessingType.NtscHybridFilm
                || processing == VideoProcessingType.NtscHybridFilmAnime
                || processing == VideoProcessingType.NtscIvtc
                || processing == VideoProcessingType.NtscIvtcAnime
                || processing == VideoProcessingType.PalFilm)
            {
                job.OutputFramerate = VideoFramerate.Fps24;
            }

            if (processing == VideoProcessingType.Pal)
            {
                job.OutputFramerate = VideoFramerate.Fps25;
            }

            // PAL to NTSC conversion produces 29.97 fps as well.
            if (processing == VideoProcessingType.NtscDeinterlace
                || processing == VideoProcessingType.NtscHybridVideo
                || processing == VideoProcessingType.NtscHybridVideoAnime
                || processing == VideoProcessingType.PalToNtsc)
            {
                job.OutputFramerate = VideoFramerate.Fps30;
            }

            /* Set Video Output Frame Count */
            job.OutputFrameCount = job.FrameCount;

            if (job.Framerate != job.OutputFramerate)
            {
                // The frame count is scaled by the ratio of the two rates. Example: 43,157 frames
                // at 29.97 going to 23.976 gives 43,157 × 0.8 = 34,525.6, which rounds up to
                // 34,526.
                job.OutputFrameCount = Convert.ToInt32(Math.Ceiling(job.FrameCount *
                    (ConvertVideoFramerateToValue(job.OutputFramerate, true) /
                    ConvertVideoFramerateToValue(job.Framerate, true))));
            }

            /* Set Start Timecode */
            job.TrimOutputStartTimecode = new SmpteTimecode(job.TrimStartTimecode);
            // The trim timecodes are copied before conversion, so the source trim values stay in
            // the source frame rate.
            job.TrimOutputStartTimecode.ConvertFramerate(job.OutputFramerate);

            /* Set End Timecode */
            job.TrimOutputEndTimecode = new SmpteTimecode(job.TrimEndTimecode);
            job.TrimOutputEndTimecode.ConvertFramerate(job.OutputFramerate);
        }

        /// <summary>
        /// Computes the video resize values.
        /// </summary>
        /// <param name="job">The job to read attributes from and write attributes to.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// </exception>
        public static void ComputeVideoResizeValues(JobInfo job)
        {
            /* Validate Arguments(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            /* Set NTSC Video Resize */
            if (job.VideoType == VideoType.NtscFilm
                || job.VideoType == VideoType.NtscHybridFilm
                || job.VideoType == VideoType.NtscHybridVideo
                || job.VideoType == VideoType.NtscVideo
            )
            {
                // NTSC 4:3 sources are resized to 720x544 and 16:9 sources to 864x480. Other
                // aspect ratios leave the resize values unchanged.
                if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_33)
                {
                    job.ResizeHeight = 544;
                    job.ResizeWidth = 720;
                }

                if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_78)
                {
                    job.ResizeHeight = 480;
                    job.ResizeWidth = 864;
                }
            }

            /* Set PAL Video Resize */
            if (job.VideoType == VideoType.PalVideo)
            {
                // PAL 4:3 sources are resized to 768x576 and 16:9 sources to 1024x576.
                if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_33)
                {
                    job.ResizeHeight = 576;
                    job.ResizeWidth = 768;
                }

                if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_78)
                {
                    job.ResizeHeight = 576;
                    job.ResizeWidth = 1024;
                }
            }
        }

        /// <summary>
        /// Converts a filename extension to a <see cref="DVDSwarm.AudioFormat"/> member.
        /// </summary>
        /// <param name="value">The filename whose extension is to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.AudioFormat"/> member corresponding to the specified extension.
        /// </returns>
        public static AudioFormat ConvertAudioFormatFromExtension(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            /* Extract Extension */
            value = Path.GetExtension(value).ToUpperInvariant();

            // Both sides are upper-cased, so ".AC3" and ".ac3" match. Path.GetExtension keeps the
            // leading dot, which the table also has.
            for (int counter = 0; counter < AudioFormatExtensions.Length; counter++)
            {
                /* Match Extension */
                if (AudioFormatExtensions[counter].ToUpperInvariant() == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched extension falls back to index 0, which the table in the static
            // constructor maps to the first name, "Unknown". The cast assumes the enum members
            // follow the same order as AudioFormatExtensions.
            return (AudioFormat)index;
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.AudioFormat"/> member.
        /// </summary>
        /// <param name="value">The name to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.AudioFormat"/> member corresponding to the specified name.
        /// </returns>
        public static AudioFormat ConvertAudioFormatFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            for (int counter = 0; counter < AudioFormatNames.Length; counter++)
            {
                /* Match Name */
                if (AudioFormatNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0. The match is case-sensitive.
            return (AudioFormat)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.AudioFormat"/> member to an extension string.
        /// </summary>
        /// <param name="value">The audio format member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.AudioFormat"/> member value, expressed as the corresponding extension.
        /// </returns>
        public static string ConvertAudioFormatToExtension(AudioFormat value)
        {
            // This indexes the table by enum value, so the AudioFormat order must match the static
            // arrays. An out-of-range value throws IndexOutOfRangeException.
            return AudioFormatExtensions[(int)value];
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.AudioFormat"/> member to a name.
        /// </summary>
        /// <param name="value">The audio format member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.AudioFormat"/> member value, expressed as the corresponding name.
        /// </returns>
        public static string ConvertAudioFormatToName(AudioFormat value)
        {
            return AudioFormatNames[(int)value];
        }

        /// <summary>
        /// Converts the values of a array of <see cref="DVDSwarm.AudioFormat"/> members to an array of names.
        /// </summary>
        /// <param name="value">The array of audio format member whose value is to be converted.</param>
        /// <returns>
        /// An array of strings representing the specified array of <see cref="DVDSwarm.AudioFormat"/> member value, expressed as the corresponding names.
        /// </returns>
        public static string[] ConvertAudioFormatToNames(AudioFormat[] value)
        {
            string[] result = new string[value.Length];

            for (int counter = 0; counter < value.Length; counter++)
            {
                // A null array throws a NullReferenceException before the loop.
                result[counter] = AudioFormatNames[(int)value[counter]];
            }

            return result;
        }

        /// <summary>
        /// Converts a string to a array of bytes.
        /// </summary>
        /// <param name="value">The string to be converted.</param>
        /// <returns>An array of bytes converted from the string.</returns>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="value"/> length must be a mulitple of two.</para>
        /// </exception>
        public static byte[] ConvertBinHexStringToBytes(string value)
        {
            /* Return Empty String(s) */
            if (string.IsNullOrEmpty(value))
            {
                // An empty input returns null, not an empty array.
                return null;
            }

            /* Validate Length */
            if ((value.Length & 1) != 0)
            {
                throw new ArgumentException("value length must be a mulitple of two.");
            }

            /* Initialize Value(s) */
            byte[] result = new byte[value.Length / 2];

            /* Convert String */
            for (int counter = 0; counter < result.Length; counter++)
            {
                // A pair that is not hexadecimal makes Convert.ToByte throw a FormatException.
                result[counter] = Convert.ToByte(value.Substring(counter * 2, 2), 16);
            }

            return result;
        }

        /// <summary>
        /// Converts an array of bytes to a string representation.
        /// </summary>
        /// <param name="value">The array of bytes whose value is to be converted.</param>
        /// <returns>A string representing the speciifed array bytes.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="value"/> is null.</exception>
        public static string ConvertBytesToString(byte[] value)
        {
            /* Validate Argument(s) */
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            /* Return Empty String(s) */
            if (value.Length == 0)
            {
                return string.Empty;
            }

            /* Convert Bytes */
            StringBuilder result = new StringBuilder();

            for (int counter = 0; counter < value.Length; counter++)
            {
                // "X2" gives two upper-case digits with zero padding. Example: 10 becomes "0A".
                result.Append(value[counter].ToString("X2", CultureInfo.InvariantCulture));
            }

            /* Return Value */
            return result.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.CropMode"/> member.
        /// </summary>
        /// <param name="value">The name to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.CropMode"/> member corresponding to the specified name.
        /// </returns>
        public static CropMode ConvertCropModeFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            for (int counter = 0; counter < CropModeNames.Length; counter++)
            {
                /* Match Name */
                if (CropModeNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0, which is the first entry of CropModeNames.
            return (CropMode)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.CropMode"/> member to a name.
        /// </summary>
        /// <param name="value">The crop mode member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.CropMode"/> member value, expressed as the corresponding name.
        /// </returns>
        public static string ConvertCropModeToName(CropMode value)
        {
            return CropModeNames[(int)value];
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.EncoderQualityOption"/> member.
        /// </summary>
        /// <param name="value">The name to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.EncoderQualityOption"/> member corresponding to the specified name.
        /// </returns>
        public static EncoderQualityOption ConvertEncoderQualityOptionFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            for (int counter = 0; counter < EncoderQualityOptionNames.Length; counter++)
            {
                /* Match Name */
                if (EncoderQualityOptionNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0, the first quality option.
            return (EncoderQualityOption)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.EncoderQualityOption"/> member to a name.
        /// </summary>
        /// <param name="value">The encoder quality option member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.EncoderQualityOption"/> member value, expressed as the corresponding name.
        /// </returns>
        public static string ConvertEncoderQualityOptionToName(EncoderQualityOption value)
        {
            return EncoderQualityOptionNames[(int)value];
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.OutputContainerFormat"/> member.
        /// </summary>
        /// <param name="value">The name to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.OutputContainerFormat"/> member corresponding to the specified name.
        /// </returns>
        public static OutputContainerFormat ConvertOutputContainerFormatFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            for (int counter = 0; counter < OutputContainerFormatNames.Length; counter++)
            {
                /* Match Name */
                if (OutputContainerFormatNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0, which the table names "None".
            return (OutputContainerFormat)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.OutputContainerFormat"/> member to an extension string.
        /// </summary>
        /// <param name="value">The output container format member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.OutputContainerFormat"/> member value, expressed as the corresponding extension.
        /// </returns>
        public static string ConvertOutputContainerFormatToExtension(OutputContainerFormat value)
        {
            return OutputContainerFormatExtensions[(int)value];
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.OutputContainerFormat"/> member to a name.
        /// </summary>
        /// <param name="value">The output container format member whose value is to be converted.</param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.OutputContainerFormat"/> member value, expressed as the corresponding name.
        /// </returns>
        public static string ConvertOutputContainerFormatToName(OutputContainerFormat value)
        {
            return OutputContainerFormatNames[(int)value];
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.VideoAspectRatio"/> member.
        /// </summary>
        /// <param name="value">The name to be converted.</param>
        /// <returns>
        /// The <see cref="DVDSwarm.VideoAspectRatio"/> member corresponding to the specified name.
        /// </returns>
        public static VideoAspectRatio ConvertVideoAspectRatioFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            // The loop bound comes from the values array but indexes the names array. Both have 24
            // entries.
            for (int counter = 0; counter < VideoAspectRatioValues.Length; counter++)
            {
                /* Match Name */
                if (VideoAspectRatioNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0, "Unknown".
            return (VideoAspectRatio)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.VideoAspectRatio"/> member to a name.
        /// </summary>
        /// <param name="value">
        /// The video aspect ratio member whose value is to be converted.
        /// </param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.VideoAspectRatio"/> member value,
        /// expressed as the corresponding name.
        /// </returns>
        public static string ConvertVideoAspectRatioToName(VideoAspectRatio value)
        {
            return VideoAspectRatioNames[(int)value];
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.VideoAspectRatio"/> member to a double precision floating
        /// point number.
        /// </summary>
        /// <param name="value">
        /// The video aspect ratio member whose value is to be converted.
        /// </param>
        /// <returns>
        /// A double precision floating point number representing the specified <see cref="DVDSwarm.VideoAspectRatio"/>
        /// member valued.
        /// </returns>
        public static double ConvertVideoAspectRatioToValue(VideoAspectRatio value)
        {
            // The result is 0 for Unknown, which makes crop computations divide by zero.
            return VideoAspectRatioValues[(int)value];
        }

        /// <summary>
        /// Converts a double precision floating point numberto a <see cref="DVDSwarm.VideoFramerate"/> member.
        /// </summary>
        /// <param name="value">
        /// The double precision floating point number whose value is to be converted.
        /// </param>
        /// <returns>A <see cref="DVDSwarm.VideoFramerate"/> member representing the specified number.</returns>
        public static VideoFramerate ConvertVideoFramerateFromValue(double value)
        {
            VideoFramerate result = VideoFramerate.Unknown;

            // Ranges accept both exact and 1001-divided rates. Example: 23.976 maps to Fps24. PAL
            // rates must match exactly, and anything else returns Unknown.
            if (value > 23.9 && value <= 24)
            {
                result = VideoFramerate.Fps24;
            }

            if (value == 25)
            {
                result = VideoFramerate.Fps25;
            }

            if (value > 29.9 && value <= 30)
            {
                result = VideoFramerate.Fps30;
            }

            if (value == 50)
            {
                result = VideoFramerate.Fps50;
            }

            if (value > 59.9 && value <= 60)
            {
                result = VideoFramerate.Fps60;
            }

            if (value > 119.8 && value <= 120)
            {
                result = VideoFramerate.Fps120;
            }

            return result;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.VideoFramerate"/> member to a double precision floating
        /// point number.
        /// </summary>
        /// <param name="value">
        /// The video frame rate member whose value is to be converted.
        /// </param>
        /// <returns>
        /// A double precision floating point number representing the specified
        /// <see cref="DVDSwarm.VideoFramerate"/> member value.
        /// </returns>
        public static double ConvertVideoFramerateToValue(VideoFramerate value, bool dropFrames)
        {
            double result = 0;

            // When dropFrames is true, the NTSC-family rates are the nominal rate times 1000/1001.
            // Example: 24 × 1000 / 1001 = 23.976.
            if (value == VideoFramerate.Fps24)
            {
                if (dropFrames)
                {
                    result = 23.976023976023978;
                }
                else
                {
                    result = 24;
                }
            }

            if (value == VideoFramerate.Fps25)
            {
                result = 25;
            }

            if (value == VideoFramerate.Fps30)
            {
                if (dropFrames)
                {
                    result = 29.97002997002997;
                }
                else
                {
                    result = 30;
                }
            }

            if (value == VideoFramerate.Fps50)
            {
                result = 50;
            }

            if (value == VideoFramerate.Fps60)
            {
                if (dropFrames)
                {
                    result = 59.94005994005994;
                }
                else
                {
                    result = 60;
                }
            }

            if (value == VideoFramerate.Fps120)
            {
                if (dropFrames)
                {
                    result = 119.88011988011988;
                }
                else
                {
                    result = 120;
                }
            }

            // A member with no branch, such as Unknown, returns 0.
            return result;
        }

        /// <summary>
        /// Converts a name to a <see cref="DVDSwarm.VideoProcessingType"/> member.
        /// </summary>
        /// <param name="value">
        /// The name to be converted.
        /// </param>
        /// <returns>
        /// The <see cref="DVDSwarm.VideoProcessingType"/> member corresponding to the specified name.
        /// </returns>
        public static VideoProcessingType ConvertVideoProcessingTypeFromName(string value)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int index = 0;

            for (int counter = 0; counter < VideoProcessingTypeNames.Length; counter++)
            {
                /* Match Name */
                if (VideoProcessingTypeNames[counter] == value)
                {
                    index = counter;
                    break;
                }
            }

            // An unmatched name returns member 0, "None".
            return (VideoProcessingType)index;
        }

        /// <summary>
        /// Converts the value of a <see cref="DVDSwarm.VideoProcessingType"/> member to a name.
        /// </summary>
        /// <param name="value">
        /// The video processing type member whose value is to be converted.
        /// </param>
        /// <returns>
        /// A string representing the specified <see cref="DVDSwarm.VideoProcessingType"/> member value,
        /// expressed as the corresponding name.
        /// </returns>
        public static string ConvertVideoProcessingTypeToName(VideoProcessingType value)
        {
            return VideoProcessingTypeNames[(int)value];
        }

        /// <summary>
        /// Formats a length.
        /// </summary>
        /// <param name="value">The value representing a length.</param>
        /// <param name="showFraction">Determines whether or not to show fractional component of output.</param>
        /// <returns>A string representing the specified length.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>value must be zero or greater.</para>
        /// </exception>
        public static string FormatLength(int value, bool showFraction)
        {
            /* Validate Argument(s) */
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("value must be zero or greater.");
            }

            // The long overload repeats the negative check, so this check only gives the same
            // message earlier.
            return FormatLength(Convert.ToInt64(value), showFraction);
        }

        /// <summary>
        /// Formats a length.
        /// </summary>
        /// <param name="value">The value representing a length.</param>
        /// <param name="showFraction">Determines whether or not to show fractional component of output.</param>
        /// <returns>A string representing the specified length.</returns>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <para>value must be zero or greater.</para>
        /// </exception>
        public static string FormatLength(long value, bool showFraction)
        {
            /* Validate Argument(s) */
            if (value < 0)
            {
                throw new ArgumentOutOfRangeException("value must be zero or greater.");
            }

            /* Initialize Value(s) */
            string result = string.Empty;
            string format = string.Empty;

            if (showFraction)
            {
                format = "F3";
            }
            else
            {
                format = "F0";
            }

            /* <1 KB */
            if (value < 1024)
            {
                // The fraction-digit formats use the current culture, so the decimal separator
                // follows the user's locale.
                result = value.ToString() + " B";
            }

            /* >= 1 KB && < 1 MB */
            if (value >= 1024 && value < 1048576)
            {
                result = (value / 1024.0).ToString(format) + " KB";
            }

            /* >= 1 MB && < 1 GB */
            if (value >= 1048576 && value < 1073741824)
            {
                result = (value / 1048576.0).ToString(format) + " MB";
            }

            /* >= 1 GB && < 1 TB */
            if (value >= 1073741824 && value < 1099511627776)
            {
                result = (value / 1073741824.0).ToString(format) + " GB";
            }

            /* >= 1 TB && < 1 PB */
            if (value >= 1099511627776 && value < 1125899906842624)
            {
                result = (value / 1099511627776.0).ToString(format) + " TB";
            }

            /* >= 1 PB */
            if (value >= 1125899906842624)
            {
                result = (value / 1125899906842624.0).ToString(format) + " PB";
            }

            return result;
        }
        
        /// <summary>
        /// Returns the compatible output audio formats for a given source audio format and container format.
        /// </summary>
        /// <param name="source">
        /// The source audio formatto get compatible output audio formats for.
        /// </param>
        /// <param name="package">
        /// The output container format to get compatible output audio formats for.
        /// </param>
        /// <returns>
        /// An array of <see cref="AudioFormat"/> values representing the compatible output audio
        /// formats for the source audio format and output container format.
        /// </returns>
        public static AudioFormat[] GetSupportedAudioOutputFormats(AudioFormat source, OutputContainerFormat package)
        {
            // A combination that is not listed returns an empty array, never null.
            AudioFormat[] formats = new AudioFormat[0];

            /* AAC MPEG-4, Matroska Output Format */
            if (source == AudioFormat.Aac)
            {
                if (package == OutputContainerFormat.Matroska || package == OutputContainerFormat.Mpeg4)
                {
                    formats = new AudioFormat[] { AudioFormat.Aac };
                }
            }

            /* AC3 Passthrough Output Format */
            if (source == AudioFormat.Ac3)
            {
                if (package == OutputContainerFormat.Matroska)
                {
                    formats = new AudioFormat[]
                    {
                        AudioFormat.Aac,
                        AudioFormat.Ac3,
                        AudioFormat.Flac,
                        AudioFormat.Vorbis,
                        AudioFormat.Wav
                    };
                }

                if (package == OutputContainerFormat.Mpeg4)
                {
                    formats = new AudioFormat[] { AudioFormat.Aac, AudioFormat.Ac3 };
                }

                if (package == OutputContainerFormat.None)
                {
                    formats = new AudioFormat[]
                    {
                        AudioFormat.Aac, AudioFormat.Flac, AudioFormat.Vorbis, AudioFormat.Wav
                    };
                }
            }

            /* DTS Passthrough Output Format */
            if (source == AudioFormat.Dts)
            {
                if (package == OutputContainerFormat.Matroska)
                {
                    formats = new AudioFormat[]
                    {
                        AudioFormat.Aac,
                        AudioFormat.Dts,
                        AudioFormat.Flac,
                        AudioFormat.Vorbis,
                        AudioFormat.Wav
                    };
                }

                if (package == OutputContainerFormat.Mpeg4)
                {
                    formats = new AudioFormat[] { AudioFormat.Aac };
                }

                if (package == OutputContainerFormat.None)
                {
                    formats = new AudioFormat[]
                    {
                        AudioFormat.Aac, AudioFormat.Flac, AudioFormat.Vorbis, AudioFormat.Wav
                    };
                }
            }

            /* FLAC Matroska Output Format */
            if (source == AudioFormat.Flac)
            {
                if (package == OutputContainerFormat.Matroska)
                {
                    formats = new AudioFormat[] { AudioFormat.Flac };
                }
            }

            /* Vorbis Matroska Output Format */
            if (source == AudioFormat.Vorbis)
            {
                if (package == OutputContainerFormat.Matroska)
                {
                    formats = new AudioFormat[] { AudioFormat.Vorbis };
                }
            }

            /* WAV Output Format */
            if (source == AudioFormat.Wav)
            {
                if (package == OutputContainerFormat.Matroska)
                {
                    formats = new AudioFormat[]
                    {
                        AudioFormat.Aac, AudioFormat.Flac, AudioFormat.Vorbis, AudioFormat.Wav
                    };
                }

                if (package == OutputContainerFormat.Mpeg4)
                {
                    formats = new AudioFormat[] { AudioFormat.Aac };
                }

                if (package == OutputContainerFormat.None)
                {
                    formats = new AudioFormat[] { AudioFormat.Aac, AudioFormat.Flac, AudioFormat.Vorbis };
                }
            }

            return formats;
        }

        /// <summary>
        /// Returns the index of the first found occurance of an output filename by job within an output
        /// filename array.
        /// </summary>
        /// <param name="sourceFilename">The source filename by which to search.</param>
        /// <param name="baseFilename">The output filename to search for.</param>
        /// <param name="jobs">The list of jobs to search.</param>
        /// <returns>
        /// The index of the first found occurance of the output filename within the specified
        /// array, or -1 if no output filename exists.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="sourceFilename"/> is null or empty.</para>
        /// <para>-or-</para>
        /// <para><paramref name="baseFilename"/> is null or empty.</para>
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="jobs"/> is null.</para>
        /// </exception>
        public static int IndexOfJobOutputFilename(string sourceFilename, string baseFilename, List<JobInfo> jobs)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(sourceFilename))
            {
                throw new ArgumentException("sourceFilename is null or empty.");
            }

            if (string.IsNullOrEmpty(baseFilename))
            {
                throw new ArgumentException("baseFilename is null or empty.");
            }

            if (jobs == null)
            {
                throw new ArgumentNullException("jobs");
            }

            /* Initialize Value(s) */
            int result = -1;

            /* Search For Filename */
            for (int counter = 0; counter < jobs.Count; counter++)
            {
                // Jobs match on directory plus base name, so two sources in one folder that share
                // a base name clash even if their extensions differ. The comparison is
                // case-sensitive.
                if (Path.GetDirectoryName(jobs[counter].SourceFilename) + "\\" + jobs[counter].BaseFilename ==
                    Path.GetDirectoryName(sourceFilename) + "\\" + baseFilename)
                {
                    result = counter;
                    break;
                }
            }

            /* Return Result */
            return result;
        }

        /// <summary>
        /// Returns the index of the first found occurance of a source filename within a jobs list.
        /// </summary>
        /// <param name="filename">The source filename to search for.</param>
        /// <param name="jobs">The list of jobs to search.</param>
        /// <returns>
        /// The index of the first found occurance of the source filename within the specified jobs
        /// list, or -1 if the source filename does not exists within the list.
        /// </returns>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="filename"/> is null or empty.</para>
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="jobs"/> is null.</para>
        /// </exception>
        public static int IndexOfJobSourceFilename(string filename, List<JobInfo> jobs)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("filename is null or empty.");
            }

            if (jobs == null)
            {
                throw new ArgumentNullException("jobs");
            }

            /* Initialize Value(s) */
            int result = -1;

            /* Search For Filename */
            for (int counter = 0; counter < jobs.Count; counter++)
            {
                // The match is exact and case-sensitive, so the same path in different case is not
                // found.
                if (jobs[counter].SourceFilename == filename)
                {
                    result = counter;
                    break;
                }
            }

            /* Return Result */
            return result;
        }

        /// <summary>
        /// Determines if Avisynth is installed.
        /// </summary>
        /// <returns>True if Avisynth is installed, otherwise false.</returns>
        public static bool IsAvisynthInstalled()
        {
            bool result = false;

            // Both the DLL in the system directory and the registry key must be present.
            if (File.Exists(Environment.SystemDirectory + "\\avisynth.dll") &&
                Registry.LocalMachine.OpenSubKey("Software\\AviSynth") != null)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Loads optional audio track files that reside in the source video file directory.
        /// </summary>
        /// <param name="job">The job to which the audio tracks are to be added.</param>
        /// <param name="config">The configuration from which audio track settings are to be initialized.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="config"/> is null.</para>
        /// </exception>
        public static void LoadAudioTracks(JobInfo job, ConfigurationInfo config)
        {
            /* Validate Arguments(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            /* Clear Audio Tracks */
            job.AudioTracks.Clear();

            /* Check All AC3 & DTS Files */
            string baseFilename = string.Empty;

            /* Strip Source Filename Filters */
            if (Path.GetFileNameWithoutExtension(job.SourceFilename).IndexOf(' ') > -1)
            {
                baseFilename = Path.GetFileNameWithoutExtension(job.SourceFilename)
                    .Substring(0, Path.GetFileNameWithoutExtension(job.SourceFilename).IndexOf(' '));
            }
            else
            {
                baseFilename = Path.GetFileNameWithoutExtension(job.SourceFilename);
            }

            /* Load Audio Track Filenames */
            List<string> audioFiles = new List<string>();
            // The search pattern is the base name followed by a wildcard, so it also picks up
            // unrelated files that begin with the same prefix.
            audioFiles.AddRange(Directory.GetFiles(Path.GetDirectoryName(job.SourceFilename), baseFilename + "*.ac3",
                SearchOption.TopDirectoryOnly));
            audioFiles.AddRange(Directory.GetFiles(Path.GetDirectoryName(job.SourceFilename), baseFilename + "*.dts",
                SearchOption.TopDirectoryOnly));

            /* Process Files */
            for (int counter = 0; counter < audioFiles.Count; counter++)
            {
                /* Prevent Duplicate File Names */
                if (!job.ContainsAudioTrack(audioFiles[counter]) && new FileInfo(audioFiles[counter]).Length > 0)
                {
                    /* Create Audio Info */
                    AudioTrackInfo audio = new AudioTrackInfo();
                    audio.Downmix = config.DownmixAudio;
                    audio.DynamicRangeCompression = config.AudioDynamicRangeCompression;
                    audio.Filename = audioFiles[counter];
                    audio.Normalize = config.NormalizeAudio;
                    audio.OutputFormat = config.AudioFormat;

                    /* Extract Audio Delay From Filename */
                    string filename = audioFiles[counter].ToUpperInvariant();
                    int delayStart = filename.IndexOf("DELAY");

                    if (delayStart != -1)
                    {
                        int delayEnd = filename.IndexOf("MS", delayStart);

                        if (delayEnd != -1)
                        {
                            // This parses the delay the same way as AddAudioTracks, with the same
                            // six-character offset and the same exceptions on bad text.
                            audio.Delay = Convert.ToInt32(filename.Substring(delayStart + 6, delayEnd - delayStart - 6));
                        }
                    }

                    /* Add Audio Track */
                    if (audio.Filename.Length > 0)
                    {
                        job.AudioTracks.Add(audio);
                    }
                }
            }
        }

        /// <summary>
        /// Returns either the singular or pural version of a string based on a specified count.
        /// </summary>
        /// <param name="singular">The singular version of a string.</param>
        /// <param name="plural">The plural version of a string.</param>
        /// <param name="count">The count of items represented by this descriptor.</param>
        /// <returns>A string representing the singular or plural version of a string.</returns>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="singular"/> is null or empty.</para>
        /// <para>-or-</para>
        /// <para><paramref name="plural"/> is null or empty.</para>
        /// </exception>
        public static string Pluralize(string singular, string plural, int count)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(singular))
            {
                throw new ArgumentException("singular is null or empty.");
            }

            if (string.IsNullOrEmpty(plural))
            {
                throw new ArgumentException("plural is null or empty.");
            }

            // Only exactly 1 uses the singular. Zero and negative counts use the plural.
            if (count == 1)
            {
                return singular;
            }

            return plural;
        }

        /// <summary>
        /// Indexes a video file and copies required meta data into the <see cref="DVDSwarm.JobInfo"/> class.
        /// </summary>
        /// <param name="filename">The file to be previewed.</param>
        /// <param name="job">The job object to copy meta data to.</param>
        /// <param name="config">The configuration object to copy defaults from.</param>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="filename"/> is null or empty.</para>
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="config"/> is null.</para>
        /// </exception>
        public static void PreviewIndexVideo(string filename, JobInfo job, ConfigurationInfo config)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("filename is null or empty.");
            }

            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (config == null)
            {
                throw new ArgumentNullException("config");
            }

            /* Set Source Filename */
            job.SourceFilename = filename;
            job.BaseFilename = Path.GetFileNameWithoutExtension(job.SourceFilename);

            /* Index Video */
            DgindexBackgroundWorker dgindex = new DgindexBackgroundWorker(Application.StartupPath + "\\Tools\\DGIndex.exe", job.SourceFilename, true);
            dgindex.Start();
            // This blocks the calling thread until the index tool exits. If it is called on the UI
            // thread, the form stops responding.
            while (!dgindex.HasExited)
            {
                Thread.Sleep(100);
            }
            // The extra pause comes after the tool exits and before its results and log are read.
            Thread.Sleep(250);

            /* Initialize Job Resolution Information */
            job.Crop = config.Crop;
            // The indexer's results must be copied before the resize values are computed, since
            // the resize is based on the video type and aspect ratio that are copied here.
            job.Copy(dgindex);
            dgindex = null;
            // The indexer's log next to the source is deleted once its data has been copied.
            File.Delete(Path.ChangeExtension(job.SourceFilename, "log"));
            ComputeVideoResizeValues(job);
            // The crop ratio starts equal to the display ratio, so aspect cropping does nothing
            // until the user changes it.
            job.CropAspectRatio = job.DisplayAspectRatio;
        }

        /// <summary>
        /// Waits until a file exists on the file system.
        /// </summary>
        /// <param name="filename">The name of the file to wait for.</param>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="filename"/> is null or empty.</para>
        /// </exception>
        public static void WaitForFile(string filename)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("filename is null or empty.");
            }

            /* Wait Until File Becomes Accessible */
            while (!File.Exists(filename))
            {
                Thread.Sleep(100);
            }
        }
        
        /// <summary>
        /// Converts the string representation of an enumeration name to an enumeration
        /// equivelant. Returns a default value if the enumeration has no members or the specified string
        /// is not a member name of the enumeration.
        /// </summary>
        /// <param name="enumType">An object that represents the enumeration type to search.</param>
        /// <param name="value">A string containing the name to convert.</param>
        /// <param name="ignoreCase">True to ignore case; false to regard case.</param>
        /// <param name="defaultEnum">Value to be returned if parse (try) is failed.</param>
        /// <returns>An enumeration matching the specified string or the default value.</returns>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="enumType"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="value"/> is null.</para>
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="enumType"/> is not an enumeration.</para>
        /// <para>-or-</para>
        /// <para><paramref name="value"/> is empty.</para>
        /// </exception>
        public static object TryParseEnumeration(Type enumType, string value, bool ignoreCase, object defaultEnum)
        {
            /* Validate Argument(s) */
            if (enumType == null)
            {
                throw new ArgumentNullException("enumType");
            }

            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (!enumType.IsEnum)
            {
                throw new ArgumentException("enumType is not an enumeration.", "enumType");
            }

            // The value is trimmed before the empty check, so whitespace alone counts as empty.
            value = value.Trim();

            if (value.Length == 0)
            {
                throw new ArgumentException("value is empty.", "value");
            }

            /* Return Default Value On Empty EnumType */
            string[] names = Enum.GetNames(enumType);

            if (names.Length == 0)
            {
                return defaultEnum;
            }

            /* Initialize Value */
            int index = -1;

            if (ignoreCase)
            {
                // Case folding uses the invariant culture on both sides, so the result does not
                // depend on the user's locale.
                value = value.ToUpperInvariant();
            }

            /* Search Enumeration Name(s) */
            for (int counter = 0; counter < names.Length; counter++)
            {
                string name = names[counter];

                if (ignoreCase)
                {
                    name = name.ToUpperInvariant();
                }

                if (name == value)
                {
                    index = counter;
                    break;
                }
            }

            /* Return Default Value On Lookup Failure */
            if (index == -1)
            {
                return defaultEnum;
            }

            /* Return Enum Value */
            Array values = Enum.GetValues(enumType);
            // GetNames and GetValues list members in the same order, so the name index also
            // selects the value.
            return Enum.ToObject(enumType, values.GetValue(index));
        }

        /// <summary>
        /// Returns a string that contains the text wrapped to lines of the maximum length generally without breaking words though there are always exceptions.
        /// </summary>
        /// <param name="value">The value to be wrapped.</param>
        /// <param name="maxLength">The maximum register length of the desired formatted text string.</param>
        /// <returns>A string that contains the text wrapped to its maximum bounds.</returns>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="value"/> is null or empty.</para>
        /// </exception>
        public static string WrapText(string value, int maxLength)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException("value is null or empty.");
            }

            /* Initialize Value(s) */
            int space = -1;
            int lastLineBreak = -1;
            StringBuilder result = new StringBuilder();

            /* Wrap Text */
            for (int counter = 0; counter < value.Length; counter++)
            {
                // A line is only closed at a space or at the last character, so a single word
                // longer than maxLength stays on one line.
                if (value[counter] == ' ' || counter == value.Length - 1)
                {
                    // The break is placed at the previous space, so each line ends before the word
                    // that pushed it past maxLength.
                    if (counter - lastLineBreak >= maxLength && space > lastLineBreak)
                    {
                        result.AppendLine(value.Substring(lastLineBreak + 1, space - lastLineBreak - 1));
                        lastLineBreak = space;
                    }

                    space = counter;
                }
            }

            /* Append Remaining Section Of String */
            result.AppendLine(value.Substring(lastLineBreak + 1));

            return result.ToString();
        }

        /// <summary>
        /// Writes an AviSynth audio script.
        /// </summary>
        /// <param name="filename">The audio track filename for which to write an AviSynth audio script.</param>
        /// <param name="source">The source audio format to write an AviSynth audio script for.</param>
        /// <param name="drc">Determines if Dynamic Range Compression is to be applied.</param>
        /// <param name="normalize">Determines if levels are to be normalized.</param>
        /// <exception cref="System.ArgumentException">
        /// <para><paramref name="filename"/> is null or empty.</para>
        /// </exception>
        /// <exception cref="System.IO.FileNotFoundException">
        /// <para>The file to resample does not exist.</para>
        /// </exception>
        public static void WriteAvisynthAudioScript(string filename, AudioFormat source, bool drc, bool normalize)
        {
            /* Validate Argument(s) */
            if (string.IsNullOrEmpty(filename))
            {
                throw new ArgumentException("filename is null or empty.");
            }

            if (!File.Exists(filename))
            {
                throw new FileNotFoundException("'" + filename + "' not found.");
            }
            
            /* Initialize Value(s) */
            StringBuilder buffer = new StringBuilder();

            /* Write AviSynth Audio Script */
            buffer.AppendLine(@"# Load Required Plugin");
            buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\NicAudio.dll\")");

            // Only AC3 and DTS produce a source line. For other formats the script never defines
            // "audio", so Normalize fails inside the script.
            if (source == AudioFormat.Ac3)
            {
                if (drc)
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels, Apply DRC");
                    buffer.AppendLine("audio=NicAC3Source(\"" + filename + "\",Channels=2,DRC=1)");
                    buffer.AppendLine();
                }
                else
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels");
                    buffer.AppendLine("audio=NicAC3Source(\"" + filename + "\",Channels=2)");
                    buffer.AppendLine();
                }
            }

            if (source == AudioFormat.Dts)
            {
                if (drc)
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels, Apply DRC");
                    buffer.AppendLine("audio=NicDTSSource(\"" + filename + "\",Channels=2,DRC=1)");
                    buffer.AppendLine();
                }
                else
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels");
                    buffer.AppendLine("audio=NicDTSSource(\"" + filename + "\",Channels=2)");
                    buffer.AppendLine();
                }
            }

            if (normalize)
            {
                buffer.AppendLine(@"# Normalize Audio Levels");
                buffer.AppendLine("Normalize(audio)");
                buffer.AppendLine();
            }

            /* Write Data To Disk */
            File.WriteAllText(Path.ChangeExtension(filename, "avs"), buffer.ToString());

            /* Wait Until File Becomes Accessible */
            WaitForFile(Path.ChangeExtension(filename, "avs"));
        }

        /// <summary>
        /// Writes an AviSynth audio script.
        /// </summary>
        /// <param name="job">The job to write an AviSynth audio script for.</param>
        /// <param name="audioTrackID">The audio track to write an AviSynth audio script for.</param>
        /// <param name="log">The log file.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="log"/> is null.</para>
        /// </exception>
        public static void WriteAvisynthAudioScript(JobInfo job, int audioTrackID, LogWriter log)
        {
            /* Validate Argument(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            /* Initialize Value(s) */
            log.AppendLine("==> AviSYnth Audio Conversion Script Generated (" +
                DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ")");
            log.AppendLine();
            StringBuilder buffer = new StringBuilder();

            /* Write Plugin(s) */
            buffer.AppendLine(@"# Load Required Plugin");
            buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\NicAudio.dll\")");
            buffer.AppendLine();

            /* Create Video Source(Required AviSynth Function) */
            buffer.AppendLine(@"# Create Blank Video Clip");
            // The blank clip is as long as the output frame count, so the audio is not cut short
            // by AudioDub.
            buffer.Append("video=BlankClip(length=" + job.OutputFrameCount.ToString() + ", width=16, height=16, color=$000000, fps=");

            // Only 24, 25 and 30 close the call. Any other output rate leaves the line
            // unterminated.
            if (job.OutputFramerate == VideoFramerate.Fps24)
            {
                buffer.AppendLine("24000, fps_denominator=1001)");
            }

            if (job.OutputFramerate == VideoFramerate.Fps25)
            {
                // Only an enabled PAL to NTSC override doubles the rate.
                if (job.ProcessingOverrideEnabled && job.ProcessingOverride == VideoProcessingType.PalToNtsc)
                {
                    buffer.AppendLine("50)");
                }
                else
                {
                    buffer.AppendLine("25)");
                }
            }

            if (job.OutputFramerate == VideoFramerate.Fps30)
            {
                buffer.AppendLine("30000, fps_denominator=1001)");
            }

            buffer.AppendLine();

            /* Write Audio Processing */
            if (job.AudioTracks[audioTrackID].Format == AudioFormat.Ac3)
            {
                if (job.AudioTracks[audioTrackID].DynamicRangeCompression)
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels, Apply DRC");
                    buffer.AppendLine("audio=NicAC3Source(\"" + job.AudioTracks[audioTrackID].Filename + "\",Channels=2,DRC=1)");
                    buffer.AppendLine();
                }
                else
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels");
                    buffer.AppendLine("audio=NicAC3Source(\"" + job.AudioTracks[audioTrackID].Filename + "\",Channels=2)");
                    buffer.AppendLine();
                }
            }

            if (job.AudioTracks[audioTrackID].Format == AudioFormat.Dts)
            {
                if (job.AudioTracks[audioTrackID].DynamicRangeCompression)
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels, Apply DRC");
                    buffer.AppendLine("audio=NicDTSSource(\"" + job.AudioTracks[audioTrackID].Filename + "\",Channels=2,DRC=1)");
                    buffer.AppendLine();
                }
                else
                {
                    buffer.AppendLine(@"# Load Audio Track, Downmix to 2 Channels");
                    buffer.AppendLine("audio=NicDTSSource(\"" + job.AudioTracks[audioTrackID].Filename + "\",Channels=2)");
                    buffer.AppendLine();
                }
            }

            if (job.AudioTracks[audioTrackID].Normalize)
            {
                buffer.AppendLine(@"# Normalize Audio Levels");
                buffer.AppendLine("audio=Normalize(audio)");
                buffer.AppendLine();
            }

            /* Write Multiplexing */
            buffer.AppendLine(@"# Mux A/V");
            buffer.AppendLine("AudioDub(video, audio)");
            buffer.AppendLine();

            /* Write Trim */
            if (job.Trim && (job.TrimOutputStartTimecode.TotalFrames > 0 || job.TrimOutputEndTimecode.TotalFrames > 0))
            {
                int totalFrames = 0;

                /* Write Start Timecode */
                totalFrames = job.TrimOutputStartTimecode.TotalFrames;

                /* Write End Timecode */
                int totalFramesEnd = job.TrimOutputEndTimecode.TotalFrames;

                // The start and end frames are doubled here exactly when the doubled 50 fps clip
                // is written above.
                if (job.OutputFramerate == VideoFramerate.Fps25 && job.ProcessingOverrideEnabled && job.ProcessingOverride == VideoProcessingType.PalToNtsc)
                {
                    totalFrames *= 2;
                    totalFramesEnd *= 2;
                }

                // The frame count in the script comment includes both end frames. Example:
                // Trim(100, 199) is 100 frames.
                buffer.AppendLine("# Trim  [" + totalFrames.ToString() + "]  ---> [" + totalFramesEnd.ToString() + "], " +
                    (totalFramesEnd - totalFrames + 1).ToString() + "frames");
                buffer.AppendLine("Trim(" + totalFrames.ToString() + ", " + totalFramesEnd.ToString() + ")");
            }

            /* Write Data To Disk */
            File.WriteAllText(Path.ChangeExtension(job.AudioTracks[audioTrackID].Filename, "avs"), buffer.ToString());

            /* Write Data To Log */
            log.Append(buffer);
            // Clearing the buffer after logging keeps it from holding the script text any longer.
            buffer.Length = 0;
            log.AppendLine();
            log.AppendLine();
            log.UpdateLog();

            /* Wait Until File Becomes Accessible */
            WaitForFile(Path.ChangeExtension(job.AudioTracks[audioTrackID].Filename, "avs"));
        }

        /// <summary>
        /// Writes an AviSynth video script.
        /// </summary>
        /// <param name="job">The job to write an AviSynth video script for.</param>
        /// <param name="log">The log file.</param>
        /// <exception cref="System.ArgumentNullException">
        /// <para><paramref name="job"/> is null.</para>
        /// <para>-or-</para>
        /// <para><paramref name="log"/> is null.</para>
        /// </exception>
        public static void WriteAvisynthVideoScript(JobInfo job, LogWriter log)
        {
            /* Validate Argument(s) */
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (log == null)
            {
                throw new ArgumentNullException("log");
            }

            /* Initialize Value(s) */
            VideoProcessingType videoProcessing = job.Processing;

            if (job.ProcessingOverrideEnabled)
            {
                videoProcessing = job.ProcessingOverride;
            }

            /* Initialize Value(s) */
            log.AppendLine("==> AviSYnth Script Generated (" + DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss.fff tt") + ")");
            log.AppendLine();
            StringBuilder buffer = new StringBuilder();

            /* Write Source Plugins */
            buffer.AppendLine(@"# Load Required Plugins");

            /* Write Crop Plugin */
            if (job.Crop == CropMode.Auto)
            {
                buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\AutoCrop.dll\")");
            }

            /* Write Source Plugin */
            buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\DGDecode.dll\")");

            /* Write LeakKernelDeint Source Plugin */
            if (videoProcessing == VideoProcessingType.PalToNtsc)
            {
                buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\LeakKernelDeint.dll\")");
            }

            /* Write TDeint Source Plugin */
            if (videoProcessing == VideoProcessingType.NtscDeinterlace)
            {
                buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\TDeint.dll\")");
            }

            /* Write Required Source Plugin(s) */
            buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\TIVTC.dll\")");
            buffer.AppendLine("LoadPlugin(\"" + Application.StartupPath + "\\Tools\\vinverse.dll\")");
            buffer.AppendLine();

            /* Write Video Source */
            buffer.AppendLine(@"# Load Video Source");
            buffer.AppendLine("video=mpeg2source(\"" + Path.ChangeExtension(job.SourceFilename, "d2v") + "\",idct=3)");

            /* Write Interlaced Color Conversion For NTSC Deinterlacing */
            if (videoProcessing == VideoProcessingType.NtscDeinterlace || videoProcessing == VideoProcessingType.PalToNtsc)
            {
                // Deinterlacing paths convert with interlaced=true, so the chroma of each field is
                // kept separate.
                buffer.AppendLine("ConvertToYV12(video,interlaced=true)");
            }
            else
            {
                buffer.AppendLine("ConvertToYV12(video)");
            }

            /* Write Field Order */
            if (job.FieldOrder == VideoFieldOrder.TopFieldFirst)
            {
                buffer.AppendLine("AssumeTFF(video)");
            }
            else
            {
                buffer.AppendLine("AssumeBFF(video)");
            }

            buffer.AppendLine();

            /* Write Video Processing */
            buffer.AppendLine(@"# " + ConvertVideoProcessingTypeToName(videoProcessing));

            /* Write NTSC Deinterlacing */
            if (videoProcessing == VideoProcessingType.NtscDeinterlace)
            {
                if (job.IsAnimation)
                {
                    buffer.AppendLine("TDeint(type=3,clip2=video,tryWeave=true,denoise=true)");
                }
                else
                {
                    buffer.AppendLine("TDeint(type=5,clip2=video,tryWeave=true,denoise=true)");
                }
            }

            /* Write PAL To NTSC Deinterlacing */
            if (videoProcessing == VideoProcessingType.PalToNtsc)
            {
                // This bobs to field rate, resamples to 59.94, and then re-interleaves the fields
                // for the field order to produce 29.97 interlaced.
                buffer.AppendLine("LeakKernelBob(Order=1)");
                buffer.AppendLine("ChangeFPS(59.94)");
                buffer.AppendLine("SeparateFields()");

                if (job.FieldOrder == VideoFieldOrder.TopFieldFirst)
                {
                    buffer.AppendLine("SelectEvery(4,1,2)");
                }
                else
                {
                    buffer.AppendLine("SelectEvery(4,0,3)");
                }

                buffer.AppendLine("DoubleWeave()");
                buffer.AppendLine("LeakKernelDeint(order=1)");
                buffer.AppendLine("ChangeFPS(29.970)");
            }

            /* Write Field Matching */
            if (videoProcessing != VideoProcessingType.NtscDeinterlace && videoProcessing != VideoProcessingType.PalToNtsc)
            {
                buffer.AppendLine("TFM(d2v=\"" + Path.ChangeExtension(job.SourceFilename, "d2v") + "\",clip2=video,cthresh=5)");
            }

            /* Write TDecimate Parameters - NTSC 30 fps Hybrid Film */
            if (videoProcessing == VideoProcessingType.NtscHybridFilm)
            {
                buffer.AppendLine("TDecimate(mode=1,hybrid=1) ");
            }

            /* Write TDecimate Parameters - NTSC 30 fps Hybrid Film (Animation) */
            if (videoProcessing == VideoProcessingType.NtscHybridFilmAnime)
            {
                buffer.AppendLine("TDecimate(hybrid=1) ");
            }

            /* Write TDecimate Parameters - NTSC 30 fps Hybrid Video */
            if (videoProcessing == VideoProcessingType.NtscHybridVideo)
            {
                buffer.AppendLine("TDecimate(mode=1,hybrid=3) ");
            }

            /* Write TDecimate Parameters - NTSC 30 fps Hybrid Video (Animation) */
            if (videoProcessing == VideoProcessingType.NtscHybridVideoAnime)
            {
                buffer.AppendLine("TDecimate(hybrid=3) ");
            }

            /* Write TDecimate Parameters - NTSC 30 fps IVTC */
            if (videoProcessing == VideoProcessingType.NtscIvtc)
            {
                buffer.AppendLine("TDecimate() ");
            }

            /* Write TDecimate Parameters - NTSC 30 fps IVTC (Animation) */
            if (videoProcessing == VideoProcessingType.NtscIvtcAnime)
            {
                buffer.AppendLine("TDecimate(mode=1) ");
            }

            /* Write TDecimate Parameters - PAL 25 fps Film */
            if (videoProcessing == VideoProcessingType.PalFilm)
            {
                // Dropping one frame in each 25-frame cycle turns 25 fps into 24 fps.
                buffer.AppendLine("TDecimate(cycle=25) ");
            }

            buffer.AppendLine();

            /* Write Decomb Filter */
            buffer.AppendLine(@"# Decomb");
            buffer.AppendLine("vinverse()");
            buffer.AppendLine();

            /* Write Resize Comment */
            buffer.Append(@"# Resize");

            if (job.VideoType == VideoType.PalVideo)
            {
                buffer.Append(" PAL");
            }
            else
            {
                buffer.Append(" NTSC");
            }

            // Aspect ratios other than 1.33 and 1.78 leave this comment line without a newline, so
            // the resize call is joined onto it.
            if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_33)
            {
                buffer.AppendLine(" Fullscreen");
            }

            if (job.DisplayAspectRatio == VideoAspectRatio.Aspect_1_78)
            {
                buffer.AppendLine(" Widescreen");
            }

            /* Write Resize */
            buffer.AppendLine("LanczosResize(" + job.ResizeWidth + ", " + job.ResizeHeight + ")");
            buffer.AppendLine();

            int width = 0;
            int height = 0;
            int cropLeft = 0;
            int cropTop = 0;

            if (job.Crop == CropMode.None)
            {
                buffer.AppendLine("# No Cropping");
            }

            if (job.Crop == CropMode.Manual)
            {
                buffer.AppendLine("# Manual Cropping");

                if (job.CropLeft > 0 || job.CropRight > 0 || job.CropTop > 0 || job.CropBottom > 0)
                {
                    buffer.AppendLine("Crop(" + job.CropLeft.ToString() + "," + job.CropTop.ToString() + ",-" + job.CropRight.ToString() + ",-" + job.CropBottom.ToString() + ")");
                }
                else
                {
                    buffer.AppendLine("# Crop(0, 0, 0, 0)");
                }
            }

            if (job.Crop == CropMode.Auto)
            {
                buffer.AppendLine("# Auto Cropping");
                buffer.AppendLine("# Overcropping can occur - always perform a trimmed video run first.");
                buffer.AppendLine("# To Disable, Choose Manual Crop With All Values Zero");
                buffer.AppendLine("AutoCrop(mode=0,wMultOf=16,hMultOf=16)");
            }

            if (job.Crop == CropMode.Aspect)
            {
                buffer.AppendLine("# Aspect Cropping");
                height = 0;
                width = 0;
                // The cropped size is derived from the resize size, so ComputeVideoResizeValues
                // must run first.
                ComputeJobCroppedVideoResolution(job, ref height, ref width);
                // The crop is split evenly on both sides. Example: a resize width of 864 and a
                // crop width of 640 gives 112 on each side. An odd difference leaves the output
                // one pixel larger than the computed size.
                cropLeft = (job.ResizeWidth - width) / 2;
                cropTop = (job.ResizeHeight - height) / 2;

                if (cropLeft > 0 || cropTop > 0)
                {
                    buffer.AppendLine("# To Disable, Choose Manual Crop With All Values Zero");
                    buffer.AppendLine("Crop(" + cropLeft + "," + cropTop + ",-" + cropLeft + ",-" + cropTop + ")");
                }
                else
                {
                    buffer.AppendLine("# Crop(0, 0, 0, 0)");
                }
            }

            buffer.AppendLine();

            /* Write Trim */
            if (job.Trim && (job.TrimOutputStartTimecode.TotalFrames > 0 || job.TrimOutputEndTimecode.TotalFrames > 0))
            {
                int trimOutputStartTimecode = job.TrimOutputStartTimecode.TotalFrames;
                int trimOutputEndTimecode = job.TrimOutputEndTimecode.TotalFrames;

                // As in the audio script, the trim is doubled only for a 25 fps output with the
                // PalToNtsc override enabled.
                if (job.OutputFramerate == VideoFramerate.Fps25 && job.ProcessingOverrideEnabled && job.ProcessingOverride == VideoProcessingType.PalToNtsc)
                {
                    trimOutputStartTimecode *= 2;
                    trimOutputEndTimecode *= 2;
                }

                // Unlike the audio script, the duration shown here is end minus start, without the
                // extra frame.
                buffer.AppendLine("# Trim, start=" + trimOutputStartTimecode + ", duration=" + (trimOutputEndTimecode - trimOutputStartTimecode) + " frames");
                buffer.AppendLine("Trim(" + trimOutputStartTimecode + ", " + trimOutputEndTimecode + ")");
            }

            /* Write Data To Disk */
            File.WriteAllText(Path.ChangeExtension(job.SourceFilename, "avs"), buffer.ToString());

            /* Write Data To Log */
            log.Append(buffer);
            buffer = null;
            log.AppendLine();
            log.AppendLine();
            log.UpdateLog();

            /* Wait Until File Becomes Accessible */
            WaitForFile(Path.ChangeExtension(job.SourceFilename, "avs"));
        }
        #endregion

        #region Static Constructor

        /// <summary>
        /// Initializes static members of the <see cref="DVDSwarm.Utility"/> class.
        /// </summary>
        static Utility()
        {
            // The position of each entry is the enum value it stands for, and every converter
            // above depends on that. Inserting an entry anywhere changes the mapping for all later
            // entries.
            AudioFormatExtensions = new string[7]
            {
                string.Empty, ".mp4", ".ac3", ".dts", ".flac", ".ogg", ".wav"
            };

            AudioFormatNames = new string[7]
            {
                "Unknown", "AAC", "AC3", "DTS", "FLAC", "Vorbis", "WAV"
            };

            CropModeNames = new string[4]
            {
                "Auto", "Aspect", "Manual", "None"
            };

            EncoderQualityOptionNames = new string[5]
            {
                "Archival", "High", "Medium", "Low", "Fast"
            };

            OutputContainerFormatExtensions = new string[3]
            {
                string.Empty, ".mkv", ".mp4"
            };

            OutputContainerFormatNames = new string[3]
            {
                "None", "Matroska", "MPEG-4"
            };

            Utility.SupportedAudioDialogFilters = "AAC Audio Files (*.mp4)|*.mp4|" +
                "AC3 Audio Files (*.ac3)|*.ac3|" +
                "DTS Audio Files (*.dts)|*.dts|" +
                "FLAC Audio Files (*.flac)|*.flac|" +
                "Vorbis Audio Files (*.ogg)|*.ogg|" +
                "WAV Audio Files (*.wav)|*.wav|" +
                "Supported Audio Files (*.aac,*.ac3,*.dts,*.flac,*.mp4,*.ogg,*.wav)|*.aac;*.ac3;*.dts;*.flac;*.mp4;*.ogg;*.wav";

            Utility.SupporteVideoDialogFilters = "MPEG-2 Video Files (*.m2v,*.mpeg,*.mpg)|*.m2v;*.mpeg;*.mpg";

            // The names and values arrays must stay the same length and in the same order, because
            // the aspect converters index both with one enum value.
            VideoAspectRatioNames = new string[24]
            {
                "Unknown", "1.00", "1.33", "1.37", "1.43", "1.50", "1.55", "1.56", "1.66",
                "1.75", "1.78", "1.85", "2.00", "2.11", "2.20", "2.21", "2.35", "2.39", "2.40",
                "2.55", "2.59", "2.66", "2.76", "4.00"
            };

            VideoAspectRatioValues = new double[24]
            {
                0, 1.00, 1.33, 1.37, 1.43, 1.50, 1.55, 1.56, 1.66, 1.75, 1.78, 1.85, 2.00, 2.11,
                2.20, 2.21, 2.35, 2.39, 2.40, 2.55, 2.59, 2.66, 2.76, 4.00
            };

            // The order must match the VideoProcessingType members, because the processing name
            // written into the script comment is looked up by index.
            VideoProcessingTypeNames = new string[11]
            {
                "None", "Deinterlace", "Hybrid Film", "Hybrid Film (Anime)", "Hybrid Video",
                "Hybrid Video (Anime)", "IVTC", "IVTC (Anime)", "PAL Video", "PAL To Film", "PAL To NTSC"
            };
        }

        #endregion
    }
}
