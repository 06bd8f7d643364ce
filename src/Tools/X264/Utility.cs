/*
 * Translates x264 encoder settings between enum values, display names and a command-line string.
 * Each name array is indexed by the matching enum's integer value, so the From and To converters
 * rely on array order matching enum order. GenerateArguments combines the computed rate factor and
 * subme with the chosen options and ends with the quoted output and source paths, which
 * ParseFilenames reads back.
 */
namespace DVDSwarm.Tools.X264
{
	using System;

	public class Utility
	{
		/// <summary>
		/// A name's position is the enum value cast to int; reordering an array changes which value
		/// each name maps to.
		/// </summary>
		public static string[] DecoderLevelNames = new string[] { "Auto", "1.0", "1.1", "1.2", "1.3", "2.0", "2.1", "2.2", "3.0", "3.1", "3.2", "4.0", "4.1", "4.2", "5.0", "5.1" };
		public static string[] EncoderEfficiencyNames = new string[] { "Default", "Ultra Fast", "Super Fast", "Very Fast", "Faster", "Fast", "Medium", "Slow", "Slower", "Very Slow", "Placebo" };
		public static string[] InputTuningNames = new string[] { "None", "Animation", "Fast Decode", "Film", "Grain Retention", "PSNR", "SSIM", "Still Image", "TouHou", "Zero Latency" };
		public static string[] OutputProfileNames = new string[] { "None", "Baseline", "Main", "High" };

		/// <summary>
		/// Returns 7 for every quality but Archival, which gets 10; GenerateArguments writes
		/// --subme only when it differs from 7.
		/// </summary>
		public static int ComputeSubme(EncoderQualityOption quality)
		{
			int result = 7;

			if (quality == EncoderQualityOption.Archival)
			{
				result = 10;
			}

			return result;
		}

		/// <summary>
		/// The quality's integer value indexes five-entry tables, so it must be 0 to 4 or the
		/// lookup throws IndexOutOfRangeException. Taller sources get lower values, and each index
		/// step adds 2. Example: height 480 with quality index 2 gives crf480[2] = 23. Heights
		/// above 1080 keep 21; zero and negative heights use the 360 table.
		/// </summary>
		public static int ComputeConstantRateFactor(EncoderQualityOption value, int sourceHeight)
		{
			int[] crf1080 = new int[] { 11, 13, 15, 17, 19 };
			int[] crf720 = new int[] { 15, 17, 19, 21, 23 };
			int[] crf576 = new int[] { 17, 19, 21, 23, 25 };
			int[] crf480 = new int[] { 19, 21, 23, 25, 27 };
			int[] crf360 = new int[] { 23, 25, 27, 29, 31 };

			int crf = 21;

			if (sourceHeight <= 360)
			{
				crf = crf360[(int)value];
			}

			if ((sourceHeight > 360) && (sourceHeight <= 480))
			{
				crf = crf480[(int)value];
			}

			// Heights 481 to 576 use this table, and 577 to 720 use the next one.
			if ((sourceHeight > 480) && (sourceHeight <= 576))
			{
				crf = crf576[(int)value];
			}

			if ((sourceHeight > 576) && (sourceHeight <= 720))
			{
				crf = crf720[(int)value];
			}

			if ((sourceHeight > 720) && (sourceHeight <= 1080))
			{
				crf = crf1080[(int)value];
			}

			return crf;
		}

		public static DecoderLevel ConvertDecoderLevelFromName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("value is null or empty.");
			}

			// Unknown names fall back to Auto; only null or empty throws.
			DecoderLevel result = DecoderLevel.Auto;
			int i = Array.IndexOf(DecoderLevelNames, value);

			if (i > -1)
			{
				result = (DecoderLevel)i;
			}

			return result;
		}

		public static string ConvertDecoderLevelToName(DecoderLevel value)
		{
			return DecoderLevelNames[(int)value];
		}

		public static EncoderEfficiency ConvertEncoderEfficiencyFromName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("value is null or empty.");
			}

			// Without this, "Default" would match index 0; remapping gives it the same result as
			// "Medium".
			if (value == "Default")
			{
				value = "Medium";
			}

			EncoderEfficiency result = EncoderEfficiency.Medium;
			int i = Array.IndexOf(EncoderEfficiencyNames, value);

			if (i > -1)
			{
				result = (EncoderEfficiency)i;
			}

			return result;
		}

		public static string ConvertEncoderEfficiencyToName(EncoderEfficiency value)
		{
			return EncoderEfficiencyNames[(int)value];
		}

		public static InputTuning ConvertInputTuningFromName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("value is null or empty.");
			}

			InputTuning result = InputTuning.None;
			int i = Array.IndexOf(InputTuningNames, value);

			if (i > -1)
			{
				result = (InputTuning)i;
			}

			return result;
		}

		public static string ConvertInputTuningToName(InputTuning value)
		{
			return InputTuningNames[(int)value];
		}

		public static OutputProfile ConvertOutputProfileFromName(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				throw new ArgumentException("value is null or empty.");
			}

			OutputProfile result = OutputProfile.None;
			int i = Array.IndexOf(OutputProfileNames, value);

			if (i != -1)
			{
				result = (OutputProfile)i;
			}

			return result;
		}

		public static string ConvertOutputProfileToName(OutputProfile value)
		{
			return OutputProfileNames[(int)value];
		}

		public static string GenerateArguments(string source, string output, EncoderQualityOption quality, DecoderLevel level, EncoderEfficiency efficiency, InputTuning tuning, OutputProfile profile, int sourceHeight, bool reduceFilesize, bool isAnimation)
		{
			// Passes 0 for start frame and frame count, so neither --seek nor --frames is written.
			return GenerateArguments(source, output, quality, level, efficiency, tuning, profile, sourceHeight, reduceFilesize, isAnimation, 0, 0);
		}

		public static string GenerateArguments(string source, string output, EncoderQualityOption quality, DecoderLevel level, EncoderEfficiency efficiency, InputTuning tuning, OutputProfile profile, int sourceHeight, bool reduceFilesize, bool isAnimation, int startFrame, int frameCount)
		{
			System.Text.StringBuilder s = new System.Text.StringBuilder();

			s.Append(" --crf " + Utility.ComputeConstantRateFactor(quality, sourceHeight).ToString());

			if (tuning != InputTuning.None)
			{
				// Animation replaces the tuning only when some tuning was chosen; with None,
				// isAnimation has no effect.
				if (isAnimation == true)
				{
					tuning = InputTuning.Animation;
				}

				// x264 names its tunings in one lower-case word, as the values are named:
				// FastDecode is fastdecode.
				s.Append(" --tune " + tuning.ToString().ToLowerInvariant());
			}

			if (profile != OutputProfile.None)
			{
				s.Append(" --profile " + Utility.ConvertOutputProfileToName(profile));
			}

			if (level != DecoderLevel.Auto)
			{
				s.Append(" --level " + Utility.ConvertDecoderLevelToName(level));
			}

			if (efficiency != EncoderEfficiency.Medium)
			{
				// x264 names its presets in one word: "Very Fast" is veryfast.
				s.Append(" --preset " + Utility.ConvertEncoderEfficiencyToName(efficiency).Replace(" ", string.Empty).ToLowerInvariant());
			}

			int subme = Utility.ComputeSubme(quality);

			if (subme != 7)
			{
				s.Append(" --subme " + subme.ToString());
			}

			// Archival quality, through subme 10, or the file-size option turns on trellis 2.
			if ((subme == 10) || (reduceFilesize == true))
			{
				s.Append(" --trellis 2");
			}

			if (startFrame > 0)
			{
				s.Append(" --seek " + startFrame.ToString());
			}

			if (frameCount > 0)
			{
				s.Append(" --frames " + frameCount.ToString());
			}

			// ParseFilenames depends on this layout: the quoted output after --output, then the
			// quoted source.
			s.Append(" --output \"" + output + "\" \"" + source + "\"");

			return s.ToString();
		}

		/// <summary>
		/// Example: for ' --crf 21 --output "a.mkv" "b.avs"' the marker starts at 9, so i becomes
		/// 19, the opening quote; the closing quote at 25 gives output "a.mkv", and the next quoted
		/// text gives source "b.avs". Both stay empty when the marker or a quote is missing.
		/// </summary>
		public static void ParseFilenames(string arguments, ref string source, ref string output)
		{
			source = string.Empty;
			output = string.Empty;

			int i = arguments.IndexOf(" --output \"");
			int j = -1;

			if (i != -1)
			{
				i += 10;
				j = arguments.IndexOf('"', i + 1);

				if (j != -1)
				{
					output = arguments.Substring(i + 1, j - i - 1);
				}
			}

			// The source is sought only after an output was found, starting past the output's
			// closing quote.
			if (output != string.Empty)
			{
				i = arguments.IndexOf('"', j + 1);

				if (i != -1)
				{
					j = arguments.IndexOf('"', i + 1);

					if (j != -1)
					{
						source = arguments.Substring(i + 1, j - i - 1);
					}
				}
			}
		}
	}
}
