namespace DVDSwarm.Dvd
{
    /// <summary>
    /// One program (chapter) of a program chain: its cells, and the duration and length that
    /// ProgramChain.Update adds up from them.
    /// </summary>
    public sealed class Program
    {
        private bool _checked = true;
        private SmpteTimecode _duration = new SmpteTimecode(VideoFramerate.Fps30, true);
        private int _id = 0;

        public Program(int id)
        {
            _id = id;
        }

        public int CellCount { get; internal set; }

        public bool Checked
        {
            get { return _checked; }
            set { _checked = value; }
        }

        public SmpteTimecode Duration
        {
            get { return _duration; }
            internal set { _duration = value; }
        }

        public int EndCell { get; internal set; }

        public int Frames
        {
            get { return _duration.TotalFrames; }
        }

        public int ID
        {
            get { return _id; }
        }

        public long Length { get; internal set; }

        public int StartCell { get; internal set; }
    }
}
