namespace DVDSwarm.Tools.Flac {
  /// <summary>
  /// Support methods for using Flac commandline app.
  /// </summary>
  public class Utility {
    /// <summary>
    /// Returns the appropriate compression value to be passed to the FLAC application.
    /// </summary>
    public static int ComputeCompressionValue(EncoderQualityOption value) {
      // Indexed by EncoderQualityOption, so entry order must follow the enum values: Archival (0)
      // gives 8, High (1) gives 6 and Fast (4) gives 0.
      int[] values = {8, 6, 4, 2, 0};

      // A value outside 0-4 throws IndexOutOfRangeException, and reordering or adding enum members
      // changes the level chosen.
      return values[(int) value];
    }

    /// <summary>
    /// Generates the commandline arguments for the FLAC app.
    /// </summary>
    public static string GenerateArguments(string source, string output, EncoderQualityOption compression) {
      // Only source is checked; a null output is concatenated as empty, producing -o "".
      if (string.IsNullOrEmpty(source)) {
        throw new System.ArgumentException("source is null or empty.");
      }

      // Example: High, "a.wav" to "a.flac" gives -6 -f -o "a.flac" "a.wav". Output comes before
      // source because ParseFilenames reads them in that order.
      return "-" + ComputeCompressionValue(compression) + " -f -o \"" + output + "\" \"" + source + "\"";
    }

    /// <summary>
    /// Parses a commandline arguments string used by the FLAC app for the program's arg spec:
    ///  -compression-value.f -output.o input-file
    ///  
    /// compression-value: 0 - 13 inclusive (though more modern is 0 - 8 inclusive).
    /// output: The file name to write output to.
    /// input-file: The file input.
    /// </summary>
    public static void ParseFilenames(string arguments, ref string source, ref string output) {
      // FLAC always gives us a known arg structure so we don't need to worry too much about it,
      // except for perhaps source and output (which are command line options).

      source = string.Empty;
      // Both are reset first, so a string that fails to match leaves empty names rather than the
      // caller's old values.
      output = string.Empty;

      // Get filenames.
      // Indexing scheme should be: output, source
      if (!arguments.Contains("\"")) {
        // Always assume output file, but we may also get the source...
        string[] args = arguments.Split(' ');

        // Should always have 4 entries...
        if (args.Length == 4) {
          // Unquoted form is expected as four space-separated tokens, level, -f, output, source; a
          // path with spaces yields more tokens and nothing is read.
          output = args[2];
          source = args[3];
        }
      }
      else {
        // Get the output.
        int openingQuote = arguments.IndexOf('"');
        // Stays -1 when no closing quote exists, which also leaves output empty and skips the
        // source search.
        int closingQuote = -1;

        // Get output...
        if (openingQuote != -1) {
          // Searching from just past the opening quote finds the matching closing quote.
          closingQuote = arguments.IndexOf('"', openingQuote + 1);
          if (closingQuote != -1) {
            // Length excludes both quotes; for "ab" at indices 0 and 3, this takes 2 characters
            // from index 1.
            output = arguments.Substring(openingQuote + 1,
                                            closingQuote - openingQuote - 1);
          }
        }

        // Get source.
        if (!string.IsNullOrEmpty(output)) {
          // The next quoted pair after the output's closing quote is taken as the source; an empty
          // output means no source is read.
          openingQuote = arguments.IndexOf('"', closingQuote + 1);
          if (openingQuote != -1) {
            closingQuote = arguments.IndexOf('"', openingQuote + 1);
            if (closingQuote != -1) {
              source = arguments.Substring(openingQuote + 1,
                                              closingQuote - openingQuote - 1);
            }
          }
        }
      }
    }
  }
}
