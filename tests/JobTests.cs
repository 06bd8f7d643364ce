/*
 * Drives Form1 through adding video jobs from generated MPEG-2 sources and checks what it reads
 * from each source and from the tracks beside it. One test covers the read properties, the refusal
 * of clashing sources and the reuse of an index log that already exists. The other adds, edits and
 * removes tracks, trims the job through its dialog and removes the job. Each dialog is answered by
 * the Media helpers while the menu click or call that opens it is still running.
 */
namespace DVDSwarm.Tests
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using DVDSwarm.Dvd;
    using Xunit;

    public class JobTests
    {
        [Fact]
        public void AddedSourceShowsItsIndexAndTheTracksBesideIt()
        {
            string folder = Media.NewFolder();
            string source = Media.MakeSource(folder, "movie", 2, 120);

            using (Form1 form = new Form1())
            {
                form.Show();
                // The source is added through the file dialog, with its path typed as a person
                // would.
                Media.AnswerFileDialog(source, () => Media.ClickMenu(form, "menuItemAddJob"));
                JobInfo job = Assert.Single(form.Jobs);

                // MakeSource writes 352×240 video at 30000/1001 fps and 4:3, and its 2 s at that
                // rate make 60 frames.
                Assert.Equal(352, job.SourceWidth);
                Assert.Equal(240, job.SourceHeight);
                Assert.Equal(VideoFramerate.Fps30, job.Framerate);
                Assert.Equal(VideoAspectRatio.Aspect_1_33, job.DisplayAspectRatio);
                Assert.Equal(60, job.FrameCount);
                Assert.Equal(VideoProcessingType.NtscHybridVideo, job.Processing);
                AudioTrackInfo track = Assert.Single(job.AudioTracks);
                Assert.Equal(AudioFormat.Ac3, track.Format);
                // The delay comes from the track's file name, which MakeSource writes with DELAY
                // 120ms.
                Assert.Equal(120, track.Delay);
                // Adding the source leaves no .log beside it, whereas the film case below puts one
                // there itself with DGIndex.
                Assert.False(File.Exists(Path.ChangeExtension(source, "log")));

                // The same source again, or another source writing the same output, is refused.
                Media.AnswerDialogs(DialogResult.OK, () => Assert.Null(form.AddVideoJob(source)));
                File.Copy(source, Path.ChangeExtension(source, "mpg"));
                Media.AnswerDialogs(DialogResult.OK, () => Assert.Null(form.AddVideoJob(Path.ChangeExtension(source, "mpg"))));
                // Neither refused add left a job behind.
                Assert.Single(form.Jobs);

                // Index files already beside a source are read instead of indexing it again; a
                // film type line with its percentage gives film, and a trim from its frame 30 starts
                // the 23.976 fps output at frame 24.
                string film = Media.MakeSource(folder, "film", 2);
                // ChangeExtension with null strips .m2v, giving the base path DGIndex writes to,
                // so its log lands at film.log beside the source.
                string index = Path.ChangeExtension(film, null);
                Media.Run(Path.Combine(Application.StartupPath, "Tools", "DGIndex.exe"), "-i \"" + film + "\" -o \"" + index + "\" -exit");
                // Only the log's video type line is rewritten, so the film result can come only
                // from reading this file.
                File.WriteAllText(index + ".log", File.ReadAllText(index + ".log").Replace("Video Type: NTSC", "Video Type: Film 100%"));
                JobInfo filmJob = form.AddVideoJob(film);
                Assert.Equal(VideoType.NtscFilm, filmJob.VideoType);
                Media.AnswerDialogs<JobTrimDialog>(dialog =>
                {
                    Media.Find<RadioButton>(dialog, "radioButtonTrimByFrame").Checked = true;
                    Media.Find<NumericUpDown>(dialog, "numericUpDownStartFrameNumber").Value = 30;
                    Media.Find<Button>(dialog, "buttonOK").PerformClick();
                }, () => Media.ClickMenu(form, "menuItemTrimJob"));
                // 30 × 23.976 / 29.97 = 24, the same point in time at the lower rate.
                Assert.Equal(24, filmJob.TrimOutputStartTimecode.TotalFrames);
            }
        }
    
        [Fact]
        public void JobTracksAreAddedEditedRemovedAndTheJobIsTrimmedAndRemoved()
        {
            string folder = Media.NewFolder();
            string source = Media.MakeSource(folder, "movie", 2, 0);
            string extra = Path.Combine(folder, "extra DELAY -80ms.ac3");
            string empty = Path.Combine(folder, "empty.ac3");
            // At this point the source's own AC3 track is the only .ac3 file, so index 0 is that
            // file. The copy's name carries a delay of -80 ms.
            File.Copy(Directory.GetFiles(folder, "*.ac3")[0], extra);
            File.WriteAllBytes(empty, new byte[0]);

            using (Form1 form = new Form1())
            {
                form.Show();
                JobInfo job = form.AddVideoJob(source);
                DVDSwarm.Utility.AddAudioTracks(job, form.Configuration, new[] { extra, extra, empty });
                // The count is the source's own track plus one copy of extra, so the repeated path
                // and the empty file add nothing.
                Assert.Equal(2, job.AudioTracks.Count);
                Assert.Equal(-80, job.AudioTracks[1].Delay);

                ListView tracks = Media.Find<ListView>(form, "listViewAudioTracks");
                // Selecting the job fills the audio track list, in which item 1 is the extra
                // track.
                form.SelectJob(0);
                tracks.Items[1].Selected = true;
                Media.AnswerDialogs<EditJobAudioTrackDialog>(dialog =>
                {
                    Media.Find<ComboBox>(dialog, "comboBoxOutputFormat").Text = "FLAC";
                    Media.Find<NumericUpDown>(dialog, "numericUpDownDelay").Value = 250;
                    dialog.DialogResult = DialogResult.OK;
                }, () => Media.ClickMenu(form, "menuItemEditAudioTrack"));
                // FLAC typed into the combo becomes AudioFormat.Flac, and the spin box value
                // becomes the delay as it stands.
                Assert.Equal(AudioFormat.Flac, job.AudioTracks[1].OutputFormat);
                Assert.Equal(250, job.AudioTracks[1].Delay);

                tracks.Items[0].Selected = true;
                // Removing item 0 drops the source's own track and keeps the edited extra track.
                Media.ClickMenu(form, "menuItemRemoveAudioTrack");
                Assert.Equal(extra, Assert.Single(job.AudioTracks).Filename);

                Media.AnswerDialogs<JobTrimDialog>(dialog =>
                {
                    Media.Find<RadioButton>(dialog, "radioButtonTrimByFrame").Checked = true;
                    Media.Find<NumericUpDown>(dialog, "numericUpDownStartFrameNumber").Value = 30;
                    Media.Find<Button>(dialog, "buttonOK").PerformClick();
                }, () => Media.ClickMenu(form, "menuItemTrimJob"));
                Assert.True(job.Trim);
                Assert.Equal(30, job.TrimStartTimecode.TotalFrames);
                // For this non-film job the output start equals the trim start, unlike the film
                // job above, where 30 became 24.
                Assert.Equal(30, job.TrimOutputStartTimecode.TotalFrames);

                Media.ClickMenu(form, "menuItemRemoveJob");
                Assert.Empty(form.Jobs);
            }
        }
    }
}
