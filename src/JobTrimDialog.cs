/*
 * Lets the user pick a start and an end point for trimming a video, either as hours, minutes,
 * seconds and frames or as a single frame number, with an option to trim to the end. The
 * constructor fills both sets of inputs from the given timecodes. The OK handler rebuilds the
 * timecodes from whichever set is visible and validates them, and callers read the results through
 * the two properties. The canClose flag, set by the OK and Cancel handlers, decides whether
 * FormClosing lets the dialog close.
 */
using DVDSwarm.Dvd;
using System;
using System.Windows.Forms;

namespace DVDSwarm
{
    public partial class JobTrimDialog : Form
    {

        SmpteTimecode _trimEnd = null;
        SmpteTimecode _trimStart = null;
        /// <summary>
        /// Read by FormClosing. Cleared by an OK whose timecodes fail the check; until a valid OK
        /// or Cancel sets it again, the form cannot be closed any other way.
        /// </summary>
        bool canClose = true;


        /// <summary>
        /// Both arguments are required; a null one throws before any control is built.
        /// </summary>
        public JobTrimDialog(SmpteTimecode start, SmpteTimecode end)
        {
            if (start == null)
                throw new ArgumentNullException("start");
            if (end == null)
                throw new ArgumentNullException("end");

            InitializeComponent();
            Icon = Properties.Resources.App;

            _trimStart = new SmpteTimecode(start);
            _trimEnd = new SmpteTimecode(end);

            // NumericUpDown throws when given a value outside its Minimum..Maximum, so hours must
            // be 0 to 99, minutes, seconds and frames 0 to 59, and TotalFrames at most 1,200,000.
            numericUpDownStartTimecodeHours.Value = _trimStart.Hours;
            numericUpDownStartTimecodeMinutes.Value = _trimStart.Minutes;
            numericUpDownStartTimecodeSeconds.Value = _trimStart.Seconds;
            numericUpDownStartTimecodeFrames.Value = _trimStart.Frames;

            numericUpDownEndTimecodeHours.Value = _trimEnd.Hours;
            numericUpDownEndTimecodeMinutes.Value = _trimEnd.Minutes;
            numericUpDownEndTimecodeSeconds.Value = _trimEnd.Seconds;
            numericUpDownEndTimecodeFrames.Value = _trimEnd.Frames;

            // Both input sets are filled, so switching the mode shows the same points without
            // extra conversion.
            numericUpDownStartFrameNumber.Value = _trimStart.TotalFrames;
            numericUpDownEndFrameNumber.Value = _trimEnd.TotalFrames;

            // The designer starts the box checked and the end inputs disabled. Setting it to false
            // fires checkBoxTrimToEnd_CheckedChanged, which enables them. An end of 0 frames then
            // checks the box again, so a zero end is shown as "trim to the end".
            checkBoxTrimToEnd.Checked = false;
            if (_trimEnd.TotalFrames == 0)
                checkBoxTrimToEnd.Checked = true;
        }


        /// <summary>
        /// After Cancel this still holds the constructor's value, unless a rejected OK replaced it
        /// first.
        /// </summary>
        public SmpteTimecode TrimEndTimecode
        {
            get { return _trimEnd; }
        }

        public SmpteTimecode TrimStartTimecode
        {
            get { return _trimStart; }
        }


        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Clears the flag left by a failed OK before closing, so Cancel always closes the
            // dialog at once. buttonCancel has no DialogResult of its own, as FormClosing could
            // run before this handler.
            canClose = true;
            DialogResult = DialogResult.Cancel;
        }


        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only the visible input set is read; the hidden set keeps whatever it held, because
            // switching modes does not sync values between them. Both branches build the timecodes
            // at VideoFramerate.Fps30.
            if (radioButtonTrimByTimecode.Checked)
            {
                _trimStart = new SmpteTimecode(Convert.ToInt32(numericUpDownStartTimecodeHours.Value), Convert.ToInt32(numericUpDownStartTimecodeMinutes.Value), Convert.ToInt32(numericUpDownStartTimecodeSeconds.Value), Convert.ToInt32(numericUpDownStartTimecodeFrames.Value), VideoFramerate.Fps30, true);
                _trimEnd = new SmpteTimecode(Convert.ToInt32(numericUpDownEndTimecodeHours.Value), Convert.ToInt32(numericUpDownEndTimecodeMinutes.Value), Convert.ToInt32(numericUpDownEndTimecodeSeconds.Value), Convert.ToInt32(numericUpDownEndTimecodeFrames.Value), VideoFramerate.Fps30, true);                
            }
            else
            {
                _trimStart = new SmpteTimecode(Convert.ToInt32(numericUpDownStartFrameNumber.Value), VideoFramerate.Fps30, true);
                _trimEnd = new SmpteTimecode(Convert.ToInt32(numericUpDownEndFrameNumber.Value), VideoFramerate.Fps30, true);
            }

            // With trim-to-end unchecked, the start must be strictly earlier: a start of 100
            // frames and an end of 100 frames is rejected. When checked, the end inputs were
            // zeroed, so _trimEnd has 0 TotalFrames, the value the constructor reads as
            // trim-to-end.
            if (!checkBoxTrimToEnd.Checked &&
                _trimStart.TotalFrames >= _trimEnd.TotalFrames)
            {
                MessageBox.Show("End timecode must be greater than the start timecode.", "Invalid Timecode", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // buttonOK has no DialogResult of its own; only a valid OK sets it below, so
                // the form stays open for a correction.
                canClose = false;
                return;
            }
            canClose = true;
            DialogResult = DialogResult.OK;

        }


        /// <summary>
        /// Zeroing the end inputs when checked is what makes buttonOK_Click produce an end timecode
        /// of 0 frames.
        /// </summary>
        private void checkBoxTrimToEnd_CheckedChanged(object sender, EventArgs e)
        {
            labelEndTimecode.Enabled = !checkBoxTrimToEnd.Checked;
            numericUpDownEndTimecodeHours.Enabled = !checkBoxTrimToEnd.Checked;
            numericUpDownEndTimecodeMinutes.Enabled = !checkBoxTrimToEnd.Checked;
            numericUpDownEndTimecodeSeconds.Enabled = !checkBoxTrimToEnd.Checked;
            numericUpDownEndTimecodeFrames.Enabled = !checkBoxTrimToEnd.Checked;

            numericUpDownEndFrameNumber.Enabled = !checkBoxTrimToEnd.Checked;

            if (checkBoxTrimToEnd.Checked)
            {
                numericUpDownEndTimecodeHours.Value = 0;
                numericUpDownEndTimecodeMinutes.Value = 0;
                numericUpDownEndTimecodeSeconds.Value = 0;
                numericUpDownEndTimecodeFrames.Value = 0;
                numericUpDownEndFrameNumber.Value = 0;
            }

        }


        private void JobTrimDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!canClose)
                e.Cancel = true;
        }


        /// <summary>
        /// Puts focus on the first start input of whichever mode is showing.
        /// </summary>
        private void JobTrimDialog_Load(object sender, EventArgs e)
        {
            if (radioButtonTrimByTimecode.Checked)
                numericUpDownStartTimecodeHours.Focus();
            else
                numericUpDownStartFrameNumber.Focus();
        }


        /// <summary>
        /// Both radio buttons share this handler, so it runs once for the button being unchecked
        /// and once for the one being checked. It reads only radioButtonTrimByTimecode, so each run
        /// gives the same result. The two input sets sit at the same positions, which is why
        /// exactly one of them may be visible.
        /// </summary>
        private void radioButtonTrimByTimecode_CheckedChanged(object sender, EventArgs e)
        {
            numericUpDownStartTimecodeHours.Visible = radioButtonTrimByTimecode.Checked;        
            numericUpDownStartTimecodeMinutes.Visible = radioButtonTrimByTimecode.Checked;      
            numericUpDownStartTimecodeSeconds.Visible = radioButtonTrimByTimecode.Checked;      
            numericUpDownStartTimecodeFrames.Visible = radioButtonTrimByTimecode.Checked;       
            numericUpDownEndTimecodeHours.Visible = radioButtonTrimByTimecode.Checked;          
            numericUpDownEndTimecodeMinutes.Visible = radioButtonTrimByTimecode.Checked;        
            numericUpDownEndTimecodeSeconds.Visible = radioButtonTrimByTimecode.Checked;        
            numericUpDownEndTimecodeFrames.Visible = radioButtonTrimByTimecode.Checked;

            numericUpDownStartFrameNumber.Visible = !radioButtonTrimByTimecode.Checked;
            numericUpDownEndFrameNumber.Visible = !radioButtonTrimByTimecode.Checked;
        }
    }
}
