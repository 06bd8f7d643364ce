/*
 * A modal preferences form that shows a ConfigurationInfo, lets the user edit it, and hands back a
 * new ConfigurationInfo built from the controls. The constructor fills the drop-down lists with
 * display names from the Utility name arrays, then sets each control from the passed configuration
 * by converting values to names. ConfigurationData runs the reverse path, reading each control's
 * text or state and converting names back to values, so both directions depend on matching name
 * converters. Two event handlers react to the user: one warns when the smallest-file-size option
 * is turned on, and one renames and realigns the audio quality label for FLAC.
 */
using System;
using System.Windows.Forms;
using DVDSwarm.Tools;

namespace DVDSwarm
{
    /// <summary>
    /// A dialog used to edit program configuration options.
    /// </summary>
    public class PreferencesDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// OK button.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Cancel button.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Shutdown after run check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxShutdownAfterRun;
        /// <summary>
        /// Seconds label.
        /// </summary>
        private System.Windows.Forms.Label labelThrottleSeconds;
        /// <summary>
        /// Seconds numeric up-down control.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownThrottleSeconds;
        /// <summary>
        /// Throttle program check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxThrottle;
        /// <summary>
        /// An audio quality drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxAudioQuality;
        /// <summary>
        /// Audio quality label.
        /// </summary>
        private System.Windows.Forms.Label labelAudioQuality;
        /// <summary>
        /// A video quality drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxVideoQuality;
        /// <summary>
        /// Video quality label.
        /// </summary>
        private System.Windows.Forms.Label labelVideoQuality;
        /// <summary>
        /// An x264 encoder efficiency drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxX264EncoderEfficiency;
        /// <summary>
        /// x264 encoder efficiency label.
        /// </summary>
        private System.Windows.Forms.Label labelX264EncoderEfficiency;
        /// <summary>
        /// Generate smallest file size check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxSmallestFilesize;
        /// <summary>
        /// An audio format drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxAudioFormat;
        /// <summary>
        /// Audio format label.
        /// </summary>
        private System.Windows.Forms.Label labelAudioFormat;
        /// <summary>
        /// Normalize audio check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxAudioNormalize;
        /// <summary>
        /// Dynamic range compression check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxAudioDrc;
        /// <summary>
        /// Container format label.
        /// </summary>
        private System.Windows.Forms.Label labelContainerFormat;
        /// <summary>
        /// Container format drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxContainerFormat;
        /// <summary>
        /// Audio delay (Milliseconds) label.
        /// </summary>
        private System.Windows.Forms.Label labelAudioDelayMs;
        /// <summary>
        /// Audio delay label.
        /// </summary>
        private System.Windows.Forms.Label labelAudioDelay;
        /// <summary>
        /// Audio delay numberic up-down control.
        /// </summary>
        private System.Windows.Forms.NumericUpDown numericUpDownAudioDelay;
        /// <summary>
        /// Video properties group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxVideo;
        /// <summary>
        /// Audio properties group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxAudio;
        /// <summary>
        /// Options group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxOptions;
        /// <summary>
        /// Default crop mode drop-down list.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxDefaultCrop;
        /// <summary>
        /// Default crop mode label.
        /// </summary>
        private System.Windows.Forms.Label labelDefaultCrop;
        /// <summary>
        /// Tab control.
        /// </summary>
        private System.Windows.Forms.TabControl tabControl1;
        /// <summary>
        /// Video tab.
        /// </summary>
        private System.Windows.Forms.TabPage Video;
        /// <summary>
        /// Audio tab.
        /// </summary>
        private System.Windows.Forms.TabPage Audio;
        /// <summary>
        /// DVD tab.
        /// </summary>
        private System.Windows.Forms.TabPage DVD;
        /// <summary>
        /// Preferences group.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Write chapters information files check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxWriteDvdChapterFiles;
        /// <summary>
        /// Options tab.
        /// </summary>
        private System.Windows.Forms.TabPage Options;
        /// <summary>
        /// Uncheck non-english audio tracks.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxUncheckDvdNonEnglishAudioTracks;
        /// <summary>
        /// Uncheck subtitles check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxUncheckDvdSubtitles;
        /// <summary>
        /// Expand DVD titles check box.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxExpandDvdTitles;
        /// <summary>
        /// Uncheck empty DVD programs.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxUncheckEmptyDvdPgcs;
        /// <summary>
        /// Program configuration options.
        /// </summary>
        public ConfigurationInfo ConfigurationData
        {
            // Each read builds a fresh object from the current control state. Any
            // ConfigurationInfo member not assigned here keeps the value of a new instance, not
            // the value passed to the constructor.
            get
            {
                ConfigurationInfo config = new ConfigurationInfo();
                // NumericUpDown holds a decimal, and with no decimal places set it contains whole
                // numbers in -60000..60000, so the conversion to int cannot overflow.
                config.AudioDelay = Convert.ToInt32(this.numericUpDownAudioDelay.Value);
                config.AudioDynamicRangeCompression = this.checkBoxAudioDrc.Checked;
                // The combo boxes use the default editable style, so Text may be typed input
                // rather than a list entry; it is passed to the converter unchanged.
                config.AudioEncoderQualityOption =
                    Utility.ConvertEncoderQualityOptionFromName(this.comboBoxAudioQuality.Text);
                config.AudioFormat = Utility.ConvertAudioFormatFromName(this.comboBoxAudioFormat.Text);
                config.Crop = Utility.ConvertCropModeFromName(this.comboBoxDefaultCrop.Text);
                config.ContainerFormat = Utility.ConvertOutputContainerFormatFromName(this.comboBoxContainerFormat.Text);
                config.ExpandDvdTitles = this.checkBoxExpandDvdTitles.Checked;
                config.NormalizeAudio = this.checkBoxAudioNormalize.Checked;
                config.ShutdownAfterRun = this.checkBoxShutdownAfterRun.Checked;
                config.SmallestFilesize = this.checkBoxSmallestFilesize.Checked;
                config.Throttle = this.checkBoxThrottle.Checked;
                // The seconds value is stored even when Throttle is unchecked, so the interval
                // survives turning the pause off and on again.
                config.ThrottleSeconds = Convert.ToInt32(this.numericUpDownThrottleSeconds.Value);
                config.UncheckEmptyDvdPgcs = this.checkBoxUncheckEmptyDvdPgcs.Checked;
                config.UncheckNonEnglishAudioTracks = this.checkBoxUncheckDvdNonEnglishAudioTracks.Checked;
                config.UncheckSubtitles = this.checkBoxUncheckDvdSubtitles.Checked;
                // Audio and video quality share one converter and one name list, filled at 220 and
                // 224.
                config.VideoEncoderQualityOption =
                    Utility.ConvertEncoderQualityOptionFromName(this.comboBoxVideoQuality.Text);
                config.WriteDvdChapterFiles = this.checkBoxWriteDvdChapterFiles.Checked;
                // The efficiency names come from the X264 Utility class, not the general Utility
                // class used by the other lists.
                config.X264EncoderEfficiency =
                    DVDSwarm.Tools.X264.Utility.ConvertEncoderEfficiencyFromName(this.comboBoxX264EncoderEfficiency.Text);
                return config;
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="config">Program configuration information</param>
        public PreferencesDialog(ConfigurationInfo config)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // This is set after InitializeComponent, so it replaces any icon the designer code
            // assigns.
            this.Icon = Properties.Resources.App;
            // Populate the drop-down lists.
            this.comboBoxAudioFormat.Items.AddRange(Utility.AudioFormatNames);
            // Removing by text does nothing if the name is missing, so a renamed entry stays in
            // the list without any error. The same applies to the "WAV" removal below.
            this.comboBoxAudioFormat.Items.Remove("Unknown");
            this.comboBoxAudioQuality.Items.AddRange(Utility.EncoderQualityOptionNames);
            this.comboBoxContainerFormat.Items.AddRange(Utility.OutputContainerFormatNames);
            this.comboBoxContainerFormat.Items.RemoveAt(0);
            this.comboBoxDefaultCrop.Items.AddRange(Utility.CropModeNames);
            this.comboBoxVideoQuality.Items.AddRange(Utility.EncoderQualityOptionNames);
            this.comboBoxX264EncoderEfficiency.Items.AddRange(DVDSwarm.Tools.X264.Utility.EncoderEfficiencyNames);
            // This runs after all the lists are filled and only touches the audio format list.
            // "WAV" is never offered there, even though AudioFormatNames contains it.
            this.comboBoxAudioFormat.Items.Remove("WAV");

            // Set program options from configuration data.
            this.checkBoxAudioDrc.Checked = config.AudioDynamicRangeCompression;
            // These assignments overwrite the designer defaults, where Throttle, Normalize and DRC
            // start checked. Setting Checked in code does not raise Click, so no warning dialog
            // appears during construction.
            this.checkBoxAudioNormalize.Checked = config.NormalizeAudio;
            this.checkBoxExpandDvdTitles.Checked = config.ExpandDvdTitles;
            this.checkBoxShutdownAfterRun.Checked = config.ShutdownAfterRun;
            this.checkBoxSmallestFilesize.Checked = config.SmallestFilesize;
            this.checkBoxThrottle.Checked = config.Throttle;
            this.checkBoxWriteDvdChapterFiles.Checked = config.WriteDvdChapterFiles;
            this.checkBoxUncheckDvdNonEnglishAudioTracks.Checked = config.UncheckNonEnglishAudioTracks;
            this.checkBoxUncheckDvdSubtitles.Checked = config.UncheckSubtitles;
            this.checkBoxUncheckEmptyDvdPgcs.Checked = config.UncheckEmptyDvdPgcs;
            // Setting Text to a name that is in the list selects that item, which raises
            // SelectedIndexChanged and runs the audio quality label update before the dialog is
            // shown.
            this.comboBoxAudioFormat.Text = Utility.ConvertAudioFormatToName(config.AudioFormat);
            this.comboBoxAudioQuality.Text = Utility.ConvertEncoderQualityOptionToName(config.AudioEncoderQualityOption);
            // The lists are filled before these Text assignments, so a stored name that is still
            // in its list becomes the selected item.
            this.comboBoxContainerFormat.Text =
                Utility.ConvertOutputContainerFormatToName(config.ContainerFormat);
            this.comboBoxDefaultCrop.Text = Utility.ConvertCropModeToName(config.Crop);
            this.comboBoxVideoQuality.Text = Utility.ConvertEncoderQualityOptionToName(config.VideoEncoderQualityOption);
            this.comboBoxX264EncoderEfficiency.Text =
                DVDSwarm.Tools.X264.Utility.ConvertEncoderEfficiencyToName(config.X264EncoderEfficiency);
            // Value throws ArgumentOutOfRangeException outside Minimum and Maximum, so a stored
            // delay must lie in -60000..60000 milliseconds, or construction fails.
            this.numericUpDownAudioDelay.Value = config.AudioDelay;
            // The throttle range is 0..600 seconds; for example, a stored 900 throws here instead
            // of being clamped.
            this.numericUpDownThrottleSeconds.Value = Convert.ToDecimal(config.ThrottleSeconds);
        }

        /// <summary>
        /// Click event handler for "Smallest file size" checkbox.
        /// </summary>
        private void checkBoxSmallestFilesize_Click(object sender, EventArgs e)
        {
            // For a CheckBox, Click is raised after Checked has toggled, so this is true only when
            // the user has just turned the option on.
            if (checkBoxSmallestFilesize.Checked)
            {
                MessageBox.Show("File size will decrease by 5% but encoding time will\n" +
                    "increase by 250% or more.", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        /// <summary>
        /// Update labelAudioQuality if user changes audio format.
        /// </summary>
        private void comboBoxAudioFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The comparison is exact and case-sensitive against the displayed name, so this
            // branch runs only if the audio format name is spelled "FLAC".
            if (comboBoxAudioFormat.Text == "FLAC")
            {
                // For FLAC the same combo box is presented as a compression setting; the item list
                // itself is not changed.
                labelAudioQuality.Text = "Compression:";
            }
            else
            {
                labelAudioQuality.Text = "Quality:";
            }
            // The label is AutoSize, so its width already reflects the new text. This keeps its
            // right edge 6 pixels left of the combo box: with the designer values, 80 - 42 - 6 =
            // 32, the label's original X. Y is unchanged.
            labelAudioQuality.Location = new System.Drawing.Point(
                comboBoxAudioQuality.Location.X - labelAudioQuality.Size.Width - 6, labelAudioQuality.Location.Y);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // disposing is true when called through Dispose() and false from the finalizer, when
            // other managed objects must not be touched.
            if (disposing)
            {
                // The null check skips disposal when no components container was ever assigned.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            // The base Form dispose releases the window handle and the child controls added in
            // InitializeComponent, so it must run in both cases.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxShutdownAfterRun = new System.Windows.Forms.CheckBox();
            this.labelThrottleSeconds = new System.Windows.Forms.Label();
            this.numericUpDownThrottleSeconds = new System.Windows.Forms.NumericUpDown();
            this.checkBoxThrottle = new System.Windows.Forms.CheckBox();
            this.labelAudioQuality = new System.Windows.Forms.Label();
            this.comboBoxAudioQuality = new System.Windows.Forms.ComboBox();
            this.labelVideoQuality = new System.Windows.Forms.Label();
            this.comboBoxVideoQuality = new System.Windows.Forms.ComboBox();
            this.labelX264EncoderEfficiency = new System.Windows.Forms.Label();
            this.comboBoxX264EncoderEfficiency = new System.Windows.Forms.ComboBox();
            this.checkBoxSmallestFilesize = new System.Windows.Forms.CheckBox();
            this.labelAudioFormat = new System.Windows.Forms.Label();
            this.comboBoxAudioFormat = new System.Windows.Forms.ComboBox();
            this.checkBoxAudioNormalize = new System.Windows.Forms.CheckBox();
            this.checkBoxAudioDrc = new System.Windows.Forms.CheckBox();
            this.labelContainerFormat = new System.Windows.Forms.Label();
            this.comboBoxContainerFormat = new System.Windows.Forms.ComboBox();
            this.labelAudioDelayMs = new System.Windows.Forms.Label();
            this.labelAudioDelay = new System.Windows.Forms.Label();
            this.numericUpDownAudioDelay = new System.Windows.Forms.NumericUpDown();
            this.groupBoxVideo = new System.Windows.Forms.GroupBox();
            this.comboBoxDefaultCrop = new System.Windows.Forms.ComboBox();
            this.labelDefaultCrop = new System.Windows.Forms.Label();
            this.groupBoxAudio = new System.Windows.Forms.GroupBox();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.Video = new System.Windows.Forms.TabPage();
            this.Audio = new System.Windows.Forms.TabPage();
            this.DVD = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.checkBoxUncheckEmptyDvdPgcs = new System.Windows.Forms.CheckBox();
            this.checkBoxUncheckDvdNonEnglishAudioTracks = new System.Windows.Forms.CheckBox();
            this.checkBoxUncheckDvdSubtitles = new System.Windows.Forms.CheckBox();
            this.checkBoxExpandDvdTitles = new System.Windows.Forms.CheckBox();
            this.checkBoxWriteDvdChapterFiles = new System.Windows.Forms.CheckBox();
            this.Options = new System.Windows.Forms.TabPage();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThrottleSeconds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAudioDelay)).BeginInit();
            this.groupBoxVideo.SuspendLayout();
            this.groupBoxAudio.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.Video.SuspendLayout();
            this.Audio.SuspendLayout();
            this.DVD.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.Options.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(116, 238);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 14;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(197, 238);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 15;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxShutdownAfterRun
            // 
            this.checkBoxShutdownAfterRun.AutoSize = true;
            this.checkBoxShutdownAfterRun.Location = new System.Drawing.Point(80, 94);
            this.checkBoxShutdownAfterRun.Name = "checkBoxShutdownAfterRun";
            this.checkBoxShutdownAfterRun.Size = new System.Drawing.Size(199, 17);
            this.checkBoxShutdownAfterRun.TabIndex = 13;
            this.checkBoxShutdownAfterRun.Text = "Shutdown after all jobs have finished";
            this.checkBoxShutdownAfterRun.UseVisualStyleBackColor = true;
            // 
            // labelThrottleSeconds
            // 
            this.labelThrottleSeconds.AutoSize = true;
            this.labelThrottleSeconds.Location = new System.Drawing.Point(196, 72);
            this.labelThrottleSeconds.Name = "labelThrottleSeconds";
            this.labelThrottleSeconds.Size = new System.Drawing.Size(113, 13);
            this.labelThrottleSeconds.TabIndex = 0;
            this.labelThrottleSeconds.Text = "seconds between jobs";
            // 
            // numericUpDownThrottleSeconds
            // 
            this.numericUpDownThrottleSeconds.Location = new System.Drawing.Point(138, 70);
            this.numericUpDownThrottleSeconds.Maximum = new decimal(new int[] {
            600,
            0,
            0,
            0});
            this.numericUpDownThrottleSeconds.Name = "numericUpDownThrottleSeconds";
            this.numericUpDownThrottleSeconds.Size = new System.Drawing.Size(52, 20);
            this.numericUpDownThrottleSeconds.TabIndex = 12;
            this.numericUpDownThrottleSeconds.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            // 
            // checkBoxThrottle
            // 
            this.checkBoxThrottle.AutoSize = true;
            this.checkBoxThrottle.Checked = true;
            this.checkBoxThrottle.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxThrottle.Location = new System.Drawing.Point(80, 71);
            this.checkBoxThrottle.Name = "checkBoxThrottle";
            this.checkBoxThrottle.Size = new System.Drawing.Size(56, 17);
            this.checkBoxThrottle.TabIndex = 11;
            this.checkBoxThrottle.Text = "Pause";
            this.checkBoxThrottle.UseVisualStyleBackColor = true;
            // 
            // labelAudioQuality
            // 
            this.labelAudioQuality.AutoSize = true;
            this.labelAudioQuality.Location = new System.Drawing.Point(32, 47);
            this.labelAudioQuality.Name = "labelAudioQuality";
            this.labelAudioQuality.Size = new System.Drawing.Size(42, 13);
            this.labelAudioQuality.TabIndex = 0;
            this.labelAudioQuality.Text = "Quality:";
            this.labelAudioQuality.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // comboBoxAudioQuality
            // 
            this.comboBoxAudioQuality.FormattingEnabled = true;
            this.comboBoxAudioQuality.Location = new System.Drawing.Point(80, 44);
            this.comboBoxAudioQuality.Name = "comboBoxAudioQuality";
            this.comboBoxAudioQuality.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAudioQuality.TabIndex = 5;
            // 
            // labelVideoQuality
            // 
            this.labelVideoQuality.AutoSize = true;
            this.labelVideoQuality.Location = new System.Drawing.Point(32, 25);
            this.labelVideoQuality.Name = "labelVideoQuality";
            this.labelVideoQuality.Size = new System.Drawing.Size(42, 13);
            this.labelVideoQuality.TabIndex = 0;
            this.labelVideoQuality.Text = "Quality:";
            // 
            // comboBoxVideoQuality
            // 
            this.comboBoxVideoQuality.FormattingEnabled = true;
            this.comboBoxVideoQuality.Location = new System.Drawing.Point(80, 22);
            this.comboBoxVideoQuality.Name = "comboBoxVideoQuality";
            this.comboBoxVideoQuality.Size = new System.Drawing.Size(121, 21);
            this.comboBoxVideoQuality.TabIndex = 1;
            // 
            // labelX264EncoderEfficiency
            // 
            this.labelX264EncoderEfficiency.AutoSize = true;
            this.labelX264EncoderEfficiency.Location = new System.Drawing.Point(18, 50);
            this.labelX264EncoderEfficiency.Name = "labelX264EncoderEfficiency";
            this.labelX264EncoderEfficiency.Size = new System.Drawing.Size(56, 13);
            this.labelX264EncoderEfficiency.TabIndex = 0;
            this.labelX264EncoderEfficiency.Text = "Efficiency:";
            // 
            // comboBoxX264EncoderEfficiency
            // 
            this.comboBoxX264EncoderEfficiency.FormattingEnabled = true;
            this.comboBoxX264EncoderEfficiency.Location = new System.Drawing.Point(80, 47);
            this.comboBoxX264EncoderEfficiency.Name = "comboBoxX264EncoderEfficiency";
            this.comboBoxX264EncoderEfficiency.Size = new System.Drawing.Size(121, 21);
            this.comboBoxX264EncoderEfficiency.TabIndex = 2;
            // 
            // checkBoxSmallestFilesize
            // 
            this.checkBoxSmallestFilesize.AutoSize = true;
            this.checkBoxSmallestFilesize.Location = new System.Drawing.Point(80, 46);
            this.checkBoxSmallestFilesize.Name = "checkBoxSmallestFilesize";
            this.checkBoxSmallestFilesize.Size = new System.Drawing.Size(102, 17);
            this.checkBoxSmallestFilesize.TabIndex = 10;
            this.checkBoxSmallestFilesize.Text = "Smallest file size";
            this.checkBoxSmallestFilesize.UseVisualStyleBackColor = true;
            this.checkBoxSmallestFilesize.Click += new System.EventHandler(this.checkBoxSmallestFilesize_Click);
            // 
            // labelAudioFormat
            // 
            this.labelAudioFormat.AutoSize = true;
            this.labelAudioFormat.Location = new System.Drawing.Point(32, 22);
            this.labelAudioFormat.Name = "labelAudioFormat";
            this.labelAudioFormat.Size = new System.Drawing.Size(42, 13);
            this.labelAudioFormat.TabIndex = 0;
            this.labelAudioFormat.Text = "Format:";
            // 
            // comboBoxAudioFormat
            // 
            this.comboBoxAudioFormat.FormattingEnabled = true;
            this.comboBoxAudioFormat.Location = new System.Drawing.Point(80, 19);
            this.comboBoxAudioFormat.Name = "comboBoxAudioFormat";
            this.comboBoxAudioFormat.Size = new System.Drawing.Size(121, 21);
            this.comboBoxAudioFormat.TabIndex = 4;
            this.comboBoxAudioFormat.SelectedIndexChanged += new System.EventHandler(this.comboBoxAudioFormat_SelectedIndexChanged);
            // 
            // checkBoxAudioNormalize
            // 
            this.checkBoxAudioNormalize.AutoSize = true;
            this.checkBoxAudioNormalize.Checked = true;
            this.checkBoxAudioNormalize.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAudioNormalize.Location = new System.Drawing.Point(79, 120);
            this.checkBoxAudioNormalize.Name = "checkBoxAudioNormalize";
            this.checkBoxAudioNormalize.Size = new System.Drawing.Size(134, 17);
            this.checkBoxAudioNormalize.TabIndex = 8;
            this.checkBoxAudioNormalize.Text = "Normalize sound levels";
            this.checkBoxAudioNormalize.UseVisualStyleBackColor = true;
            // 
            // checkBoxAudioDrc
            // 
            this.checkBoxAudioDrc.AutoSize = true;
            this.checkBoxAudioDrc.Checked = true;
            this.checkBoxAudioDrc.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxAudioDrc.Location = new System.Drawing.Point(79, 97);
            this.checkBoxAudioDrc.Name = "checkBoxAudioDrc";
            this.checkBoxAudioDrc.Size = new System.Drawing.Size(159, 17);
            this.checkBoxAudioDrc.TabIndex = 7;
            this.checkBoxAudioDrc.Text = "Dynamic range compression";
            this.checkBoxAudioDrc.UseVisualStyleBackColor = true;
            // 
            // labelContainerFormat
            // 
            this.labelContainerFormat.AutoSize = true;
            this.labelContainerFormat.Location = new System.Drawing.Point(19, 22);
            this.labelContainerFormat.Name = "labelContainerFormat";
            this.labelContainerFormat.Size = new System.Drawing.Size(55, 13);
            this.labelContainerFormat.TabIndex = 0;
            this.labelContainerFormat.Text = "Container:";
            // 
            // comboBoxContainerFormat
            // 
            this.comboBoxContainerFormat.FormattingEnabled = true;
            this.comboBoxContainerFormat.Location = new System.Drawing.Point(79, 19);
            this.comboBoxContainerFormat.Name = "comboBoxContainerFormat";
            this.comboBoxContainerFormat.Size = new System.Drawing.Size(123, 21);
            this.comboBoxContainerFormat.TabIndex = 9;
            // 
            // labelAudioDelayMs
            // 
            this.labelAudioDelayMs.AutoSize = true;
            this.labelAudioDelayMs.Location = new System.Drawing.Point(207, 73);
            this.labelAudioDelayMs.Name = "labelAudioDelayMs";
            this.labelAudioDelayMs.Size = new System.Drawing.Size(63, 13);
            this.labelAudioDelayMs.TabIndex = 0;
            this.labelAudioDelayMs.Text = "milliseconds";
            // 
            // labelAudioDelay
            // 
            this.labelAudioDelay.AutoSize = true;
            this.labelAudioDelay.Location = new System.Drawing.Point(37, 73);
            this.labelAudioDelay.Name = "labelAudioDelay";
            this.labelAudioDelay.Size = new System.Drawing.Size(37, 13);
            this.labelAudioDelay.TabIndex = 0;
            this.labelAudioDelay.Text = "Delay:";
            // 
            // numericUpDownAudioDelay
            // 
            this.numericUpDownAudioDelay.Location = new System.Drawing.Point(80, 71);
            this.numericUpDownAudioDelay.Maximum = new decimal(new int[] {
            60000,
            0,
            0,
            0});
            this.numericUpDownAudioDelay.Minimum = new decimal(new int[] {
            60000,
            0,
            0,
            -2147483648});
            this.numericUpDownAudioDelay.Name = "numericUpDownAudioDelay";
            this.numericUpDownAudioDelay.Size = new System.Drawing.Size(121, 20);
            this.numericUpDownAudioDelay.TabIndex = 6;
            // 
            // groupBoxVideo
            // 
            this.groupBoxVideo.Controls.Add(this.comboBoxDefaultCrop);
            this.groupBoxVideo.Controls.Add(this.labelDefaultCrop);
            this.groupBoxVideo.Controls.Add(this.labelVideoQuality);
            this.groupBoxVideo.Controls.Add(this.comboBoxVideoQuality);
            this.groupBoxVideo.Controls.Add(this.labelX264EncoderEfficiency);
            this.groupBoxVideo.Controls.Add(this.comboBoxX264EncoderEfficiency);
            this.groupBoxVideo.Location = new System.Drawing.Point(16, 16);
            this.groupBoxVideo.Name = "groupBoxVideo";
            this.groupBoxVideo.Size = new System.Drawing.Size(320, 148);
            this.groupBoxVideo.TabIndex = 0;
            this.groupBoxVideo.TabStop = false;
            // 
            // comboBoxDefaultCrop
            // 
            this.comboBoxDefaultCrop.FormattingEnabled = true;
            this.comboBoxDefaultCrop.Location = new System.Drawing.Point(80, 74);
            this.comboBoxDefaultCrop.Name = "comboBoxDefaultCrop";
            this.comboBoxDefaultCrop.Size = new System.Drawing.Size(121, 21);
            this.comboBoxDefaultCrop.TabIndex = 3;
            // 
            // labelDefaultCrop
            // 
            this.labelDefaultCrop.AutoSize = true;
            this.labelDefaultCrop.Location = new System.Drawing.Point(42, 77);
            this.labelDefaultCrop.Name = "labelDefaultCrop";
            this.labelDefaultCrop.Size = new System.Drawing.Size(32, 13);
            this.labelDefaultCrop.TabIndex = 0;
            this.labelDefaultCrop.Text = "Crop:";
            // 
            // groupBoxAudio
            // 
            this.groupBoxAudio.Controls.Add(this.labelAudioDelayMs);
            this.groupBoxAudio.Controls.Add(this.comboBoxAudioFormat);
            this.groupBoxAudio.Controls.Add(this.labelAudioDelay);
            this.groupBoxAudio.Controls.Add(this.labelAudioQuality);
            this.groupBoxAudio.Controls.Add(this.numericUpDownAudioDelay);
            this.groupBoxAudio.Controls.Add(this.checkBoxAudioDrc);
            this.groupBoxAudio.Controls.Add(this.comboBoxAudioQuality);
            this.groupBoxAudio.Controls.Add(this.labelAudioFormat);
            this.groupBoxAudio.Controls.Add(this.checkBoxAudioNormalize);
            this.groupBoxAudio.Location = new System.Drawing.Point(16, 16);
            this.groupBoxAudio.Name = "groupBoxAudio";
            this.groupBoxAudio.Size = new System.Drawing.Size(320, 146);
            this.groupBoxAudio.TabIndex = 0;
            this.groupBoxAudio.TabStop = false;
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Controls.Add(this.labelContainerFormat);
            this.groupBoxOptions.Controls.Add(this.comboBoxContainerFormat);
            this.groupBoxOptions.Controls.Add(this.checkBoxThrottle);
            this.groupBoxOptions.Controls.Add(this.labelThrottleSeconds);
            this.groupBoxOptions.Controls.Add(this.checkBoxSmallestFilesize);
            this.groupBoxOptions.Controls.Add(this.checkBoxShutdownAfterRun);
            this.groupBoxOptions.Controls.Add(this.numericUpDownThrottleSeconds);
            this.groupBoxOptions.Location = new System.Drawing.Point(16, 16);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(320, 148);
            this.groupBoxOptions.TabIndex = 0;
            this.groupBoxOptions.TabStop = false;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.Video);
            this.tabControl1.Controls.Add(this.Audio);
            this.tabControl1.Controls.Add(this.DVD);
            this.tabControl1.Controls.Add(this.Options);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(362, 210);
            this.tabControl1.TabIndex = 16;
            // 
            // Video
            // 
            this.Video.Controls.Add(this.groupBoxVideo);
            this.Video.Location = new System.Drawing.Point(4, 22);
            this.Video.Name = "Video";
            this.Video.Padding = new System.Windows.Forms.Padding(3);
            this.Video.Size = new System.Drawing.Size(354, 184);
            this.Video.TabIndex = 0;
            this.Video.Text = "Video";
            this.Video.UseVisualStyleBackColor = true;
            // 
            // Audio
            // 
            this.Audio.Controls.Add(this.groupBoxAudio);
            this.Audio.Location = new System.Drawing.Point(4, 22);
            this.Audio.Name = "Audio";
            this.Audio.Padding = new System.Windows.Forms.Padding(3);
            this.Audio.Size = new System.Drawing.Size(354, 184);
            this.Audio.TabIndex = 1;
            this.Audio.Text = "Audio";
            this.Audio.UseVisualStyleBackColor = true;
            // 
            // DVD
            // 
            this.DVD.Controls.Add(this.groupBox1);
            this.DVD.Location = new System.Drawing.Point(4, 22);
            this.DVD.Name = "DVD";
            this.DVD.Padding = new System.Windows.Forms.Padding(3);
            this.DVD.Size = new System.Drawing.Size(354, 184);
            this.DVD.TabIndex = 3;
            this.DVD.Text = "DVD";
            this.DVD.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.checkBoxUncheckEmptyDvdPgcs);
            this.groupBox1.Controls.Add(this.checkBoxUncheckDvdNonEnglishAudioTracks);
            this.groupBox1.Controls.Add(this.checkBoxUncheckDvdSubtitles);
            this.groupBox1.Controls.Add(this.checkBoxExpandDvdTitles);
            this.groupBox1.Controls.Add(this.checkBoxWriteDvdChapterFiles);
            this.groupBox1.Location = new System.Drawing.Point(16, 16);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(320, 148);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // checkBoxUncheckEmptyDvdPgcs
            // 
            this.checkBoxUncheckEmptyDvdPgcs.AutoSize = true;
            this.checkBoxUncheckEmptyDvdPgcs.Location = new System.Drawing.Point(25, 115);
            this.checkBoxUncheckEmptyDvdPgcs.Name = "checkBoxUncheckEmptyDvdPgcs";
            this.checkBoxUncheckEmptyDvdPgcs.Size = new System.Drawing.Size(147, 17);
            this.checkBoxUncheckEmptyDvdPgcs.TabIndex = 4;
            this.checkBoxUncheckEmptyDvdPgcs.Text = "Uncheck empty programs";
            this.checkBoxUncheckEmptyDvdPgcs.UseVisualStyleBackColor = true;
            // 
            // checkBoxUncheckDvdNonEnglishAudioTracks
            // 
            this.checkBoxUncheckDvdNonEnglishAudioTracks.AutoSize = true;
            this.checkBoxUncheckDvdNonEnglishAudioTracks.Location = new System.Drawing.Point(25, 91);
            this.checkBoxUncheckDvdNonEnglishAudioTracks.Name = "checkBoxUncheckDvdNonEnglishAudioTracks";
            this.checkBoxUncheckDvdNonEnglishAudioTracks.Size = new System.Drawing.Size(188, 17);
            this.checkBoxUncheckDvdNonEnglishAudioTracks.TabIndex = 3;
            this.checkBoxUncheckDvdNonEnglishAudioTracks.Text = "Uncheck non-english audio tracks";
            this.checkBoxUncheckDvdNonEnglishAudioTracks.UseVisualStyleBackColor = true;
            // 
            // checkBoxUncheckDvdSubtitles
            // 
            this.checkBoxUncheckDvdSubtitles.AutoSize = true;
            this.checkBoxUncheckDvdSubtitles.Location = new System.Drawing.Point(25, 67);
            this.checkBoxUncheckDvdSubtitles.Name = "checkBoxUncheckDvdSubtitles";
            this.checkBoxUncheckDvdSubtitles.Size = new System.Drawing.Size(111, 17);
            this.checkBoxUncheckDvdSubtitles.TabIndex = 2;
            this.checkBoxUncheckDvdSubtitles.Text = "Uncheck subtitles";
            this.checkBoxUncheckDvdSubtitles.UseVisualStyleBackColor = true;
            // 
            // checkBoxExpandDvdTitles
            // 
            this.checkBoxExpandDvdTitles.AutoSize = true;
            this.checkBoxExpandDvdTitles.Location = new System.Drawing.Point(25, 19);
            this.checkBoxExpandDvdTitles.Name = "checkBoxExpandDvdTitles";
            this.checkBoxExpandDvdTitles.Size = new System.Drawing.Size(112, 17);
            this.checkBoxExpandDvdTitles.TabIndex = 1;
            this.checkBoxExpandDvdTitles.Text = "Expand DVD titles";
            this.checkBoxExpandDvdTitles.UseVisualStyleBackColor = true;
            // 
            // checkBoxWriteDvdChapterFiles
            // 
            this.checkBoxWriteDvdChapterFiles.AutoSize = true;
            this.checkBoxWriteDvdChapterFiles.Location = new System.Drawing.Point(25, 42);
            this.checkBoxWriteDvdChapterFiles.Name = "checkBoxWriteDvdChapterFiles";
            this.checkBoxWriteDvdChapterFiles.Size = new System.Drawing.Size(134, 17);
            this.checkBoxWriteDvdChapterFiles.TabIndex = 0;
            this.checkBoxWriteDvdChapterFiles.Text = "Write chapter info files.";
            this.checkBoxWriteDvdChapterFiles.UseVisualStyleBackColor = true;
            // 
            // Options
            // 
            this.Options.Controls.Add(this.groupBoxOptions);
            this.Options.Location = new System.Drawing.Point(4, 22);
            this.Options.Name = "Options";
            this.Options.Padding = new System.Windows.Forms.Padding(3);
            this.Options.Size = new System.Drawing.Size(354, 184);
            this.Options.TabIndex = 2;
            this.Options.Text = "Options";
            this.Options.UseVisualStyleBackColor = true;
            // 
            // PreferencesDialog
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(389, 269);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PreferencesDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Preferences";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownThrottleSeconds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAudioDelay)).EndInit();
            this.groupBoxVideo.ResumeLayout(false);
            this.groupBoxVideo.PerformLayout();
            this.groupBoxAudio.ResumeLayout(false);
            this.groupBoxAudio.PerformLayout();
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.Video.ResumeLayout(false);
            this.Audio.ResumeLayout(false);
            this.DVD.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.Options.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
