using System;

namespace DVDSwarm {
  /// <summary>
  /// Numeric values are explicit, so members can be stored or compared as integers without
  /// depending on declaration order.
  /// </summary>
  public enum AudioFormat {
    Unknown = 0,
    Aac = 1,
    Ac3 = 2,
    Dts = 3,
    Flac = 4,
    Vorbis = 5,
    Wav = 6
  }

  /// <summary>
  /// Members are distinct values; exactly one crop approach applies per setting.
  /// </summary>
  public enum CropMode {
    /// <summary>
    /// Automatically crop the video.
    /// </summary>
    Auto = 0,

    /// <summary>
    /// Crop the video to a specified aspect ratio.
    /// </summary>
    Aspect = 1,

    /// <summary>
    /// User specified crop.
    /// </summary>
    Manual = 2,

    /// <summary>
    /// Do not crop the video.
    /// </summary>
    None = 3
  }

  /// <summary>
  /// Classifies a disc tree node; NonMedia is the zero default for structural nodes.
  /// </summary>
  public enum DvdMediaNode {
    /// <summary>
    /// Is a non-media node (i.e. VTS, PGC, PGCI)
    /// </summary>
    NonMedia = 0,
    /// <summary>
    /// Is an audio node.
    /// </summary>
    Audio = 1,
    /// <summary>
    /// Is a subtitle node.
    /// </summary>
    Subtitle = 2,
    /// <summary>
    /// Is a video node.
    /// </summary>
    Video = 3
  }

  /// <summary>
  /// Settings for overall video encoder balance.
  /// </summary>
  public enum EncoderQualityOption {
    /// <summary>
    /// Zero loss encoding. Do not use.
    /// </summary>
    Archival = 0,

    /// <summary>
    /// High video quality and long encoding time.
    /// </summary>
    High = 1,

    /// <summary>
    /// Medium video quality and medium encoding time.
    /// </summary>
    Medium = 2,

    /// <summary>
    /// Low video quality and fast encoding time.
    /// </summary>
    Low = 3,

    /// <summary>
    /// Very low video quality and very fast encoding time.
    /// </summary>
    Fast = 4
  }

  /// <summary>
  /// Represents the run-mode that controls whether jobs are ran in concurrent or single-job mode.
  /// </summary>
  [Flags]
  public enum JobRunMode {
    /// <summary>
    /// Concurrent-job run mode.
    /// </summary>
    MultiJobRun,

    /// <summary>
    /// Single-job run mode.
    /// </summary>
    SingleJobRun,

    /// <summary>
    /// Job run-mode has ended. Not valid for general use.
    /// </summary>
    Ended
  }

  /// <summary>
  /// Represents the current status of a job.
  /// </summary>
  [Flags]
  public enum JobStatus {
    /// <summary>
    /// The job has yet to be queued/ran.
    /// </summary>
    Inactive,

    /// <summary>
    /// The job has been queued and is awaiting processing.
    /// </summary>
    Queued,

    /// <summary>
    /// The job is currently undergoing processing.
    /// </summary>
    Active,

    /// <summary>
    /// The job has completed processing.
    /// </summary>
    Completed,

    /// <summary>
    /// The job was aborted.
    /// </summary>
    Cancelled,

    /// <summary>
    /// The job failed.
    /// </summary>
    Failed,

    /// <summary>
    /// The job has started... is initializing.
    /// </summary>
    Initialize,
    
    /// <summary>
    /// Job is finalizing/waiting to process.
    /// </summary>
    Finalize,

    /// <summary>
    /// Job has been completely aborted.
    /// </summary>
    Aborted,

    /// <summary>
    /// The job completed with warnings.
    /// </summary>
    CompletedWarning
  }

  /// <summary>
  /// None is zero, so a default-initialised value means no container.
  /// </summary>
  public enum OutputContainerFormat {
    None = 0,
    Matroska = 1,
    Mpeg4 = 2
  }

  /// <summary>
  /// Represents a video aspect ratio.
  /// </summary>
  [Serializable]
  public enum VideoAspectRatio {
    /// <summary>Unknown</summary>
    Aspect_Unknown = 0, // Unknown
    /// <summary>1.00:1</summary>
    Aspect_1_00, // 1.00:1
    /// <summary>1.33:1</summary>
    Aspect_1_33, // 1.33:1
    /// <summary>1.37:1</summary>
    Aspect_1_37, // 1.37:1
    /// <summary>1.43:1</summary>
    Aspect_1_43, // 1.43:1
    /// <summary>1.50:1</summary>
    Aspect_1_50, // 1.50:1
    /// <summary>1.55:1</summary>
    Aspect_1_55, // 1.55:1
    /// <summary>1.56:1</summary>
    Aspect_1_56, // 1.56:1
    /// <summary>1.66:1</summary>
    Aspect_1_66, // 1.66:1
    /// <summary>1.75:1</summary>
    Aspect_1_75, // 1.75:1
    /// <summary>1.78:1</summary>
    Aspect_1_78, // 1.78:1
    /// <summary>1.85:1</summary>
    Aspect_1_85, // 1.85:1
    /// <summary>2.00:1</summary>
    Aspect_2_00, // 2.00:1
    /// <summary>2.11:1</summary>
    Aspect_2_11, // 2.11:1
    /// <summary>2.20:1</summary>
    Aspect_2_20, // 2.20:1
    /// <summary>2.21:1</summary>
    Aspect_2_21, // 2.21:1
    /// <summary>2.35:1</summary>
    Aspect_2_35, // 2.35:1
    /// <summary>2.39:1</summary>
    Aspect_2_39, // 2.39:1
    /// <summary>2.40:1</summary>
    Aspect_2_40, // 2.40:1
    /// <summary>2.55:1</summary>
    Aspect_2_55, // 2.55:1
    /// <summary>2.59:1</summary>
    Aspect_2_59, // 2.59:1
    /// <summary>2.66:1</summary>
    Aspect_2_66, // 2.66:1
    /// <summary>2.76:1</summary>
    Aspect_2_76, // 2.76:1
    /// <summary>4.00:1</summary>
    Aspect_4_00, // 4.00:1
  }

  /// <summary>
  /// Serializable enums persist by numeric value, so existing numbers must not change.
  /// </summary>
  [Serializable]
  public enum VideoFieldOrder {
    BottomFieldFirst = 0,
    TopFieldFirst = 1,
  }

  /// <summary>
  /// Zero is Interlaced, so an unset value reads as interlaced rather than progressive.
  /// </summary>
  [Serializable]
  public enum VideoFrameType {
    Interlaced = 0,
    Progressive = 1,
  }

  /// <summary>
  /// Members are ordinals, not rates; Fps25 is 2, not 25.
  /// </summary>
  [Serializable]
  public enum VideoFramerate {
    Unknown = 0,
    Fps24 = 1,
    Fps25 = 2,
    Fps30 = 3,
    Fps50 = 4,
    Fps60 = 5,
    Fps120 = 6
  }

  /// <summary>
  /// NTSC modes come before the PAL ones; the numbers are persisted, so new modes belong at the
  /// end.
  /// </summary>
  [Serializable]
  public enum VideoProcessingType {
    None = 0,
    NtscDeinterlace = 1,
    NtscHybridFilm = 2,
    NtscHybridFilmAnime = 3,
    NtscHybridVideo = 4,
    NtscHybridVideoAnime = 5,
    NtscIvtc = 6,
    NtscIvtcAnime = 7,
    Pal = 8,
    PalFilm = 9,
    PalToNtsc = 10,
  }

  /// <summary>
  /// Zero is NtscFilm, so a default value means NTSC film, not an unknown type.
  /// </summary>
  [Serializable]
  public enum VideoType {
    NtscFilm = 0,
    NtscHybridFilm = 1,
    NtscHybridVideo = 2,
    NtscVideo = 3,
    PalVideo = 4,
    /// <summary>
    /// NTSC High-Definition.
    /// </summary>
    NtscHdv720 = 5,
    /// <summary>
    /// PAL High-Definition.
    /// </summary>
    PalHdv720 = 6,
    /// <summary>
    /// The 1080 entries follow the 720 ones with the same NTSC-then-PAL order.
    /// </summary>
    NtscHdv1080 = 7,
    PalHdv1080 = 8
  }
}
