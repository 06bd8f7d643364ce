/*
 * Tests for the DVDSwarm forms and the Simd class, written with xUnit. The first test changes
 * preferences through the main window's menu and dialog, then builds a second Form1 to check that
 * the choices came back from the settings file. Another test builds a PreferencesDialog from a
 * ConfigurationInfo and checks that ConfigurationData returns the same values. The last two tests
 * check the About box labels and compare Simd's feature flags with the processor's flags line in
 * /proc/cpuinfo.
 */
namespace DVDSwarm.Tests
{
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DVDSwarm.Tools.X264;
    using Xunit;

    public class StartTests
    {
        [Fact]
        public void PreferencesChangedFromTheMainWindowAreKeptAcrossStarts()
        {
            // The settings file is removed first, so the new form starts without saved settings
            // and the dialog must show Matroska.
            File.Delete(Form1.SettingsFilename);

            try
            {
                // The first form is disposed before the second is built, so the second form can
                // only learn the choices from what was saved.
                using (Form1 form = new Form1())
                {
                    form.Show();
                    // The second delegate clicks the menu item that opens the dialog. The first
                    // delegate then changes three fields and clicks OK.
                    Media.AnswerDialogs<PreferencesDialog>(dialog =>
                    {
                        Assert.Equal("Matroska", Media.Find<ComboBox>(dialog, "comboBoxContainerFormat").Text);
                        Media.Find<ComboBox>(dialog, "comboBoxContainerFormat").Text = "MPEG-4";
                        Media.Find<NumericUpDown>(dialog, "numericUpDownAudioDelay").Value = 120;
                        Media.Find<ComboBox>(dialog, "comboBoxVideoQuality").Text = "Low";
                        Media.Find<Button>(dialog, "buttonOK").PerformClick();
                    }, () => Media.ClickMenu(form, "menuItemPreferences"));
                }

                using (Form1 form = new Form1())
                {
                    Assert.Equal(OutputContainerFormat.Mpeg4, form.Configuration.ContainerFormat);
                    Assert.Equal(120, form.Configuration.AudioDelay);
                    Assert.Equal(EncoderQualityOption.Low, form.Configuration.VideoEncoderQualityOption);
                }
            }
            finally
            {
                // Without this cleanup, later runs and tests would start with MPEG-4, a 120 delay
                // and Low quality.
                File.Delete(Form1.SettingsFilename);
            }
        }

        [Fact]
        public void PreferencesDialogHandsBackWhatItShows()
        {
            ConfigurationInfo config = new ConfigurationInfo
            {
                AudioDelay = -250,
                AudioFormat = AudioFormat.Flac,
                ContainerFormat = OutputContainerFormat.Mpeg4,
                Crop = CropMode.Aspect,
                ThrottleSeconds = 30,
                UncheckSubtitles = true,
                VideoEncoderQualityOption = EncoderQualityOption.Fast,
                X264EncoderEfficiency = EncoderEfficiency.Slow
            };

            using (PreferencesDialog dialog = new PreferencesDialog(config))
            {
                // The dialog is never shown, so these values come straight from the constructor
                // and the ConfigurationData getter.
                ConfigurationInfo result = dialog.ConfigurationData;
                Assert.Equal(-250, result.AudioDelay);
                Assert.Equal(AudioFormat.Flac, result.AudioFormat);
                Assert.Equal(OutputContainerFormat.Mpeg4, result.ContainerFormat);
                Assert.Equal(CropMode.Aspect, result.Crop);
                Assert.Equal(30, result.ThrottleSeconds);
                Assert.True(result.UncheckSubtitles);
                Assert.Equal(EncoderQualityOption.Fast, result.VideoEncoderQualityOption);
                Assert.Equal(EncoderEfficiency.Slow, result.X264EncoderEfficiency);

                // WAV is no job output format, and "None" is no container.
                ComboBox formats = (ComboBox)dialog.Controls.Find("comboBoxAudioFormat", true).Single();
                ComboBox containers = (ComboBox)dialog.Controls.Find("comboBoxContainerFormat", true).Single();
                Assert.DoesNotContain("WAV", formats.Items.Cast<string>());
                Assert.DoesNotContain("None", containers.Items.Cast<string>());
            }
        }

        [Fact]
        public void AboutBoxShowsTheAssemblyTitleVersionAndCopyright()
        {
            using (AboutBoxDialog dialog = new AboutBoxDialog())
            {
                Assert.Equal("About DVDSwarm", dialog.Text);
                // This label expects the assembly version to be exactly 1.0.0.0.
                Assert.Equal("Version 1.0.0.0", dialog.Controls.Find("labelVersion", true).Single().Text);
                Assert.Contains("Copyright", dialog.Controls.Find("labelCopyright", true).Single().Text);
            }
        }

        [Fact]
        public void SimdReadsTheProcessorFeaturesThroughTheNativeLibrary()
        {
            Simd simd = new Simd();
            Assert.True(simd.DllExists);
            // If no line starts with "flags", the empty string makes both expected values false.
            // The leading space stops a match inside another flag name.
            string flags = File.ReadAllLines("/proc/cpuinfo").FirstOrDefault(line => line.StartsWith("flags")) ?? string.Empty;
            Assert.Equal(flags.Contains(" sse2"), simd.HasSse2);
            Assert.Equal(flags.Contains(" mmx"), simd.HasMmx);
        }
    }
}
