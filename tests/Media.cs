/*
 * Wraps the command-line tools that make test media and probe results, and the means of answering
 * the application's modal dialogs. Run starts a process and collects its output. FFmpeg, Probe and
 * Duration build on Run, and MakeSource and MakeDvd call the generators in turn into a given
 * folder. AnswerDialogs is the base of every dialog helper: a timer polls the open forms while the
 * caller's action is blocked in a modal loop, and the file, folder and plain-result helpers only
 * supply what each answer does. Find, Click, ClickMenu and WaitFor reach into forms by control
 * name and pump messages.
 */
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
            // A GUID in the name keeps each call's folder distinct.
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
                // Standard error is read asynchronously while standard output is read to its end,
                // so neither pipe can fill and stall the child. The error text only feeds the
                // exception message.
                process.ErrorDataReceived += (sender, e) => error += e.Data + "\n";
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                // WaitForExit with no timeout also waits for the asynchronous error reads to
                // finish, so error is complete before it is used.
                process.WaitForExit();

                // Any non-zero exit throws with the command line and the collected stderr, so a
                // failing tool stops the test at once.
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(program + " " + arguments + " failed: " + error);
                }

                // Output is trimmed so that single-value probes compare as plain strings such as
                // 60.
                return output.Trim();
            }
        }

        internal static string FFmpeg(string arguments)
        {
            // Reports errors only, never reads from stdin and overwrites existing files.
            return Run("ffmpeg", "-v error -nostdin -y " + arguments);
        }

        internal static string Probe(string file, string entries, string stream = "")
        {
            // With no wrappers and no keys, ffprobe prints bare values, one per line.
            return Run("ffprobe", "-v error " + stream + " -show_entries " + entries + " -of default=noprint_wrappers=1:nokey=1 \"" + file + "\"");
        }

        internal static double Duration(string file)
        {
            // The invariant culture is used because ffprobe writes a dot as its decimal separator.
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
                // Track i gets a tone of 440 + 110 × i Hz and a name with id 0x8i and its delay.
                // For i = 1 with delay 100 in a source named first, that is "first - 0x81 - AUDIO
                // - AC3 - 2ch - 48Khz - DELAY 100ms.ac3".
                FFmpeg("-f lavfi -i sine=frequency=" + (440 + 110 * i) + ":sample_rate=48000 -t " + seconds + " -ac 2 -c:a ac3 \"" +
                    Path.Combine(folder, name + " - 0x8" + i + " - AUDIO - AC3 - 2ch - 48Khz - DELAY " + audioDelays[i] + "ms.ac3") + "\"");
            }

            return source;
        }

        /// <summary>
        /// A DVD-Video folder made with ffmpeg, spumux and dvdauthor: NTSC 4:3 with AC3, MPEG and
        /// LPCM audio and chapters every 2 seconds of 6, or PAL 16:9 with AC3 audio, a subtitle
        /// and chapters every 12 seconds of 24.
        /// </summary>
        internal static string MakeDvd(string folder, bool pal)
        {
            string mpeg = Path.Combine(folder, "title.mpg");
            string standard = pal ? "pal" : "ntsc";
            // One ffmpeg call writes the DVD-format program stream. NTSC maps the video and all
            // three tones as AC3, MP2 and big-endian 16-bit PCM, while PAL maps the video and the
            // first tone only.
            Run("ffmpeg", "-v fatal -nostdin -y -f lavfi -i testsrc=size=" + (pal ? "720x576:rate=25" : "720x480:rate=30000/1001") +
                " -f lavfi -i sine=frequency=440:sample_rate=48000 -f lavfi -i sine=frequency=660:sample_rate=48000" +
                " -f lavfi -i sine=frequency=880:sample_rate=48000 -t " + (pal ? 24 : 6) + " -map 0 -map 1" +
                (pal ? " -aspect 16:9" : " -map 2 -map 3 -aspect 4:3 -c:a:1 mp2 -c:a:2 pcm_s16be") +
                " -c:v mpeg2video -b:v 3M -c:a:0 ac3 -ac 2 -ar 48000 -f dvd \"" + mpeg + "\"");
            string xml = Path.Combine(folder, "dvd.xml");
            // Chapter start times, in seconds, for dvdauthor.
            string chapters = pal ? "0,12" : "0,2,4";

            if (pal)
            {
                string image = Path.Combine(folder, "subtitle.png");
                // convert draws a white bar on a transparent 720×576 palette image, which spumux
                // takes as the subpicture.
                Run("convert", "-size 720x576 xc:transparent -fill white -draw \"rectangle 100,480 600,520\" -colors 3 -type PaletteMatte PNG8:\"" + image + "\"");
                File.WriteAllText(xml, "<subpictures><stream><spu start=\"00:00:01.00\" end=\"00:00:03.00\" image=\"" + image + "\"/></stream></subpictures>");
                // spumux writes to a side file that replaces the MPEG only when spumux succeeds,
                // because redirecting a file into itself through the shell would truncate it.
                Run("bash", "-c \"spumux -m dvd '" + xml + "' < '" + mpeg + "' > '" + mpeg + ".sub' 2>/dev/null && mv '" + mpeg + ".sub' '" + mpeg + "'\"");
            }

            // The same xml path is reused, now for the dvdauthor project: one title set with one
            // program chain over the MPEG, languages en, fr and de, and an English subpicture
            // stream for PAL.
            File.WriteAllText(xml, "<dvdauthor dest=\"" + Path.Combine(folder, "DVD") + "\"><vmgm/><titleset><titles><video format=\"" + standard +
                "\" aspect=\"" + (pal ? "16:9\" widescreen=\"nopanscan" : "4:3") + "\"/><audio lang=\"en\"/><audio lang=\"fr\"/><audio lang=\"de\"/>" +
                (pal ? "<subpicture lang=\"en\"/>" : string.Empty) + "<pgc><vob file=\"" + mpeg + "\" chapters=\"" + chapters + "\"/></pgc></titles></titleset></dvdauthor>");
            // VIDEO_FORMAT is set in dvdauthor's environment to match the standard. Its output is
            // discarded, and only its exit code counts.
            Run("bash", "-c \"VIDEO_FORMAT=" + standard.ToUpperInvariant() + " dvdauthor -x '" + xml + "' > /dev/null 2>&1\"");
            return Path.Combine(folder, "DVD");
        }

        /// <summary>
        /// Answers each dialog of type T that the action opens (message boxes included, as Form),
        /// once it shows.
        /// </summary>
        internal static void AnswerDialogs<T>(Action<T> answer, Action action) where T : Form
        {
            // A Windows Forms timer ticks on the UI thread through the message loop, so it keeps
            // firing while the action sits inside a dialog's own modal loop.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    // The forms are copied to a list first because an answer can close a form and
                    // change OpenForms. A dialog still shown at the next tick is answered again,
                    // so answers that span several ticks must guard themselves, as PickFiles does.
                    foreach (T form in Application.OpenForms.OfType<T>().Where(form => form.Modal && form.Visible).ToList())
                    {
                        answer(form);
                    }
                };
                timer.Start();
                // The timer runs only while the action runs, and disposing it afterwards stops any
                // further answers.
                action();
            }
        }

        /// <summary>
        /// Types the file name into the file dialog the action opens, as a person would, and
        /// presses Open.
        /// </summary>
        internal static void AnswerFileDialog(string filename, Action action)
        {
            AnswerDialogs<Form>(form => TypeAndOpen(form, filename), action);
        }

        /// <summary>
        /// Opens the folder in the file dialog the action opens, as a person would, then picks the
        /// listed files whose names hold the text and presses Open; with none listed, cancels.
        /// </summary>
        internal static void PickFiles(string folder, string text, Action action)
        {
            bool opened = false;
            AnswerDialogs<Form>(form =>
            {
                if (!opened)
                {
                    // The first answer types the folder and presses Open, which navigates into it;
                    // later ticks find the same dialog listing that folder.
                    opened = true;
                    TypeAndOpen(form, folder);
                    return;
                }

                // Single requires exactly one ListView placed directly on the form.
                ListView files = form.Controls.OfType<ListView>().Single();

                foreach (ListViewItem item in files.Items)
                {
                    // Each item is selected or deselected by whether its name holds the text,
                    // which also clears earlier selections.
                    item.Selected = item.Text.Contains(text);
                }

                if (files.SelectedItems.Count == 0)
                {
                    form.DialogResult = DialogResult.Cancel;
                    return;
                }

                PressOpen(form);
            }, action);
        }

        private static void TypeAndOpen(Form form, string name)
        {
            // Among the ComboBoxes of exactly that type, excluding subclasses, the second one
            // takes the typed name.
            form.Controls.OfType<ComboBox>().Where(box => box.GetType() == typeof(ComboBox)).ElementAt(1).Text = name;
            PressOpen(form);
        }

        private static void PressOpen(Form form)
        {
            // Exactly one button captioned Open must exist.
            form.Controls.OfType<Button>().Single(button => button.Text == "Open").PerformClick();
        }

        /// <summary>
        /// Chooses the folder in the folder dialog the action opens.
        /// </summary>
        internal static void AnswerFolderDialog(string folder, Action action)
        {
            AnswerDialogs<Form>(form =>
            {
                // The shown form holds its FolderBrowserDialog in a non-public instance field
                // named owner, and SelectedPath is set on that object before the form closes with
                // OK.
                FolderBrowserDialog browse = (FolderBrowserDialog)form.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                browse.SelectedPath = folder;
                form.DialogResult = DialogResult.OK;
            }, action);
        }

        internal static void AnswerDialogs(DialogResult result, Action action)
        {
            AnswerDialogs<Form>(form => form.DialogResult = result, action);
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; Single throws when the name matches no control or more
            // than one.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Clicks a control that has no PerformClick, such as a picture box used as a button.
        /// </summary>
        internal static void Click(Control control)
        {
            // OnClick is protected, so it is invoked through reflection, which raises the
            // control's Click event.
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { EventArgs.Empty });
        }

        internal static void ClickMenu(Form1 form, string name)
        {
            // Only items directly under each top-level menu are searched, not nested submenus.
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

            // An item name that is not found throws, with that name as the message.
            throw new ArgumentException(name);
        }

        /// <summary>
        /// Pumps the window messages until the condition holds.
        /// </summary>
        internal static void WaitFor(Func<bool> condition, int seconds = 120)
        {
            // The condition is checked before the first wait, so a condition that already holds
            // returns at once.
            DateTime end = DateTime.Now.AddSeconds(seconds);

            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException();
                }

                // DoEvents lets queued window messages and timer ticks run while the test thread
                // waits.
                Application.DoEvents();
                System.Threading.Thread.Sleep(50);
            }
        }
    }
}
