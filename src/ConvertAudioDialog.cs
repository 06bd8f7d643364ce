/*
 * Converts one audio file into another format through a WinForms dialog that chains external
 * command-line tools. Browse picks a source, takes its input format from the extension and lists
 * the output formats the utility reports for it; Convert then calls InitializeConversion. A
 * non-WAV source is first rendered by an AviSynth script and wavi into a WAV beside the source,
 * and that stage's completion handler launches the AAC, FLAC or Vorbis encoder on the WAV; a WAV
 * source goes straight to the encoder. Each completion handler records the job status, clears its
 * worker field and calls FinalizeConversion, which deletes intermediate files and restores the
 * controls.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DVDSwarm.Dvd;
using DVDSwarm.Properties;
using DVDSwarm.Tools;
using DVDSwarm.Tools.Flac;
using DVDSwarm.Tools.Vorbis;

namespace DVDSwarm
{
    public partial class ConvertAudioDialog : Form
    {
        #region Constructors (1)

        /// <summary>
        /// Designer controls must exist first, because the following lines configure openFileDialog
        /// and fill comboBoxAudioQuality.
        /// </summary>
        public ConvertAudioDialog()
        {
            InitializeComponent();

            Icon = Resources.App;

            openFileDialog.Filter = Utility.SupportedAudioDialogFilters;
            // FilterIndex is one-based, so the second entry of the filter string is preselected.
            openFileDialog.FilterIndex = 2;

            // A chosen name is turned back into an option by
            // comboBoxAudioQuality_SelectedIndexChanged.
            comboBoxAudioQuality.Items.AddRange(Utility.EncoderQualityOptionNames);
        }

        #endregion Constructors

        #region Delegates (2)

        /// <summary>
        /// Delegates through which Invoke runs label and control updates on the thread that owns
        /// the form.
        /// </summary>
        private delegate void UpdateStatusLabelTextFromThread(string value);

        private delegate void UpdateUIFromThread();

        #endregion Delegates

        #region Methods

        /// <summary>
        /// Options are disabled and the format list is emptied before the dialog opens, so a
        /// cancelled or empty pick leaves no output format and Convert disabled.
        /// </summary>
        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            openFileDialog.Title = "Convert Audio";
            openFileDialog.Multiselect = false;

            buttonConvert.Enabled = false;
            checkBoxAudioDrc.Enabled = false;
            checkBoxAudioNormalize.Enabled = false;
            comboBoxAudioQuality.Enabled = false;
            comboBoxOutputFormat.Enabled = false;

            comboBoxOutputFormat.Items.Clear();
            comboBoxOutputFormat.Text = string.Empty;

            labelAudioQuality.Enabled = false;
            labelOutputFormat.Enabled = false;

            // Show Dialog.
            if (openFileDialog.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            // Validate.
            if (string.IsNullOrEmpty(openFileDialog.FileName))
            {
                return;
            } 

            // Assign Filename.
            _filename = openFileDialog.FileName;
            textBoxAudioSource.Text = _filename;

            // The input format comes from the file extension alone; outputs are then the formats
            // the utility supports for it with no container.
            _inputFormat = Utility.ConvertAudioFormatFromExtension(_filename);
            comboBoxOutputFormat.Items.AddRange(
                Utility.ConvertAudioFormatToNames(Utility.GetSupportedAudioOutputFormats(
                                                      _inputFormat, 
                                                      OutputContainerFormat.None)));

            // With no supported output format, every option stays disabled.
            if (comboBoxOutputFormat.Items.Count > 0)
            {
                buttonConvert.Enabled = true;
                buttonConvert.Enabled = false;
                checkBoxAudioDrc.Enabled = true;
                checkBoxAudioNormalize.Enabled = true;
                comboBoxAudioQuality.Enabled = true;
                comboBoxOutputFormat.Enabled = true;

                // Selects the first offered format, then switches to FLAC when its name is in the
                // list; for example, offered names Vorbis and FLAC end with FLAC selected.
                comboBoxOutputFormat.Text = (string)comboBoxOutputFormat.Items[0];

                int format = comboBoxOutputFormat.Items.IndexOf(Utility.AudioFormatNames[(int)AudioFormat.Flac]);

                if (format != -1)
                {
                    comboBoxOutputFormat.Text = (string)comboBoxOutputFormat.Items[format];
                }

                labelAudioQuality.Enabled = true;
                labelOutputFormat.Enabled = true;
            }
        }

        /// <summary>
        /// Forwards to CancelConversion, which calls Cancel on each worker field that is not null.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            CancelConversion();
        }

        private void buttonConvert_Click(object sender, EventArgs e)
        {
            InitializeConversion();
        }

        /// <summary>
        /// Keeps _audioDrc in step with the box; ExecuteWavi passes it into the AviSynth script.
        /// </summary>
        private void checkBoxAudioDrc_CheckedChanged(object sender, EventArgs e)
        {
            _audioDrc = checkBoxAudioDrc.Checked;
        }

        /// <summary>
        /// Keeps _normalizeAudio in step with the box; ExecuteWavi passes it into the AviSynth
        /// script.
        /// </summary>
        private void checkBoxAudioNormalize_CheckedChanged(object sender, EventArgs e)
        {
            _normalizeAudio = checkBoxAudioNormalize.Checked;
        }

        /// <summary>
        /// The combo text is mapped back to an option, which every encoder receives.
        /// </summary>
        private void comboBoxAudioQuality_SelectedIndexChanged(object sender, EventArgs e)
        {
            _audioEncoderQualityOption = Utility.ConvertEncoderQualityOptionFromName(comboBoxAudioQuality.Text);
        }

        /// <summary>
        /// Convert is enabled only while the text box names an existing file; otherwise
        /// _outputFormat keeps its earlier value.
        /// </summary>
        private void comboBoxOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            buttonConvert.Enabled = false;

            if (File.Exists(textBoxAudioSource.Text))
            {
                buttonConvert.Enabled = true;

                _outputFormat = Utility.ConvertAudioFormatFromName(comboBoxOutputFormat.Text);
            }
        }

        /// <summary>
        /// Encodes the WAV beside the source into a file with the output format's extension, using
        /// flac.exe from the Tools folder under the startup path; for a WAV source the input path
        /// is the source with its extension replaced by the WAV one.
        /// </summary>
        private void ExecuteFlacEncoder()
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Encoding Audio...  FLAC" });

            _flacEncoder = new FlacEncoderBackgroundWorker(Application.StartupPath + "\\Tools\\flac.exe", 
                                                            Tools.Flac.Utility.GenerateArguments(
                                                                Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav)), 
                                                                Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)), 
                                                                _audioEncoderQualityOption));
            // Handlers are attached before Start so that no early event is missed.
            _flacEncoder.Progress += ExecuteFlacEncoder_Progress;
            _flacEncoder.Completed += ExecuteFlacEncoder_Completed;
            _flacEncoder.Start();
        }

        /// <summary>
        /// Status is copied before the field is cleared; a null field tells CancelConversion this
        /// stage is finished. WaitForFile is called on the output path before FinalizeConversion
        /// deletes the intermediates.
        /// </summary>
        private void ExecuteFlacEncoder_Completed(object sender, EventArgs e)
        {
            _status = _flacEncoder.Status;
            _flacEncoder = null;

            Utility.WaitForFile(Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)));

            FinalizeConversion();
        }

        private void ExecuteFlacEncoder_Progress(object sender, EventArgs e)
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            // Goes through Invoke so the label update runs on the form's thread even when the
            // event is raised elsewhere.
            Invoke(updateLabel, new object[] { "Encoding Audio...  " + _flacEncoder.ProgressPercent + "%" });
        }

        /// <summary>
        /// Same shape as the FLAC path, but NeroAacEnc.exe takes the input, output and quality
        /// directly instead of a generated argument string.
        /// </summary>
        private void ExecuteNeroAacEncoder()
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Encoding Audio...  AAC" });

            _neroAacEncoder = new NeroAacEncoderBackgroundWorker(Application.StartupPath + "\\Tools\\NeroAacEnc.exe", 
                                                                 Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav)), 
                                                                 Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)), 
                                                                 _audioEncoderQualityOption);
            _neroAacEncoder.Completed += ExecuteNeroAacEncoder_Completed;
            _neroAacEncoder.Progress += ExecuteNeroAacEncoder_Progress;
            _neroAacEncoder.Start();
        }

        private void ExecuteNeroAacEncoder_Completed(object sender, EventArgs e)
        {
            _status = _neroAacEncoder.Status;
            _neroAacEncoder = null;

            Utility.WaitForFile(Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)));

            FinalizeConversion();
        }

        private void ExecuteNeroAacEncoder_Progress(object sender, EventArgs e)
        {
            // This worker reports seconds encoded rather than a percentage, so the label shows the
            // encoded duration as hh:mm:ss.
            var timecode = new Timecode(0, 0, _neroAacEncoder.ProgressSeconds, 0);

            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Encoding Audio...  " + timecode.ToString("hh:mm:ss") + " Encoded" });
        }

        /// <summary>
        /// Vorbis path through oggenc2.exe, with arguments built by the Vorbis utility.
        /// </summary>
        private void ExecuteOggEncoder()
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Encoding Audio...  Vorbis" });

            _oggEncoder = new OggEncoderBackgroundWorker(Application.StartupPath + "\\Tools\\oggenc2.exe", 
                                                         Tools.Vorbis.Utility.GenerateArguments(
                                                             Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav)), 
                                                             Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)), 
                                                             _audioEncoderQualityOption));
            _oggEncoder.Progress += ExecuteOggEncoder_Progress;
            _oggEncoder.Completed += ExecuteOggEncoder_Completed;
            _oggEncoder.Start();
        }

        private void ExecuteOggEncoder_Completed(object sender, EventArgs e)
        {
            _status = _oggEncoder.Status;
            _oggEncoder = null;

            Utility.WaitForFile(Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(_outputFormat)));

            FinalizeConversion();
        }

        private void ExecuteOggEncoder_Progress(object sender, EventArgs e)
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            // Shows the percentage to one decimal place plus the estimated time remaining.
            Invoke(updateLabel, new object[] { "Encoding Audio...  " + _oggEncoder.ProgressPercent.ToString("0.0") + "%,  " + _oggEncoder.TimeRemaining.ToString("hh:mm:ss") + " Remaining" });
        }

        /// <summary>
        /// Writes the .avs script beside the source with the DRC and normalize flags, then runs
        /// wavi to render it into a WAV with the same base name; for example, movie.ac3 gives
        /// movie.avs and a movie file with the WAV extension.
        /// </summary>
        private void ExecuteWavi()
        {
            UpdateStatusLabelTextFromThread updateLabel = UpdateStatusLabelText;

            Invoke(updateLabel, new object[] { "Converting Audio... This may take a few minutes." });

            Utility.WriteAvisynthAudioScript(_filename, _inputFormat, _audioDrc, _normalizeAudio);
            _wavi = new WaviBackgroundWorker(Application.StartupPath + "\\Tools\\wavi.exe", 
                                             Path.ChangeExtension(_filename, "avs"), 
                                             Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav)));
            _wavi.Completed += ExecuteWavi_Completed;
            _wavi.Start();
        }

        private void ExecuteWavi_Completed(object sender, EventArgs e)
        {
            // A cancelled or failed render finalizes at once, so no encoder starts and the
            // intermediates are deleted.
            if (_wavi.Status == JobStatus.Cancelled || _wavi.Status == JobStatus.Failed)
            {
                _status = _wavi.Status;

                FinalizeConversion();

                _wavi = null;
            }
            else
            {
                // Cleared before the next stage so that CancelConversion only reaches the encoder
                // that follows.
                _wavi = null;

                Utility.WaitForFile(Path.ChangeExtension(_filename, Utility.ConvertAudioFormatToExtension(AudioFormat.Wav)));

                if (_outputFormat == AudioFormat.Aac)
                {
                    ExecuteNeroAacEncoder();
                }
                if (_outputFormat == AudioFormat.Flac)
                {
                    ExecuteFlacEncoder();
                }
                if (_outputFormat == AudioFormat.Vorbis)
                {
                    ExecuteOggEncoder();
                }
                // WAV output needs no encoder because the rendered WAV is the result;
                // FinalizeConversion deletes that file only for non-WAV outputs.
                if (_outputFormat == AudioFormat.Wav)
                {
                    FinalizeConversion();
                } 
            }
        }

        #endregion Methods

        #region Fields (12)

        /// <summary>
        /// Conversion state shared by the UI handlers and the worker callbacks; the DRC and
        /// normalize defaults match the designer's checked boxes.
        /// </summary>
        private bool _audioDrc = true;
        private EncoderQualityOption _audioEncoderQualityOption = EncoderQualityOption.High;
        private AudioFormat _inputFormat = AudioFormat.Ac3;
        private string _filename = string.Empty;
        /// <summary>
        /// Each worker field is non-null only while its stage runs, which is what CancelConversion
        /// and the progress handlers depend on.
        /// </summary>
        private FlacEncoderBackgroundWorker _flacEncoder = null;
        private bool _isConversionRunning = false;
        private bool _normalizeAudio = true;
        private AudioFormat _outputFormat = AudioFormat.Vorbis;
        private NeroAacEncoderBackgroundWorker _neroAacEncoder = null;
        private OggEncoderBackgroundWorker _oggEncoder = null;
        private JobStatus _status = JobStatus.Inactive;
        private WaviBackgroundWorker _wavi = null;

        #endregion Fields

        #region Public Properties (3)

        /// <summary>
        /// Write-only; changing the check box raises CheckedChanged, which copies the value into
        /// _audioDrc.
        /// </summary>
        public bool DynamicRangeCompression
        {
            set
            {
                checkBoxAudioDrc.Checked = value;
            }
        }

        /// <summary>
        /// Presets the combo box by name; _audioEncoderQualityOption itself changes only through
        /// comboBoxAudioQuality_SelectedIndexChanged.
        /// </summary>
        public EncoderQualityOption AudioEncoderQualityOption
        {
            set
            {
                comboBoxAudioQuality.Text = Utility.ConvertEncoderQualityOptionToName(value);
            }
        }

        /// <summary>
        /// Write-only; changing the check box raises CheckedChanged, which copies the value into
        /// _normalizeAudio.
        /// </summary>
        public bool NormalizeAudio
        {
            set
            {
                checkBoxAudioNormalize.Checked = value;
            }
        }
        #endregion Properties
    }
}
