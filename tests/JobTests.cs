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
                JobInfo job = form.AddVideoJob(source);

                Assert.Equal(352, job.SourceWidth);
                Assert.Equal(240, job.SourceHeight);
                Assert.Equal(VideoFramerate.Fps30, job.Framerate);
                Assert.Equal(VideoAspectRatio.Aspect_1_33, job.DisplayAspectRatio);
                Assert.Equal(60, job.FrameCount);
                Assert.Equal(VideoProcessingType.NtscHybridVideo, job.Processing);
                AudioTrackInfo track = Assert.Single(job.AudioTracks);
                Assert.Equal(AudioFormat.Ac3, track.Format);
                Assert.Equal(120, track.Delay);
                Assert.False(File.Exists(Path.ChangeExtension(source, "log")));

                // The same source again, or another source writing the same output, is refused.
                Media.AnswerDialogs(DialogResult.OK, () => Assert.Null(form.AddVideoJob(source)));
                File.Copy(source, Path.ChangeExtension(source, "mpg"));
                Media.AnswerDialogs(DialogResult.OK, () => Assert.Null(form.AddVideoJob(Path.ChangeExtension(source, "mpg"))));
                Assert.Single(form.Jobs);
            }
        }
    }
}
