namespace DVDSwarm.Properties
{
    using System.Drawing;

    /// <summary>
    /// The program's icon and images. The art is not part of the sources, so every member is a
    /// blank placeholder of the size the forms show it at.
    /// </summary>
    internal static class Resources
    {
        internal static Icon App
        {
            get { return Icon.FromHandle(new Bitmap(32, 32).GetHicon()); }
        }

        internal static Bitmap Audio { get { return Blank(16); } }
        internal static Bitmap Chapters { get { return Blank(16); } }
        internal static Bitmap ChaptersDown { get { return Blank(16); } }
        internal static Bitmap Checked { get { return Blank(16); } }
        internal static Bitmap Delete { get { return Blank(16); } }
        internal static Bitmap DvdEject { get { return Blank(16); } }
        internal static Bitmap DvdEjectDown { get { return Blank(16); } }
        internal static Bitmap DvdInsert { get { return Blank(16); } }
        internal static Bitmap DvdInsertDown { get { return Blank(16); } }
        internal static Bitmap Folder { get { return Blank(16); } }
        internal static Bitmap FolderDown { get { return Blank(16); } }
        internal static Bitmap Logo { get { return Blank(64); } }
        internal static Bitmap Subtitle { get { return Blank(16); } }
        internal static Bitmap Title { get { return Blank(16); } }
        internal static Bitmap Video { get { return Blank(16); } }

        private static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }
    }
}
