/*
 * Drives ConvertAudioDialog as a user would, finding its controls by name. Three-second tones made
 * with FFmpeg are converted: a six-channel AC3 file to each listed format, then a stereo WAV file
 * to FLAC. Each result is checked for length, channel count and status text, and the source folder
 * is checked for leftovers.
 */
namespace DVDSwarm.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using Xunit;

    public class ConvertAudioTests
    {
        /// <summary>
        /// Opens the file through the dialog's Browse button, picks the output format and
        /// converts, collecting what the status label shows.
        /// </summary>
        private static List<string> Convert(ConvertAudioDialog dialog, string filename, string format)
        {
            // The filename is handed to Media.AnswerFileDialog together with the Browse click that
            // opens the file dialog.
            Media.AnswerFileDialog(filename, () => Media.Find<Button>(dialog, "buttonBrowse").PerformClick());
            Media.Find<ComboBox>(dialog, "comboBoxOutputFormat").Text = format;

            List<string> status = new List<string>();
            Label progress = Media.Find<Label>(dialog, "labelProgress");
            // Subscribed before Convert is clicked so that the first status text is caught too.
            progress.TextChanged += (sender, e) => status.Add(progress.Text);
            Button convert = Media.Find<Button>(dialog, "buttonConvert");
            convert.PerformClick();
            Media.WaitFor(() => convert.Visible);
            return status;
        }

        [Fact]
        public void Ac3ConvertsToEveryFormatAndWavToFlac()
        {
            string folder = Media.NewFolder();
            string ac3 = Path.Combine(folder, "track.ac3");
            string wav = Path.Combine(folder, "voice.wav");
            // Six channels go in, while the check below expects two to come out.
            Media.FFmpeg("-f lavfi -i sine=frequency=440:sample_rate=48000 -t 3 -ac 6 -c:a ac3 \"" + ac3 + "\"");
            Media.FFmpeg("-f lavfi -i sine=frequency=330:sample_rate=44100 -t 3 -ac 2 \"" + wav + "\"");

            using (ConvertAudioDialog dialog = new ConvertAudioDialog())
            {
                dialog.Show();

                foreach (string format in new[] { "FLAC", "Vorbis", "AAC", "WAV" })
                {
                    List<string> status = Convert(dialog, ac3, format);
                    string output = Path.ChangeExtension(ac3, Utility.ConvertAudioFormatToExtension(Utility.ConvertAudioFormatFromName(format)));
                    // A margin of half a second either way around the three-second input allows
                    // for encoder padding and frame rounding.
                    Assert.InRange(Media.Duration(output), 2.5, 3.5);
                    Assert.Equal("2", Media.Probe(output, "stream=channels"));
                    Assert.Contains(status, text => text.StartsWith("Encoding Audio...") || text.StartsWith("Converting Audio..."));
                    // No .avs file may remain beside the source.
                    Assert.False(File.Exists(Path.ChangeExtension(ac3, "avs")));
                }

                Convert(dialog, wav, "FLAC");
                Assert.InRange(Media.Duration(Path.ChangeExtension(wav, "flac")), 2.5, 3.5);
                // The WAV source stays in place after the conversion.
                Assert.True(File.Exists(wav));
            }
        }
    }
}
