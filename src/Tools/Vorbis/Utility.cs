namespace DVDSwarm.Tools.Vorbis {
  public class Utility {
    public static int ComputeVariableBitrate(EncoderQualityOption value) {
      // Indexed by EncoderQualityOption, so entry order must follow the enum values: Archival (0)
      // gives 320 kbit/s, High (1) 192 and Fast (4) 96. These are the nominal rates of the
      // Vorbis quality levels GenerateArguments picks.
      int[] values = {320, 192, 160, 128, 96};

      return values[(int) value];
    }

    public static string GenerateArguments(string source, string output, EncoderQualityOption quality) {
      if (string.IsNullOrEmpty(source)) {
        throw new System.ArgumentException("source is null or empty.");
      }

      // Vorbis quality levels in the order of EncoderQualityOption: Archival q9 (about 320
      // kbit/s), High q6 (192), Medium q5 (160), Low q4 (128), Fast q2 (96). Example: High, "a.wav"
      // to "a.ogg" gives -q 6 -o "a.ogg" "a.wav". Output comes before source because
      // ParseFilenames reads them in that order.
      int[] levels = {9, 6, 5, 4, 2};

      return "-q " + levels[(int) quality] + " -o \"" + output + "\" \"" + source + "\"";
    }

    public static void ParseFilenames(string arguments, ref string source, ref string output) {
      // The arguments hold two quoted names, output first, then source.
      source = string.Empty;
      output = string.Empty;

      string[] parts = arguments.Split('"');

      if (parts.Length >= 5) {
        output = parts[1];
        source = parts[3];
      }
    }
  }
}
