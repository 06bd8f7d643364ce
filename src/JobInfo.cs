/*
 * Holds the settings of one queued encoding job. Copy takes the measured source properties from an
 * index worker and leaves the crop, resize, processing, trim, status and audio fields alone.
 * Duration is worked out on each read from FrameCount and Framerate, so it follows any later
 * change to either. The audio track list is created once and shared through AudioTracks.
 */
namespace DVDSwarm
{
    using System;
    using System.Collections.Generic;
    using DVDSwarm.Dvd;
    using DVDSwarm.Tools;

    /// <summary>
    /// One encoding job of the main window's queue: the MPEG-2 source as the index measured it,
    /// its audio tracks, and how it is cropped, resized, processed and trimmed.
    /// </summary>
    public sealed class JobInfo
    {
        /// <summary>
        /// Readonly and handed out by AudioTracks, so callers change the job's tracks by adding to
        /// or removing from this one list.
        /// </summary>
        private readonly List<AudioTrackInfo> _audioTracks = new List<AudioTrackInfo>();

        public List<AudioTrackInfo> AudioTracks
        {
            get { return _audioTracks; }
        }

        public string BaseFilename { get; set; } = string.Empty;
        public CropMode Crop { get; set; } = CropMode.None;
        public VideoAspectRatio CropAspectRatio { get; set; }
        public int CropBottom { get; set; }
        public int CropLeft { get; set; }
        public int CropRight { get; set; }
        public int CropTop { get; set; }
        public VideoAspectRatio DisplayAspectRatio { get; set; }
        public VideoFieldOrder FieldOrder { get; set; }
        public long FileLength { get; set; }
        public int FrameCount { get; set; }
        public VideoFramerate Framerate { get; set; }
        public VideoFrameType FrameType { get; set; }
        public bool IsAnimation { get; set; }
        public int OutputFrameCount { get; set; }
        public VideoFramerate OutputFramerate { get; set; }
        public VideoProcessingType Processing { get; set; }
        public VideoProcessingType ProcessingOverride { get; set; }
        public bool ProcessingOverrideEnabled { get; set; }
        public int ResizeHeight { get; set; }
        public int ResizeWidth { get; set; }
        public string SourceFilename { get; set; } = string.Empty;
        public int SourceHeight { get; set; }
        public int SourceWidth { get; set; }
        public JobStatus Status { get; set; } = JobStatus.Queued;
        public bool Trim { get; set; }
        /// <summary>
        /// The four trim timecodes start at Fps30 whatever the source rate is, and Copy does not
        /// change them.
        /// </summary>
        public SmpteTimecode TrimEndTimecode { get; set; } = new SmpteTimecode(VideoFramerate.Fps30, true);
        public SmpteTimecode TrimOutputEndTimecode { get; set; } = new SmpteTimecode(VideoFramerate.Fps30, true);
        public SmpteTimecode TrimOutputStartTimecode { get; set; } = new SmpteTimecode(VideoFramerate.Fps30, true);
        public SmpteTimecode TrimStartTimecode { get; set; } = new SmpteTimecode(VideoFramerate.Fps30, true);
        public VideoType VideoType { get; set; }

        /// <summary>
        /// The running time of the source at its frame rate.
        /// </summary>
        public TimeSpan Duration
        {
            get
            {
                // Frames are divided by frames per second: for example, 1800 frames at 30 fps give
                // 60 seconds.
                double rate = Utility.ConvertVideoFramerateToValue(Framerate, true);
                // A rate of zero or below gives zero instead of dividing, because
                // TimeSpan.FromSeconds throws on the infinite or NaN result.
                return rate > 0 ? TimeSpan.FromSeconds(FrameCount / rate) : TimeSpan.Zero;
            }
        }

        public bool ContainsAudioTrack(string filename)
        {
            // Exact, case-sensitive match on Filename; the result is true if any track has that
            // name.
            return _audioTracks.Exists(track => track.Filename == filename);
        }

        /// <summary>
        /// Takes what the index measured of the source.
        /// </summary>
        public void Copy(DgindexBackgroundWorker dgindex)
        {
            if (dgindex == null)
            {
                throw new ArgumentNullException("dgindex");
            }

            // Only source measurements are taken here; FrameCount and Framerate feed Duration.
            DisplayAspectRatio = dgindex.DisplayAspectRatio;
            FieldOrder = dgindex.FieldOrder;
            FileLength = dgindex.FileLength;
            FrameCount = dgindex.FrameCount;
            Framerate = dgindex.Framerate;
            FrameType = dgindex.FrameType;
            SourceHeight = dgindex.SourceHeight;
            SourceWidth = dgindex.SourceWidth;
            VideoType = dgindex.VideoType;
        }
    }
}
