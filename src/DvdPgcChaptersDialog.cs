/*
 * Shows a fixed, read-only table of a program chain's chapters and lets the user copy them.
 * Setting Chapters splits the text into lines and each line into comma-separated fields, then adds
 * one list row per line across the Chapter, Duration, Frames, End Frame and Total Duration
 * columns. The Copy item on the list's context menu, bound to Ctrl+C, puts the text back on the
 * clipboard exactly as it was given.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DVDSwarm
{
    public class DvdPgcChaptersDialog : Form
    {
        private Button buttonClose;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ListView listViewChapters;
        private ColumnHeader Chapter;
        private ColumnHeader Duration;
        private ColumnHeader Frames;
        private ColumnHeader EndFrame;
        private ColumnHeader TotalDuration;

        /// <summary>
        /// Write-only. Rows are appended, not replaced, so setting it twice shows both sets. Each
        /// line must have at least five non-empty fields, because empty fields are dropped by the
        /// split and indexes 0 to 4 are then read.
        /// </summary>
        public string Chapters
        {
            set
            {
                this._chapters = value;

                // Splitting on both CR and LF with empty entries removed accepts either line
                // ending; "a\r\nb" gives two lines.
                string[] chapters = this._chapters.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string chapter in chapters)
                {
                    string[] attributes = chapter.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    ListViewItem item = new ListViewItem(attributes[0]);
                    item.SubItems.Add(attributes[1]);
                    item.SubItems.Add(attributes[2]);
                    item.SubItems.Add(attributes[3]);
                    item.SubItems.Add(attributes[4]);

                    listViewChapters.Items.Add(item);
                }
            }
        }

        private string _chapters = string.Empty;

        public DvdPgcChaptersDialog()
        {
            this.InitializeComponent();
            this.Icon = Properties.Resources.App;
        }

        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing first leaves the clipboard empty, rather than holding its older content,
            // when there is no text.
            Clipboard.Clear();
            // Copies the text exactly as passed to Chapters, not the list rows; with none there is
            // nothing to copy.
            if (!string.IsNullOrEmpty(this._chapters))
                Clipboard.SetText(this._chapters);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonClose = new System.Windows.Forms.Button();
            this.listViewChapters = new System.Windows.Forms.ListView();
            this.Chapter = new System.Windows.Forms.ColumnHeader();
            this.Duration = new System.Windows.Forms.ColumnHeader();
            this.Frames = new System.Windows.Forms.ColumnHeader();
            this.EndFrame = new System.Windows.Forms.ColumnHeader();
            this.TotalDuration = new System.Windows.Forms.ColumnHeader();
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
            // 
            // listViewChapters
            // 
            this.listViewChapters.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Chapter,
            this.Duration,
            this.Frames,
            this.EndFrame,
            this.TotalDuration});
            this.listViewChapters.ContextMenuStrip = this.contextMenuStrip1;
            this.listViewChapters.GridLines = true;
            this.listViewChapters.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listViewChapters.LabelWrap = false;
            this.listViewChapters.Location = new System.Drawing.Point(14, 12);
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
            this.Duration.Width = 89;
            // 
            // Frames
            // 
            this.Frames.Text = "Frames";
            this.Frames.Width = 85;
            // 
            // EndFrame
            // 
            this.EndFrame.Text = "End Frame";
            this.EndFrame.Width = 86;
            // 
            // TotalDuration
            // 
            this.TotalDuration.Text = "Total Duration";
            this.TotalDuration.Width = 89;
            // 
            // DvdPgcChaptersDialog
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
            this.Text = "Chapters";

            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
