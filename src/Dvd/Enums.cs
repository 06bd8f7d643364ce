using System;

namespace DVDSwarm.Dvd {
  /// <summary>
  /// Values are not in declaration order, and Unknown is 1 while Ac3 is 0, so a default-initialised
  /// value means Ac3.
  /// </summary>
  [Serializable]
  public enum AudioTransportPacketFormat {
    Unknown = 1,
    Ac3 = 0,
    Dts = 6,
    Lpcm = 4,
    Mpeg1 = 2,
    Mpeg2 = 3
  }

  /// <summary>
  /// See page 39 of the MPEG2 spec for an explanation.
  /// </summary>
  [Serializable]
  public enum MpegFrameType {
    /// <summary>
    /// Frame type is either invalid or not known.
    /// </summary>
    Unknown = 0,
    /// <summary>Bidirectional frame type.</summary>
    B = 3,
    /// <summary>Intra-frame frame type.</summary>
    I = 1,
    /// <summary>Predictive frame type.</summary>
    P = 2,
  }

  /// <summary>
  /// Random is zero, so an unset mode reads as Random rather than Sequential.
  /// </summary>
  [Serializable]
  public enum ProgramChainPlaybackMode {
    Sequential = 1,
    Random = 0,
    Shuffle = 2
  }

  [Serializable]
  public enum SubtitleAspect {
    /// <summary>
    /// Only the first member is numbered; the rest follow in declaration order, so reordering
    /// changes stored values.
    /// </summary>
    Fullscreen = 0,
    FullscreenPanScan,
    Letterbox,
    PanScan,
    Widescreen,
    WidescreenLetterbox
  }

  [Serializable]
  public enum TransportPacketType {
    /// <summary>
    /// Unknown as zero marks a packet not yet classified.
    /// </summary>
    Unknown = 0,
    Audio = 1,
    Navigation = 2,
    Padding = 3,
    Subpicture = 4,
    Video = 5
  }
}
