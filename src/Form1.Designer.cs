namespace DVDSwarm
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuItemFile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddJob = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemOpenDvd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemConvertAudio = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemJobs = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRunAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRunSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCancelRun = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTrimJob = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveJob = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAddAudioTracks = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemEditAudioTrack = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemRemoveAudioTrack = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemTools = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemSimd = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewJobs = new System.Windows.Forms.ListView();
            this.listViewAudioTracks = new System.Windows.Forms.ListView();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemFile,
            this.menuItemJobs,
            this.menuItemTools,
            this.menuItemHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(640, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // menuItemFile
            // 
            this.menuItemFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAddJob,
            this.menuItemOpenDvd,
            this.menuItemConvertAudio,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuItemExit});
            this.menuItemFile.Name = "menuItemFile";
            this.menuItemFile.Text = "&File";
            this.menuItemAddJob.Name = "menuItemAddJob";
            this.menuItemAddJob.Text = "&Add Video Job...";
            this.menuItemAddJob.Click += new System.EventHandler(this.menuItemAddJob_Click);
            this.menuItemOpenDvd.Name = "menuItemOpenDvd";
            this.menuItemOpenDvd.Text = "&Open DVD...";
            this.menuItemOpenDvd.Click += new System.EventHandler(this.menuItemOpenDvd_Click);
            this.menuItemConvertAudio.Name = "menuItemConvertAudio";
            this.menuItemConvertAudio.Text = "&Convert Audio...";
            this.menuItemConvertAudio.Click += new System.EventHandler(this.menuItemConvertAudio_Click);
            this.menuItemExit.Name = "menuItemExit";
            this.menuItemExit.Text = "E&xit";
            this.menuItemExit.Click += new System.EventHandler(this.menuItemExit_Click);
            // 
            // menuItemJobs
            // 
            this.menuItemJobs.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemRunAll,
            this.menuItemRunSelected,
            this.menuItemCancelRun,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuItemTrimJob,
            this.menuItemRemoveJob,
            new System.Windows.Forms.ToolStripSeparator(),
            this.menuItemAddAudioTracks,
            this.menuItemEditAudioTrack,
            this.menuItemRemoveAudioTrack});
            this.menuItemJobs.Name = "menuItemJobs";
            this.menuItemJobs.Text = "&Jobs";
            this.menuItemRunAll.Name = "menuItemRunAll";
            this.menuItemRunAll.Text = "&Run All Jobs";
            this.menuItemRunAll.Click += new System.EventHandler(this.menuItemRunAll_Click);
            this.menuItemRunSelected.Name = "menuItemRunSelected";
            this.menuItemRunSelected.Text = "Run &Selected Job";
            this.menuItemRunSelected.Click += new System.EventHandler(this.menuItemRunSelected_Click);
            this.menuItemCancelRun.Name = "menuItemCancelRun";
            this.menuItemCancelRun.Text = "&Cancel Run";
            this.menuItemCancelRun.Click += new System.EventHandler(this.menuItemCancelRun_Click);
            this.menuItemTrimJob.Name = "menuItemTrimJob";
            this.menuItemTrimJob.Text = "&Trim Job...";
            this.menuItemTrimJob.Click += new System.EventHandler(this.menuItemTrimJob_Click);
            this.menuItemRemoveJob.Name = "menuItemRemoveJob";
            this.menuItemRemoveJob.Text = "Re&move Job";
            this.menuItemRemoveJob.Click += new System.EventHandler(this.menuItemRemoveJob_Click);
            this.menuItemAddAudioTracks.Name = "menuItemAddAudioTracks";
            this.menuItemAddAudioTracks.Text = "Add A&udio Tracks...";
            this.menuItemAddAudioTracks.Click += new System.EventHandler(this.menuItemAddAudioTracks_Click);
            this.menuItemEditAudioTrack.Name = "menuItemEditAudioTrack";
            this.menuItemEditAudioTrack.Text = "&Edit Audio Track...";
            this.menuItemEditAudioTrack.Click += new System.EventHandler(this.menuItemEditAudioTrack_Click);
            this.menuItemRemoveAudioTrack.Name = "menuItemRemoveAudioTrack";
            this.menuItemRemoveAudioTrack.Text = "Remove Audio Trac&k";
            this.menuItemRemoveAudioTrack.Click += new System.EventHandler(this.menuItemRemoveAudioTrack_Click);
            // 
            // menuItemTools
            // 
            this.menuItemTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemPreferences,
            this.menuItemSimd});
            this.menuItemTools.Name = "menuItemTools";
            this.menuItemTools.Text = "&Tools";
            this.menuItemPreferences.Name = "menuItemPreferences";
            this.menuItemPreferences.Text = "&Preferences...";
            this.menuItemPreferences.Click += new System.EventHandler(this.menuItemPreferences_Click);
            this.menuItemSimd.Name = "menuItemSimd";
            this.menuItemSimd.Text = "&SIMD Features...";
            this.menuItemSimd.Click += new System.EventHandler(this.menuItemSimd_Click);
            // 
            // menuItemHelp
            // 
            this.menuItemHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemAbout});
            this.menuItemHelp.Name = "menuItemHelp";
            this.menuItemHelp.Text = "&Help";
            this.menuItemAbout.Name = "menuItemAbout";
            this.menuItemAbout.Text = "&About...";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // listViewJobs
            // 
            this.listViewJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewJobs.Columns.Add("Source", 260);
            this.listViewJobs.Columns.Add("Frame Size", 80);
            this.listViewJobs.Columns.Add("Frame Rate", 80);
            this.listViewJobs.Columns.Add("Processing", 100);
            this.listViewJobs.Columns.Add("Status", 90);
            this.listViewJobs.FullRowSelect = true;
            this.listViewJobs.HideSelection = false;
            this.listViewJobs.Location = new System.Drawing.Point(12, 30);
            this.listViewJobs.MultiSelect = false;
            this.listViewJobs.Name = "listViewJobs";
            this.listViewJobs.Size = new System.Drawing.Size(616, 200);
            this.listViewJobs.TabIndex = 1;
            this.listViewJobs.View = System.Windows.Forms.View.Details;
            this.listViewJobs.SelectedIndexChanged += new System.EventHandler(this.listViewJobs_SelectedIndexChanged);
            // 
            // listViewAudioTracks
            // 
            this.listViewAudioTracks.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewAudioTracks.Columns.Add("Audio Track", 360);
            this.listViewAudioTracks.Columns.Add("Format", 60);
            this.listViewAudioTracks.Columns.Add("Output", 60);
            this.listViewAudioTracks.Columns.Add("Delay", 60);
            this.listViewAudioTracks.FullRowSelect = true;
            this.listViewAudioTracks.HideSelection = false;
            this.listViewAudioTracks.Location = new System.Drawing.Point(12, 236);
            this.listViewAudioTracks.MultiSelect = false;
            this.listViewAudioTracks.Name = "listViewAudioTracks";
            this.listViewAudioTracks.Size = new System.Drawing.Size(616, 110);
            this.listViewAudioTracks.TabIndex = 2;
            this.listViewAudioTracks.View = System.Windows.Forms.View.Details;
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 354);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(640, 22);
            this.statusStrip.TabIndex = 3;
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Text = "Ready";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 376);
            this.Controls.Add(this.listViewAudioTracks);
            this.Controls.Add(this.listViewJobs);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "Form1";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DVDSwarm";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuItemFile;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddJob;
        private System.Windows.Forms.ToolStripMenuItem menuItemOpenDvd;
        private System.Windows.Forms.ToolStripMenuItem menuItemConvertAudio;
        private System.Windows.Forms.ToolStripMenuItem menuItemExit;
        private System.Windows.Forms.ToolStripMenuItem menuItemJobs;
        private System.Windows.Forms.ToolStripMenuItem menuItemRunAll;
        private System.Windows.Forms.ToolStripMenuItem menuItemRunSelected;
        private System.Windows.Forms.ToolStripMenuItem menuItemCancelRun;
        private System.Windows.Forms.ToolStripMenuItem menuItemTrimJob;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveJob;
        private System.Windows.Forms.ToolStripMenuItem menuItemAddAudioTracks;
        private System.Windows.Forms.ToolStripMenuItem menuItemEditAudioTrack;
        private System.Windows.Forms.ToolStripMenuItem menuItemRemoveAudioTrack;
        private System.Windows.Forms.ToolStripMenuItem menuItemTools;
        private System.Windows.Forms.ToolStripMenuItem menuItemPreferences;
        private System.Windows.Forms.ToolStripMenuItem menuItemSimd;
        private System.Windows.Forms.ToolStripMenuItem menuItemHelp;
        private System.Windows.Forms.ToolStripMenuItem menuItemAbout;
        private System.Windows.Forms.ListView listViewJobs;
        private System.Windows.Forms.ListView listViewAudioTracks;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
    }
}
