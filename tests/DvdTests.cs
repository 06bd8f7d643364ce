/*
 * Builds DVD-Video folders with the Media helpers and opens them in the demux dialog by answering
 * its folder dialogs. It then checks what the dialog reads from the IFO files, what its tree and
 * chapters dialog show, and what the demux writes. Demuxed streams are compared byte for byte with
 * ffmpeg's own extraction from the same VOB. The outputs are then fed back into the main form's
 * Add Video Job, Add Audio Tracks and Convert Audio paths. Each test works in its own new
 * temporary folder.
 */
namespace DVDSwarm.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DVDSwarm.Dvd;
    using Xunit;

    public class DvdTests
    {
        /// <summary>
        /// The dialog is shown before answering, because each browse button opens a modal folder
        /// dialog that only AnswerFolderDialog's timer can close. The source is chosen first, then
        /// the output folder. The caller owns the returned dialog and disposes it.
        /// </summary>
        private static DemuxDvdDialog OpenDvd(ConfigurationInfo config, string dvd, string output)
        {
            DemuxDvdDialog dialog = new DemuxDvdDialog(config);
            dialog.Show();
            Media.AnswerFolderDialog(dvd, () => Media.Click(Media.Find<Control>(dialog, "buttonBrowseDvdSourcePath")));
            Media.AnswerFolderDialog(output, () => Media.Click(Media.Find<Control>(dialog, "buttonBrowseDvdOutputPath")));
            return dialog;
        }

        /// <summary>
        /// Demuxes, answering the "folder not empty" and "completed" message boxes.
        /// </summary>
        private static void Demux(DemuxDvdDialog dialog)
        {
            // Every modal form that is not the progress dialog gets Yes, and setting DialogResult
            // closes a message box whatever its buttons. The progress dialog is left alone so the
            // demux is not interrupted.
            Media.AnswerDialogs<Form>(form =>
            {
                if (!(form is DemuxDvdProgressDialog))
                {
                    form.DialogResult = DialogResult.Yes;
                }
            }, () => Media.Find<Button>(dialog, "buttonDemux").PerformClick());
        }

        [Fact]
        public void NtscDvdShowsItsStreamsAndDemuxesThemAsFfmpegExtractsThem()
        {
            string folder = Media.NewFolder();
            string dvd = Media.MakeDvd(folder, false);
            string output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
            // With no DVD open, the tree's context menu commands have nothing to change.
            using (DemuxDvdDialog dialog = new DemuxDvdDialog(new ConfigurationInfo()))
            {
                dialog.Show();
                // Nothing is asserted afterwards; the block passes as long as no click throws with
                // no title sets loaded.
                foreach (string item in new[] { "contextMenuItemTitleSetsSelectAll", "contextMenuItemTitleSetsSelecNone", "contextMenuItemTitleSetsUncheckSubtitles" })
                {
                    Media.Find<TreeView>(dialog, "treeViewTitleSets").ContextMenuStrip.Items[item].PerformClick();
                }
            }

            // With the preference set, the French and German tracks open unchecked.
            using (DemuxDvdDialog dialog = OpenDvd(new ConfigurationInfo { UncheckNonEnglishAudioTracks = true }, dvd, output))
            {
                // The flags follow the order of AudioStreamRefs, which the block below shows to be
                // English, French, German.
                Assert.Equal(new[] { true, false, false }, dialog.DvdInfo.TitleSets[0].ProgramChains[0].AudioStreamRefs.Select(stream => stream.Checked));
            }

            // With the preference off, the first demux below writes all three audio tracks.
            ConfigurationInfo config = new ConfigurationInfo { UncheckNonEnglishAudioTracks = false };

            using (DemuxDvdDialog dialog = OpenDvd(config, dvd, output))
            {
                IfoReader reader = dialog.DvdInfo;
                Assert.Equal("Region: 1, 2, 3, 4, 5, 6, 7, 8", Media.Find<Label>(dialog, "labelDvdRegions").Text);
                TitleSet title = Assert.Single(reader.TitleSets);
                Assert.Equal("NTSC", title.VideoStandard);
                Assert.Equal(VideoAspectRatio.Aspect_1_33, title.VideoAspectRatio);
                ProgramChain pgc = Assert.Single(title.ProgramChains);
                Assert.Equal(180, pgc.Duration.TotalFrames);
                // Track ids come in stream order and are not sorted. 0x80 is the English track,
                // 0xC0 the French and 0xA0 the German, as the language lookup through each
                // reference's Index confirms.
                Assert.Equal(new[] { 0x80, 0xC0, 0xA0 }, pgc.AudioStreamRefs.Select(stream => stream.TrackId));
                Assert.Equal(new[] { "English", "French", "German" }, pgc.AudioStreamRefs.Select(stream => title.AudioStreams[stream.Index].Language));
                // Chapters at 0, 2 and 4 seconds of a 6-second title give three programs of 60
                // frames each, which sum to the 180 total above.
                Assert.Equal(new[] { 60, 60, 60 }, pgc.Programs.Select(program => program.Frames));

                // This is the first node under the first root node, whose text starts with Program
                // 01. The fourth of its children is the German LPCM track, with its id in
                // brackets.
                TreeNode programNode = Media.Find<TreeView>(dialog, "treeViewTitleSets").Nodes[0].Nodes[0];
                Assert.StartsWith("Program 01  [00", programNode.Text);
                Assert.Equal(4, programNode.Nodes.Count);
                Assert.Contains("LPCM,  2ch,  German  [A0]", programNode.Nodes[3].Text);

                // Demuxes into the output folder picked by OpenDvd; those files are checked after
                // the dialog is disposed.
                Demux(dialog);

                // Closing the progress window as soon as it shows cancels the demux, and the
                // window waits for the demuxer to stop.
                using (DemuxDvdProgressDialog progress = new DemuxDvdProgressDialog(reader, Directory.CreateDirectory(Path.Combine(folder, "cancelled")).FullName))
                {
                    progress.Shown += (sender, e) => progress.Close();
                    progress.ShowDialog();
                    Assert.Equal(JobStatus.Cancelled, progress.Status);
                }

                // With the second chapter unchecked in the chapters dialog, the third follows the
                // first, as the third alone demuxes.
                List<byte[]> videos = new List<byte[]>();
                // Each pass sets the chapter checkboxes in the editor and closes it. It then
                // points the demux at a new folder named from the pass count, chapters0 and then
                // chapters1, and keeps the single m2v written there.
                foreach (bool[] chapters in new[] { new[] { true, false, true }, new[] { false, false, true } })
                {
                    Media.AnswerDialogs<EditDvdPgcChaptersDialog>(editor =>
                    {
                        ListView list = Media.Find<ListView>(editor, "listViewChapters");
                        for (int i = 0; i < chapters.Length; i++)
                        {
                            list.Items[i].Checked = chapters[i];
                        }

                        Media.Find<Button>(editor, "buttonClose").PerformClick();
                    }, () => Media.Click(Media.Find<Control>(dialog, "pictureBoxChapters")));
                    // A fresh folder for each pass lets Single find exactly one m2v, the one this
                    // pass wrote.
                    dialog.DvdDemuxerOutputPath = Directory.CreateDirectory(Path.Combine(folder, "chapters" + videos.Count)).FullName;
                    Demux(dialog);
                    videos.Add(File.ReadAllBytes(Directory.GetFiles(dialog.DvdDemuxerOutputPath, "*.m2v").Single()));
                }

                Assert.True(videos[0].Length > videos[1].Length);
                // Skip drops the first pass's extra leading bytes. Equality then holds only if
                // chapter three's bytes were written unchanged right after chapter one's.
                Assert.Equal(videos[1], videos[0].Skip(videos[0].Length - videos[1].Length));
            }

            string vob = Path.Combine(dvd, "VIDEO_TS", "VTS_01_1.VOB");
            // Reference streams are stream-copied from the same VOB, the video by type and the
            // audio by stream id 0x80, so the demuxer's files must match them byte for byte.
            Media.FFmpeg("-i \"" + vob + "\" -map 0:v -c copy -f mpeg2video \"" + Path.Combine(folder, "video.m2v") + "\"");
            Media.FFmpeg("-i \"" + vob + "\" -map 0:i:0x80 -c copy -f ac3 \"" + Path.Combine(folder, "audio.ac3") + "\"");
            // Demuxed files are found by the hex stream id in their names; Single fails if the
            // demux wrote none or several.
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "video.m2v")), File.ReadAllBytes(Directory.GetFiles(output, "*0xE0*.m2v").Single()));
            Assert.Equal(File.ReadAllBytes(Path.Combine(folder, "audio.ac3")), File.ReadAllBytes(Directory.GetFiles(output, "*0x80*.ac3").Single()));
            // Six seconds of 16-bit stereo at 48 kHz, and of MPEG audio at 384 kbit/s.
            Assert.Equal(1152000, new FileInfo(Directory.GetFiles(output, "*0xA0*.pcm").Single()).Length);
            Assert.Equal(288000, new FileInfo(Directory.GetFiles(output, "*0xC0*.mpa").Single()).Length);
            // The IfoEdit file lists running frame totals at each chapter end: 60, then 60 + 60,
            // then 60 + 60 + 60.
            Assert.Equal(new[] { "60", "120", "180" }, File.ReadAllLines(Directory.GetFiles(output, "* - IfoEdit.txt").Single()));

            // The demuxed video, picked in Add Video Job, brings the AC3 track beside it with the
            // delay from its name; Add Audio Tracks and Convert Audio list that track too.
            using (Form1 form = new Form1())
            {
                form.Show();
                // Picking the file named with 0xE0 adds the demuxed video as a job, and the AC3
                // track named beside it is attached with a delay of 0.
                Media.PickFiles(output, "0xE0", () => Media.ClickMenu(form, "menuItemAddJob"));
                AudioTrackInfo track = Assert.Single(Assert.Single(form.Jobs).AudioTracks);
                Assert.Contains("0x80 - AUDIO - AC3", track.Filename);
                Assert.Equal(0, track.Delay);
                // The track is removed, then added back through Add Audio Tracks with every file
                // named AUDIO selected. The job again holds one track, with the same AC3 file.
                form.SelectJob(0);
                Media.Find<ListView>(form, "listViewAudioTracks").Items[0].Selected = true;
                Media.ClickMenu(form, "menuItemRemoveAudioTrack");
                Media.PickFiles(output, "AUDIO", () => Media.ClickMenu(form, "menuItemAddAudioTracks"));
                Assert.Equal(track.Filename, Assert.Single(form.Jobs[0].AudioTracks).Filename);
            }

            using (ConvertAudioDialog dialog = new ConvertAudioDialog())
            {
                dialog.Show();
                Media.PickFiles(output, "0x80", () => Media.Find<Button>(dialog, "buttonBrowse").PerformClick());
                // An enabled output format box is taken as the sign that the picked 0x80 file was
                // loaded.
                Assert.True(Media.Find<ComboBox>(dialog, "comboBoxOutputFormat").Enabled);
            }
        }

        [Fact]
        public void PalDvdChaptersCountAtTwentyFiveFramesAndTheSubtitleDemuxes()
        {
            string folder = Media.NewFolder();
            string dvd = Media.MakeDvd(folder, true);
            string output = Directory.CreateDirectory(Path.Combine(folder, "out")).FullName;
            // Subtitles stay checked so that the SUP file is demuxed.
            ConfigurationInfo config = new ConfigurationInfo { UncheckSubtitles = false };
            // A second title set with only a menu VOB opens with no program chains.
            File.Copy(Path.Combine(dvd, "VIDEO_TS", "VTS_01_0.IFO"), Path.Combine(dvd, "VIDEO_TS", "VTS_02_0.IFO"));
            File.Copy(Path.Combine(dvd, "VIDEO_TS", "VTS_01_1.VOB"), Path.Combine(dvd, "VIDEO_TS", "VTS_02_0.VOB"));

            using (DemuxDvdDialog dialog = OpenDvd(config, dvd, output))
            {
                Assert.Empty(dialog.DvdInfo.TitleSets[1].ProgramChains);
                ProgramChain pgc = dialog.DvdInfo.TitleSets[0].ProgramChains[0];
                Subtitle subtitle = Assert.Single(pgc.Subtitles);
                Assert.Equal("English", subtitle.Language);

                // The chapters dialog lists the 12-second chapters.
                bool shown = false;
                Media.AnswerDialogs<EditDvdPgcChaptersDialog>(chapters =>
                {
                    // Only the dialog's controls and their direct children are searched, and the
                    // first ListView found is taken.
                    ListView list = chapters.Controls.OfType<Control>().SelectMany(control => new[] { control }.Concat(control.Controls.OfType<Control>())).OfType<ListView>().First();
                    // Chapters at 0 and 12 seconds of a 24-second title give two rows, the first
                    // one 12 s long.
                    Assert.Equal(2, list.Items.Count);
                    Assert.Contains(list.Items.Cast<ListViewItem>().First().SubItems.Cast<ListViewItem.ListViewSubItem>(), item => item.Text.Contains("00:00:12"));
                    shown = true;
                    // Setting DialogResult closes the modal editor so that the click returns;
                    // shown then proves that this answer ran.
                    chapters.DialogResult = DialogResult.OK;
                }, () => Media.Click(Media.Find<Control>(dialog, "pictureBoxChapters")));
                Assert.True(shown);
                // 12 s × 25 fps = 300 frames per chapter.
                Assert.Equal(new[] { 300, 300 }, pgc.Programs.Select(program => program.Frames));

                Demux(dialog);
            }

            // Only the non-zero length of the file named with SUBTITLE is checked.
            Assert.True(new FileInfo(Directory.GetFiles(output, "*SUBTITLE*.SUP").Single()).Length > 0);
            Assert.Single(Directory.GetFiles(output, "*0x80*.ac3"));
            // Unlike the IfoEdit file's running totals, the Scenarist lines give each chapter's
            // own length as hours, minutes, seconds and frames.
            Assert.Equal(new[] { "00:00:12:00", "00:00:12:00" }, File.ReadAllLines(Directory.GetFiles(output, "* - Scenarist.txt").Single()));
        }
    }
}
