namespace DVDSwarm.Tests
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Makes test input with Debian's ffmpeg and dvdauthor, and reads results back with ffprobe.
    /// </summary>
    internal static class Media
    {
        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dvdswarm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        internal static string Run(string program, string arguments)
        {
            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(program, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                process.Start();
                string error = null;
                process.ErrorDataReceived += (sender, e) => error += e.Data + "\n";
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " " + arguments + " failed: " + error);
                }

                return output.Trim();
            }
        }

        internal static string FFmpeg(string arguments)
        {
            return Run("ffmpeg", "-v error -nostdin -y " + arguments);
        }

        internal static string Probe(string file, string entries, string stream = "")
        {
            return Run("ffprobe", "-v error " + stream + " -show_entries " + entries + " -of default=noprint_wrappers=1:nokey=1 \"" + file + "\"");
        }

        internal static double Duration(string file)
        {
            return double.Parse(Probe(file, "format=duration"), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// An MPEG-2 source of the given seconds at 29.97 fps, 4:3, and AC3 tracks beside it named
        /// as the DVD demux names them.
        /// </summary>
        internal static string MakeSource(string folder, string name, int seconds, params int[] audioDelays)
        {
            string source = Path.Combine(folder, name + ".m2v");
            FFmpeg("-f lavfi -i testsrc=size=352x240:rate=30000/1001 -t " + seconds + " -c:v mpeg2video -aspect 4:3 -b:v 2M -f mpeg2video \"" + source + "\"");

            for (int i = 0; i < audioDelays.Length; i++)
            {
                FFmpeg("-f lavfi -i sine=frequency=" + (440 + 110 * i) + ":sample_rate=48000 -t " + seconds + " -ac 2 -c:a ac3 \"" +
                    Path.Combine(folder, name + " - 0x8" + i + " - AUDIO - AC3 - 2ch - 48Khz - DELAY " + audioDelays[i] + "ms.ac3") + "\"");
            }

            return source;
        }

        /// <summary>
        /// Answers each dialog of type T that the action opens (message boxes included, as Form),
        /// once it shows.
        /// </summary>
        internal static void AnswerDialogs<T>(Action<T> answer, Action action) where T : Form
        {
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (T form in Application.OpenForms.OfType<T>().Where(form => form.Modal && form.Visible).ToList())
                    {
                        answer(form);
                    }
                };
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Types the file name into the file dialog the action opens, as a person would, and
        /// presses Open.
        /// </summary>
        internal static void AnswerFileDialog(string filename, Action action)
        {
            AnswerDialogs<Form>(form =>
            {
                form.Controls.OfType<ComboBox>().Where(box => box.GetType() == typeof(ComboBox)).ElementAt(1).Text = filename;
                form.Controls.OfType<Button>().Single(button => button.Text == "Open").PerformClick();
            }, action);
        }

        internal static void AnswerDialogs(DialogResult result, Action action)
        {
            AnswerDialogs<Form>(form => form.DialogResult = result, action);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        internal static void ClickMenu(Form1 form, string name)
        {
            foreach (ToolStripMenuItem menu in form.MainMenuStrip.Items)
            {
                foreach (ToolStripItem item in menu.DropDownItems)
                {
                    if (item.Name == name)
                    {
                        item.PerformClick();
                        return;
                    }
                }
            }

            throw new ArgumentException(name);
        }

        /// <summary>
        /// Pumps the window messages until the condition holds.
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int seconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);

            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }

                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }
    }
}
