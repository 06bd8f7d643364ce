/*
 * Edits one job audio track: the constructor fills the controls from the caller's values, the
 * output-format combo's handler keeps _outputFormat and the check boxes' enabled state in step,
 * and the caller reads the edited values through the properties. The combo offers only formats
 * that Utility reports for the source format and container.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DVDSwarm
{
    public partial class EditJobAudioTrackDialog : Form
    {
        AudioFormat _sourceFormat = AudioFormat.Ac3;
        AudioFormat _outputFormat = AudioFormat.Vorbis;
        OutputContainerFormat _package = OutputContainerFormat.Matroska;

        public EditJobAudioTrackDialog(AudioFormat source, AudioFormat output, OutputContainerFormat package, int delay, bool drc, bool normalize)
        {
            InitializeComponent();
            this.Icon = Properties.Resources.App;

            checkBoxAudioDrc.Checked = drc;
            checkBoxAudioNormalize.Checked = normalize;
            this.labelFormatValue.Text = Utility.ConvertAudioFormatToName(source);
            // Must lie within -120000 to 120000, the control's range, or NumericUpDown throws.
            this.numericUpDownDelay.Value = delay;
            _sourceFormat = source;
            _outputFormat = output;
            _package = package;

            this.comboBoxOutputFormat.Items.Clear();
            // The list depends on both source and container, so it is rebuilt here after those
            // fields are set.
            this.comboBoxOutputFormat.Items.AddRange(Utility.ConvertAudioFormatToNames(Utility.GetSupportedAudioOutputFormats(_sourceFormat, _package)));
            if (this.comboBoxOutputFormat.Items.Count > 0)
            {
                // Only selects the caller's output if its name matches an item; otherwise
                // _outputFormat keeps the passed value.
                this.comboBoxOutputFormat.Text = Utility.ConvertAudioFormatToName(_outputFormat);                
            }

            // The two options are offered only for Ac3 or Dts sources.
            if((_sourceFormat != AudioFormat.Ac3) && (_sourceFormat != AudioFormat.Dts))
            {
                this.checkBoxAudioDrc.Enabled = false;
                this.checkBoxAudioNormalize.Enabled = false;
            }
        }

        public int AudioDelay
        {
            get { return Convert.ToInt32(this.numericUpDownDelay.Value); }
        }

        public bool AudioDynamicRangeCompression
        {
            get { return this.checkBoxAudioDrc.Checked; }
        }

        public AudioFormat AudioOutputFormat
        {
            // Holds the constructor's output argument until a combo selection changes it.
            get { return _outputFormat; }
        }

        public bool AudioNormalize
        {
            get { return this.checkBoxAudioNormalize.Checked; }
        }

        private void comboBoxOutputFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Parses the shown name back to an AudioFormat.
            _outputFormat = Utility.ConvertAudioFormatFromName(this.comboBoxOutputFormat.Text);

            this.checkBoxAudioDrc.Enabled = true;
            this.checkBoxAudioNormalize.Enabled = true;

            // Output equal to source means no re-encoding, so both options are disabled again, as
            // they stay for sources other than Ac3 or Dts; any other choice re-enables them.
            if (_sourceFormat == _outputFormat ||
                ((_sourceFormat != AudioFormat.Ac3) && (_sourceFormat != AudioFormat.Dts)))
            {
                this.checkBoxAudioDrc.Enabled = false;
                this.checkBoxAudioNormalize.Enabled = false;
            }
            
        }
    }
}
