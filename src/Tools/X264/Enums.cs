/*
 * Declares the option values used under the X264 tools namespace: decoder level, encoder speed,
 * input tuning and output profile. The enums hold only values and have no behaviour.
 */
namespace DVDSwarm.Tools.X264 {
  public enum DecoderLevel {
    Auto = 0,
    Level_1_0 = 1,
    Level_1_1 = 2,
    Level_1_2 = 3,
    Level_1_3 = 4,
    Level_2_0 = 5,
    Level_2_1 = 6,
    Level_2_2 = 7,
    Level_3_0 = 8,
    Level_3_1 = 9,
    Level_3_2 = 10,
    Level_4_0 = 11,
    Level_4_1 = 12,
    Level_4_2 = 13,
    Level_5_0 = 14,
    Level_5_1 = 15,
  }

  /// <summary>
  /// Values start at 1, so default(EncoderEfficiency) is 0, which names no member.
  /// </summary>
  public enum EncoderEfficiency {
    UltraFast = 1,
    SuperFast = 2,
    VeryFast = 3,
    Faster = 4,
    Fast = 5,
    Medium = 6,
    Slow = 7,
    Slower = 8,
    VerySlow = 9,
    Placebo = 10,
    /// <summary>
    /// Default is an alias for Medium, so both equal 6 and ToString on that value may return either
    /// name.
    /// </summary>
    Default = Medium
  }

  public enum InputTuning {
    None = 0,
    Animation = 1,
    FastDecode = 2,
    Film = 3,
    Grain = 4,
    Psnr = 5,
    Ssim = 6,
    StillImage = 7,
    TouHou = 8,
    ZeroLatency = 9,
  }

  public enum OutputProfile {
    None = 0,
    Baseline = 1,
    Main = 2,
    High = 3,
  }
}
