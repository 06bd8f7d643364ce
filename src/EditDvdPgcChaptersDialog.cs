/*
 * Lists each program of a program chain as one checkable row, showing that program's duration and
 * frame count beside a running total duration and end frame summed over the programs in order. The
 * constructor fills the list once from the chain. Closing writes each row's check state back to
 * the program at the same index. The context menu copies the chain's chapter text to the
 * clipboard.
 */
namespace DVDSwarm
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using DVDSwarm.Dvd;
    using DVDSwarm.Properties;

    /// <summary>
    /// Provides a Windows Form for viewing and editing the chapter points for a VTS_PGC DVD program chain structure.
    /// </summary>
    public class EditDvdPgcChaptersDialog : Form
    {
        /// <summary>
        /// Holds the program chain whose chapters are shown.
        /// </summary>
        private ProgramChain _pgc = null;

        private Button buttonClose;
        private IContainer components = null;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ListView listViewChapters;
        #region ColumnHeaders
        private ColumnHeader Chapter;
        private ColumnHeader Duration;
        private ColumnHeader TotalDuration;
        private ColumnHeader Frames;
        private ColumnHeader EndFrame;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="EditDvdPgcChaptersDialog" /> class.
        /// </summary>
        /// <exception cref="ArgumentNullException" />
        public EditDvdPgcChaptersDialog(TitleSet vts, ProgramChain pgc)
        {
            if (vts == null)
            {
                throw new ArgumentNullException("vts");
            }

            if (pgc == null)
            {
                throw new ArgumentNullException("pgc");
            }

            InitializeComponent();
            this.Icon = Resources.App;
            this.Text = "VTS_" + vts.Id.ToString("00") + "_PGC_" + pgc.Id.ToString("00") + " Chapters";
            _pgc = pgc;

            // Frame rate is 30 fps unless the chain's frame rate string equals the second entry of
            // the utility name table, in which case it is 25 fps.
            VideoFramerate videoFramerate = VideoFramerate.Fps30;

            if (_pgc.FramerateString == Dvd.Utility.ProgramChainFramerateNames[1])
            {
                videoFramerate = VideoFramerate.Fps25;
            }

            SmpteTimecode totalDuration = new SmpteTimecode(videoFramerate, false);

            // The running total is added to before the row is built, so the total duration and end
            // frame columns include the current program.
            for (int i = 0; i < _pgc.Programs.Length; i++)
            {
                totalDuration.Add(_pgc.Programs[i].Duration);

                ListViewItem lvi = new ListViewItem();
                lvi.Text = _pgc.Programs[i].ID.ToString();
                lvi.Checked = _pgc.Programs[i].Checked;
                lvi.SubItems.Add(_pgc.Programs[i].Duration.ToString("hh:mm:ss"));
                lvi.SubItems.Add(totalDuration.ToString("hh:mm:ss"));
                lvi.SubItems.Add(_pgc.Programs[i].Frames.ToString());
                lvi.SubItems.Add(totalDuration.TotalFrames.ToString());
                listViewChapters.Items.Add(lvi);
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // Row i was built from program i, so the index pairs them; the column headers are
            // nonclickable and rows are only added in the constructor, so that order holds.
            for (int i = 0; i < listViewChapters.Items.Count; i++)
            {
                 _pgc.Programs[i].Checked = listViewChapters.Items[i].Checked;
            }
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();

            Clipboard.SetText(_pgc.Chapters);
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing) && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// buttonClose has DialogResult OK, so a click first runs buttonClose_Click and then closes
        /// the dialog; Ctrl+C triggers the copy item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonClose = new System.Windows.Forms.Button();
            this.listViewChapters = new System.Windows.Forms.ListView();
            this.Chapter = new System.Windows.Forms.ColumnHeader();
            this.Duration = new System.Windows.Forms.ColumnHeader();
            this.TotalDuration = new System.Windows.Forms.ColumnHeader();
            this.Frames = new System.Windows.Forms.ColumnHeader();
            this.EndFrame = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(150, 26);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(149, 22);
            this.copyToolStripMenuItem.Text = "Copy";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonClose.Location = new System.Drawing.Point(194, 201);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listViewChapters
            // 
            this.listViewChapters.CheckBoxes = true;
            this.listViewChapters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Chapter,
            this.Duration,
            this.TotalDuration,
            this.Frames,
            this.EndFrame});
            this.listViewChapters.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewChapters.GridLines = true;
            this.listViewChapters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewChapters.LabelWrap = false;
            this.listViewChapters.Location = new System.Drawing.Point(12, 12);
            this.listViewChapters.MultiSelect = false;
            this.listViewChapters.Name = "listViewChapters";
            this.listViewChapters.ShowGroups = false;
            this.listViewChapters.Size = new System.Drawing.Size(436, 183);
            this.listViewChapters.TabIndex = 0;
            this.listViewChapters.TabStop = false;
            this.listViewChapters.UseCompatibleStateImageBehavior = false;
            this.listViewChapters.View = System.Windows.Forms.View.Details;
            // 
            // Chapter
            // 
            this.Chapter.Text = "Chapter";
            // 
            // Duration
            // 
            this.Duration.Text = "Duration";
            this.Duration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Duration.Width = 95;
            // 
            // TotalDuration
            // 
            this.TotalDuration.Text = "Total Duration";
            this.TotalDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TotalDuration.Width = 95;
            // 
            // Frames
            // 
            this.Frames.Text = "Frames";
            this.Frames.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.Frames.Width = 80;
            // 
            // EndFrame
            // 
            this.EndFrame.Text = "End Frame";
            this.EndFrame.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.EndFrame.Width = 80;
            // 
            // EditDvdPgcChaptersDialog
            // 
            this.AcceptButton = this.buttonClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(462, 232);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.listViewChapters);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DvdPgcChaptersDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VTS_01_PGC_01 Chapters";
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
