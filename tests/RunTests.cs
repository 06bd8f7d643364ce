/*
 * Runs whole encoding jobs from Form1 on generated sources and checks the muxed files with
 * ffprobe. It also checks that cancelling removes output, that a tool that cannot start fails its
 * job, and what argument string x264 gets. Jobs are added and configured through their JobInfo and
 * the trim dialog, started with RunJobs, and awaited with WaitForRun or WaitFor before their
 * results are read. Tool failures are made by clearing the execute bit on files in the Tools
 * folder and restoring it in a finally block.
 */
namespace DVDSwarm.Tests
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using System.Linq;
    using Xunit;

    public class RunTests
    {
        [Fact]
        public void QueuedJobsEncodeAndMuxIntoTheChosenContainer()
        {
            string folder = Media.NewFolder();
            // first is 2 s with tracks delayed -40 and 100 ms; second is 5 s with tracks at 0 and
            // 200 ms.
            string first = Media.MakeSource(folder, "first", 2, -40, 100);
            string second = Media.MakeSource(folder, "second", 5, 0, 200);

            using (Form1 form = new Form1())
            {
                form.Show();
                form.Configuration.Throttle = false;
                JobInfo one = form.AddVideoJob(first);
                // Only the negative-delay track becomes AAC; the 100 ms track becomes AC3.
                one.AudioTracks.ForEach(track => track.OutputFormat = track.Delay < 0 ? AudioFormat.Aac : AudioFormat.Ac3);
                JobInfo two = form.AddVideoJob(second);
                two.AudioTracks[0].OutputFormat = AudioFormat.Ac3;
                two.AudioTracks[1].OutputFormat = AudioFormat.Flac;
                two.AudioTracks[1].Normalize = true;

                // The second job is trimmed through the dialog: an end before the start is refused,
                // the dialog stays open and one Cancel closes it, leaving the job untrimmed. Opened
                // again, the dialog shows that and takes 1 s to 4 s.
                form.SelectJob(1);
                // busy blocks new answers while a button click is still posted. refusing remembers
                // the first dialog, the one given an end before its start.
                bool busy = false;
                JobTrimDialog refusing = null;
                int refused = 0;
                int cancels = 0;
                bool untrimmedShown = false;
                // The first dialog gets start 5 and end 4, and its OK is refused with a message
                // box, which the non-trim branch answers and counts. The same dialog, still open,
                // gets Cancel on a later tick. The second menu click then opens a new dialog,
                // which is checked for untrimmed defaults and given 1 s to 4 s.
                Media.AnswerDialogs<Form>(dialog =>
                {
                    if (!(dialog is JobTrimDialog))
                    {
                        refused++;
                        dialog.DialogResult = DialogResult.OK;
                    }
                    else if (!busy)
                    {
                        busy = true;
                        CheckBox toEnd = Media.Find<CheckBox>(dialog, "checkBoxTrimToEnd");
                        NumericUpDown start = Media.Find<NumericUpDown>(dialog, "numericUpDownStartTimecodeSeconds");
                        string button = "buttonOK";
                        if (dialog == refusing)
                        {
                            cancels++;
                            button = "buttonCancel";
                        }
                        else
                        {
                            // Only the second dialog sees refusing already set, so only it records
                            // whether the untrimmed defaults, trim to end and start 0, are shown.
                            untrimmedShown = refusing != null && toEnd.Checked && start.Value == 0;
                            start.Value = refusing == null ? 5 : 1;
                            refusing = refusing ?? (JobTrimDialog)dialog;
                            toEnd.Checked = false;
                            Media.Find<NumericUpDown>(dialog, "numericUpDownEndTimecodeSeconds").Value = 4;
                        }
                        // The click is posted to the dialog's queue so that it runs after this
                        // tick returns. busy stays set until then so that no later tick answers
                        // the same dialog twice.
                        dialog.BeginInvoke(new Action(() =>
                        {
                            Media.Find<Button>(dialog, button).PerformClick();
                            busy = false;
                        }));
                    }
                }, () =>
                {
                    // Both clicks run inside the action, so the timer answers the dialogs of both.
                    Media.ClickMenu(form, "menuItemTrimJob");
                    Media.ClickMenu(form, "menuItemTrimJob");
                });
                Assert.Equal(1, refused);
                Assert.Equal(1, cancels);
                Assert.True(untrimmedShown);
                // 1 s and 4 s become 30 and 120 frames.
                Assert.Equal(new[] { 30, 120 }, new[] { two.TrimStartTimecode.TotalFrames, two.TrimEndTimecode.TotalFrames });

                // The first job alone into MPEG-4, then what is still queued into Matroska, under a
                // locale whose decimal separator is a comma.
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = new System.Globalization.CultureInfo("de-DE");
                form.Configuration.ContainerFormat = OutputContainerFormat.Mpeg4;
                form.SelectJob(0);
                // A single-job run on the selected first job leaves the second job queued.
                form.RunJobs(JobRunMode.SingleJobRun);
                form.WaitForRun();
                Assert.Equal(JobStatus.Completed, one.Status);
                Assert.Equal(JobStatus.Queued, two.Status);
                form.Configuration.ContainerFormat = OutputContainerFormat.Matroska;
                form.Configuration.ShutdownAfterRun = true;
                string shutdownLog = Path.Combine(Application.StartupPath, "Tools", "shutdown.log");
                // The log is deleted first so that its later appearance shows this run wrote it.
                File.Delete(shutdownLog);
                form.RunJobs(JobRunMode.MultiJobRun);
                form.WaitForRun();
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
                Assert.Equal(JobStatus.Completed, two.Status);
                Media.WaitFor(() => File.Exists(shutdownLog));

                string mp4 = Path.Combine(folder, "first.mp4");
                Assert.Equal("60", Media.Probe(mp4, "stream=nb_frames", "-select_streams v:0"));
                // The AAC track's -40 ms delays the video by 40 ms instead, and the AC3 track by
                // 140 ms.
                string[] streams = Media.Probe(mp4, "stream=codec_name,start_time").Split('\n');
                // The probe prints a codec name and a start time for each of the three streams in
                // turn. Each pair is joined and the pairs are sorted, so stream order does not
                // matter. 100 ms + 40 ms gives the AC3 start of 0.140.
                Assert.Equal(new[] { "aac 0.000000", "ac3 0.140000", "h264 0.040000" }, Enumerable.Range(0, 3).Select(i => streams[2 * i] + " " + streams[2 * i + 1]).OrderBy(stream => stream));
                string mkv = Path.Combine(folder, "second.mkv");
                Assert.Equal("h264,ac3,flac", Media.Probe(mkv, "stream=codec_name").Replace("\n", ","));
                // AviSynth's Trim keeps both end frames: 30 to 120.
                Assert.Equal("91", Media.Probe(mkv, "stream=nb_read_frames", "-count_frames -select_streams v:0"));
                // The second audio track, the FLAC one, starts at its 200 ms delay.
                Assert.Equal(0.2, double.Parse(Media.Probe(mkv, "stream=start_time", "-select_streams a:1")), 2);
                // The normalized FLAC track peaks at full scale.
                Assert.Contains("max_volume: 0.0 dB", Media.Run("bash", "-c \"ffmpeg -nostdin -i '" + mkv + "' -map 0:a:1 -af volumedetect -f null - 2>&1 | grep max_volume\""));

                foreach (string name in new[] { "first", "second" })
                {
                    // Each job's log beside its source must hold the completion line, and no WAV
                    // or raw .264 intermediates may be left.
                    Assert.Contains("==> Job Completed", File.ReadAllText(Path.Combine(folder, name + " - DVDSwarm Log.txt")));
                    Assert.Empty(Directory.GetFiles(folder, name + "*.wav"));
                    Assert.Empty(Directory.GetFiles(folder, name + ".264"));
                }
            }
        }

        [Fact]
        public void CancelledRunLeavesNoOutput()
        {
            string folder = Media.NewFolder();
            // A 60-second source keeps the run busy long enough to cancel it midway.
            string source = Media.MakeSource(folder, "long", 60, 0);

            using (Form1 form = new Form1())
            {
                form.Show();
                JobInfo job = form.AddVideoJob(source);
                form.RunJobs(JobRunMode.MultiJobRun);
                // The raw .264 appearing shows that encoding has begun before the run is
                // cancelled.
                Media.WaitFor(() => File.Exists(Path.Combine(folder, "long.264")));
                form.CancelRun();
                form.WaitForRun();

                Assert.Equal(JobStatus.Cancelled, job.Status);
                Assert.Equal(JobRunMode.Ended, form.RunMode);
                // The pattern long.* does not match the audio track named "long - 0x80 ...", so
                // only the source may remain. Every other file whose name starts with long. is
                // gone.
                Assert.Equal(new[] { source }, Directory.GetFiles(folder, "long.*"));
            }
        }
    
        [Fact]
        public void AToolThatCannotStartFailsItsJobAndEndsTheRun()
        {
            string folder = Media.NewFolder();
            string source = Media.MakeSource(folder, "short", 1, 0);

            using (Form1 form = new Form1())
            {
                form.Show();
                JobInfo job = form.AddVideoJob(source);

                // Each tool of the run, with the track format and container that reach it.
                foreach (Tuple<string, AudioFormat, OutputContainerFormat> step in new[]
                {
                    Tuple.Create("DGIndex.exe", AudioFormat.Ac3, OutputContainerFormat.Matroska),
                    Tuple.Create("x264.exe", AudioFormat.Ac3, OutputContainerFormat.Matroska),
                    Tuple.Create("wavi.exe", AudioFormat.Flac, OutputContainerFormat.Matroska),
                    Tuple.Create("flac.exe", AudioFormat.Flac, OutputContainerFormat.Matroska),
                    Tuple.Create("oggenc2.exe", AudioFormat.Vorbis, OutputContainerFormat.Matroska),
                    Tuple.Create("NeroAacEnc.exe", AudioFormat.Aac, OutputContainerFormat.Matroska),
                    Tuple.Create("mkvmerge.exe", AudioFormat.Ac3, OutputContainerFormat.Matroska),
                    Tuple.Create("MP4Box.exe", AudioFormat.Ac3, OutputContainerFormat.Mpeg4),
                })
                {
                    // Each step sets the audio format and container that make the run reach that
                    // tool.
                    job.AudioTracks[0].OutputFormat = step.Item2;
                    form.Configuration.ContainerFormat = step.Item3;
                    string tool = Path.Combine(Application.StartupPath, "Tools", step.Item1);
                    // Clearing the execute bit makes starting the tool fail.
                    Media.Run("chmod", "-x \"" + tool + "\"");
                    try
                    {
                        form.RunJobs(JobRunMode.SingleJobRun);
                        // Waits up to 30 s for the run to end on its own.
                        Media.WaitFor(() => form.RunMode == JobRunMode.Ended, 30);
                    }
                    finally
                    {
                        // The bit is restored and the run cancelled and awaited even if the wait
                        // timed out, so the next step starts from an ended run with every tool
                        // runnable.
                        Media.Run("chmod", "+x \"" + tool + "\"");
                        form.CancelRun();
                        form.WaitForRun();
                    }

                    // The tool name is the failure message, naming the step whose job did not
                    // fail.
                    Assert.True(JobStatus.Failed == job.Status, step.Item1);
                }
            }
        }

        [Fact]
        public void X264ArgumentsFollowTheQualityEfficiencyAndAnimationChoices()
        {
            // Archival quality at 480 lines gives crf 19. With the last argument true, --tune
            // animation appears and no Film tuning is passed.
            string arguments = Tools.X264.Utility.GenerateArguments("in.avs", "out.264", EncoderQualityOption.Archival, Tools.X264.DecoderLevel.Auto,
                Tools.X264.EncoderEfficiency.VeryFast, Tools.X264.InputTuning.Film, Tools.X264.OutputProfile.None, 480, false, true);
            Assert.Equal(" --crf 19 --tune animation --preset veryfast --subme 10 --trellis 2 --output \"out.264\" \"in.avs\"", arguments);
            // A PAL source's 576 lines take the 576 table, and each tuning is x264's own word.
            arguments = Tools.X264.Utility.GenerateArguments("in.avs", "out.264", EncoderQualityOption.Archival, Tools.X264.DecoderLevel.Auto,
                Tools.X264.EncoderEfficiency.Medium, Tools.X264.InputTuning.Grain, Tools.X264.OutputProfile.None, 576, false, false);
            // With 576 lines Archival gives crf 17 rather than 19. With the last argument false,
            // the Grain tuning is passed as --tune grain.
            Assert.StartsWith(" --crf 17 --tune grain ", arguments);
        }
    }
}
