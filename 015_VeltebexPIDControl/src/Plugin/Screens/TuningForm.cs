using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Veltebex.PIDControl.Plugin.Screens
{
    /// <summary>
    /// Class generated to manage the auto-tuning form
    /// </summary>
    public partial class TuningForm : Form
    {
        #region Variables initializer

        private const Double TfMin = 0.0;
        private const Double TfMax = 10000.0;

        private PIDControlEditorControl _pidForm;

        private double _gp;              // PID proportional controller
        private double _ti;              // PID integral controller
        private double _td;              // PID derivative controller

        private double _tf;              // Smoothing filter time during step read

        private Boolean _tfOk;          // Check if Tf has a valid value
        private Boolean _stepOk;        // Check if Step has a valid value

        private TuningMethod _method;   // Tuning Method used (Process Reaction or Pure Statistical)

        private int _mvStep;            // Step applied during auto-tuning

        private Boolean _backupMode;
        private Double _backupSP;
        private Double _backupManualMV;
        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Construtor of Class
        /// </summary>
        /// <param name="pidForm">parent form</param>
        public TuningForm(PIDControlEditorControl pidForm)
        {
            InitializeComponent();
            InitializeComponentLocaleInfo();

            _pidForm = pidForm;
            // Matches the "1" placed in tfText by the locale setup, so Tf and the box agree before
            // any edit.
            this.Tf = 1;
            this.TfOk = true;
            this.StepOk = true;
            this.Method = TuningMethod.PURESTAT;
            this.MvStep = 5;
        }

        #endregion

        /// <summary>
        /// Sets the localized texts of the controls
        /// </summary>
        private void InitializeComponentLocaleInfo()
        {
            this.startButton.Text = Properties.Resources.StartButton_Text;
            this.tfLabel.Text = Properties.Resources.TF_Text;
            this.mvStepLabel.Text = Properties.Resources.Step_Text;
            this.tfUnitLabel.Text = Properties.Resources.TFUnit_Text;
            this.gpLabel.Text = Properties.Resources.GPLabel_Text;
            this.tiLabel.Text = Properties.Resources.TILabel_Text;
            this.tdLabel.Text = Properties.Resources.TDLabel_Text;
            this.tiUnitLabel.Text = Properties.Resources.TIUnit_Text;
            this.tdUnitLabel.Text = Properties.Resources.TDUnit_Text;
            this.writeButton.Text = Properties.Resources.Ok_Text;
            this.label1.Text = Properties.Resources.MethodLabel_Text;
            this.stoppingCriteriaCheck.Text = Properties.Resources.AutomaticStop_Text;
            this.autosetupParametersGroup.Text = Properties.Resources.AutosetupParamtersGroup_Text;
            this.autosetupSettingsGroup.Text = Properties.Resources.AutosetupSettingsGroup_Text;
            this.pidParametersPage.Text = Properties.Resources.PIDParametersTab_Text;
            this.processParametersPage.Text = Properties.Resources.ProcessTab_Text;
            this.gsLabel.Text = Properties.Resources.GsLabel_Text;
            this.tdeLabel.Text = Properties.Resources.TdeLabel_Text;
            this.tcLabel.Text = Properties.Resources.TcLabel_Text;
            this.stopButton.Text = Properties.Resources.Stop_Text;
            this.cancelButton.Text = Properties.Resources.CancelButton_Text;
            this.Text = Properties.Resources.TunningForm_Text;
            this.mvStepUnitText.Text = "%";
            this.tfText.Text = "1";
            this.label5.Text = "s";
            this.label6.Text = "s";
        }

        /// <summary>
        /// Event Handler generated to avoid controls blinking after closing the Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LoseFocus(object sender, EventArgs e)
        {
           // Moving focus to a label keeps the read-only process boxes from holding the caret.
           this.gsLabel.Focus();
        }

        /// <summary>
        /// Event handler being invoked when clicking during autotuning gathering
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void stopButton_Click(object sender, EventArgs e)
        {
            if (this._pidForm.ExecutingTuning)
            {
                this.startButton.Text = Properties.Resources.StartButton_Text;
                // The cancel button's colour is reused to undo the red "finish" colour set at
                // start.
                this.startButton.ForeColor = this.cancelButton.ForeColor;
                this.stopButton.Enabled = false;
                this._pidForm.ExecutingTuning = false;
                this.mvStepNud.Enabled = true;
                // Reverts the grey shading that marks Tf as fixed during a run.
                this.tfText.BackColor = Color.White;

                RestoreBackupConditions();
            }
        }

        /// <summary>
        /// Invokes the Event Handler to stop gathering, generates an error message for unsafe PV
        /// </summary>
        public void PvInDanger()
        {
            // stopButton_Click does not use its arguments, so nulls are passed. If no run is
            // active the stop does nothing, but the warning is still shown.
            this.stopButton_Click(null, null);
            MessageBox.Show(Properties.Resources.PvInDangerMessage_Text, Properties.Resources.PvInDangerMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// This method is invoked to restore the conditions before the start of tuning
        /// </summary>
        private void RestoreBackupConditions()
        {
            // The restore path depends on the mode saved at load. Manual mode gets back only its
            // manual MV. Automatic mode is switched back to automatic and its setpoint is
            // restored.
            if (this._backupMode)           // if was in manual
            {
                this._pidForm.SetVarManualMV(this._backupManualMV);
            }
            else                            // if was in automatic
            {
                this._pidForm.SetVarManual(this._backupMode);
                this._pidForm.SetVarSP(this._backupSP);
            }
        }

        /// <summary>
        /// Event Handler to stop gathering, restore conditions and close the Form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)            
        {
            // Clears the tuning state before the chart is stopped. Close then raises FormClosing
            // again, which clears the same fields a second time.
            this.TuningForm_FormClosing(null, null);

            if(this._pidForm.PlottingChart)                                                 // if still plotting, stop plotting
            {
                this._pidForm.startPauseButton_Click(null, null);
            }
            this.Close();
        }

        /// <summary>
        /// Stops the autotuning mode and clears the gathered data
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TuningForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including Escape and the write confirmation, so gathered
            // samples are always discarded when the dialog closes. An active run also has its
            // backed-up mode and setpoint restored.
            if (this._pidForm.ExecutingTuning)
            {
                RestoreBackupConditions();
            }
            this._pidForm.ExecutingTuning = false;
            this._pidForm.ContTuning = 0;
            this._pidForm.ListTuning.Clear();
            _pidForm.mainChart.TurnOffYAutoFit();
        }

        private void TuningForm_Load(object sender, EventArgs e)
        {
            FillComponents();
            // The backup is taken once, when the dialog loads. Stop therefore restores the state
            // from when the dialog opened, not from when Start was pressed.
            BackupActualConditions();
        }

        /// <summary>
        /// This method will fill the GPxTi text box with the default values
        /// </summary>
        private void FillComponents()
        {
            // Selecting index 0 raises SelectedIndexChanged, which sets Method through
            // OnValueChange.
            tuneMethodCombo.SelectedIndex = 0;
            gpText.Text = OnlineGp.ToString("F2", CultureInfo.InvariantCulture);
            tiText.Text = OnlineTi.ToString("F2", CultureInfo.InvariantCulture);
            tdText.Text = OnlineTd.ToString("F2", CultureInfo.InvariantCulture);
        }

        private void BackupActualConditions()
        {
            this._backupMode = _pidForm.VarManual;
            this._backupSP = _pidForm.VarSP;
            this._backupManualMV = this._pidForm.VarManualMV;
        }

        /// <summary>
        /// Method responsible for acting with the object that called the event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnValueChange(object sender, EventArgs e)
        {
            if (sender == this.tfText)
            {
                // The checks run in this order and short-circuit, so the range check only parses
                // text already known to be non-empty and numeric. Each check rewrites the tfText
                // error and TfOk, so the last check that runs decides what the user sees. An
                // invalid entry leaves Tf at its previous value.
                if (IsTfEmpty() == false && IsTfDouble() == true && IsTfValidRange() == true)
                {
                    this.Tf = Convert.ToDouble(tfText.Text, CultureInfo.InvariantCulture);
                }
            }
            else if (sender == this.mvStepNud)
            {
                // The step size is frozen while tuning, because DeltaMV was already derived from
                // it at start.
                if (this._pidForm.ExecutingTuning == false)             // do not change in the middle of tuning
                {
                    // The control's range is 1 to 20, so the conversion to Int16 cannot overflow.
                    this.MvStep = Convert.ToInt16(this.mvStepNud.Value);
                }
            }
            else if (sender == this.tuneMethodCombo)
            {
                // The combo index is cast directly to TuningMethod, so the item order must match
                // the enum order.
                this.Method = (TuningMethod)this.tuneMethodCombo.SelectedIndex;
            }
        }

        /// <summary>
        /// Event Handler used to force loss of cursor out of the disable textboxes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnterDisabledText(object sender, EventArgs e)
        {
            // The computed gain boxes never keep focus. During a run, entering Tf, the step or the
            // method also pushes focus away, so none of them can be edited.
            if (sender == this.gpText || sender == this.tiText || sender == this.tdText || _pidForm.ExecutingTuning == true)
            {
                this.tfLabel.Focus();
            }
        }

        /// <summary>
        /// The method is invoked to update bytes in the PLC variables, sending the new parameters to online mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void writeButton_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(String.Format(Properties.Resources.AutoTuneQuestion_Text, gpText.Text, tiText.Text, tdText.Text), 
                               Properties.Resources.AutoTuneQuestion_Caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                // The gains written are the ones computed by the last finished run, not the text
                // in the boxes. Only the confirmation message shows the box text.
                _pidForm.SetControllerParameters(Gp, Ti, Td);
                this.Close();
            }
        }

        /// <summary>
        /// Method used to close the form while the used is typing in the window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void TuningForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is Escape; closing this way goes through FormClosing only.
            if (e.KeyChar == (char)27)
                this.Close();
        }

        #region Event handler from Autotuning button

        /// <summary>
        /// Event Handler invoked when clicking to start gathering and when finishing autotuning,
        /// if Tf applied is faulty, gsT has a bad value or Tsample is bellow 10 times 
        /// smaller than the Tf, errors will be generated to ask for lower Tf for a higher accuraccy
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void startButton_Click(object sender, EventArgs e)
        {
            if(this.TfOk && this.StepOk && this._pidForm.OnlineIndicator)
            {
                // Switches the controller to manual both when starting and when finishing a run.
                _pidForm.ChangeToManual(sender, null);

                if (this._pidForm.ExecutingTuning)
                {
                    this.startButton.Text = Properties.Resources.StartButton_Text;
                    this.startButton.ForeColor = this.cancelButton.ForeColor;
                    this._pidForm.startPauseButton_Click(sender, null);
                    this.stopButton.Enabled = false;
                    this._pidForm.ExecutingTuning = false;
                    // Gains are computed only once more samples than EndPointMV have been
                    // gathered. Finishing earlier just stops the run and leaves writeButton
                    // disabled, so no partial result can be written.
                    if (this._pidForm.ContTuning > this._pidForm.EndPointMV)
                    {
                        // The sample window passed in runs from index 0 to EndPointMV + 1, with
                        // the step size DeltaMV used for the step that was applied.
                        Tuning tuningObj = new Tuning(this._pidForm.ListTuning,        
                                                     0,
                                                     this._pidForm.EndPointMV + 1,
                                                     this._pidForm.DeltaMV,
                                                     3);
                        tuningObj.ControllerParameters(this.Tf, this._pidForm.ChartSampleTime, this.Method);
                        double tempGs = tuningObj.GetGs;
                        double tempTc = tuningObj.GetTc;
                        double tempTde = tuningObj.GetTde;

                        this.Gp = tuningObj.GetGp;
                        this.Ti = tuningObj.GetTi;
                        this.Td = tuningObj.GetTd;

                        gpText.Text = this.Gp.ToString("F2", CultureInfo.InvariantCulture);
                        tiText.Text = this.Ti.ToString("F2", CultureInfo.InvariantCulture);
                        tdText.Text = this.Td.ToString("F2", CultureInfo.InvariantCulture);
                        this.gsText.Text = tempGs.ToString("F2", CultureInfo.InvariantCulture);
                        this.tcText.Text = tempTc.ToString("F2", CultureInfo.InvariantCulture);
                        this.tdeText.Text = tempTde.ToString("F2", CultureInfo.InvariantCulture);

                        // SampleTime is in milliseconds; the checks below work in seconds.
                        double sampleInSec = this._pidForm.SampleTime / 1000.0;
                        // Warns when Tf is below a tenth of Tc. For example, with Tc = 20 s any Tf
                        // under 2 s sets the error on tfText.
                        if (Tf < (tempTc / 10.0))                                           // high tf
                        {
                            errorProvider.SetError(this.tfText, Properties.Resources.NotGoodTFValueError_Text);
                        }

                        // Warns when Tc / (Tde + half the sample period) is under 10. For example,
                        // Tc = 20 s, Tde = 1.5 s and a 1000 ms sample give 20 / 1.75 ≈ 11.4, so no
                        // warning.
                        if (((tempTc / (tempTde + (sampleInSec / 2.0))) < 10))              // low tsample
                        {
                            errorProvider.SetError(this.writeButton, Properties.Resources.SampleTimeAdjustmentError_Text);
                        }
                        
                        // Warns when the sample period reaches a tenth of Tc. Both this check and
                        // the one above set the error on writeButton, so when both apply this
                        // message replaces the previous one. Neither warning blocks writing.
                        if(sampleInSec >= (tempTc/10))                                      // poor control
                        {
                                errorProvider.SetError(this.writeButton, Properties.Resources.SampleTimePoorControlError_Text);
                        }

                        this.writeButton.Enabled = true;
                    }

                    this.mvStepNud.Enabled = true;
                    this.tfText.BackColor = Color.White;
                }
                else
                {
                    this.startButton.Text = Properties.Resources.FinishButton_Text;
                    startButton.ForeColor = Color.Red;
                    this.stopButton.Enabled = true;

                    PIDControlObject tmp = this._pidForm.GetPidControlToRead();
                    // The step is a percentage of the raw MV span. For example, MvRawMin 0,
                    // MvRawMax 1000 and a 10 % step give DeltaMV = 100.
                    this._pidForm.DeltaMV = (tmp.MvRawMax - tmp.MvRawMin) * (Convert.ToDouble(this.mvStepNud.Value, CultureInfo.InvariantCulture) / 100.0); 

                    this._pidForm.ExecutingTuning = true;
                    this._pidForm.ContTuning = 0;
                    this._pidForm.ListTuning.Clear();

                    this.writeButton.Enabled = false;

                    this.mvStepNud.Enabled = false;
                    this.tfText.BackColor = Color.LightGray;
                    // Keeps the manual MV from before the step, so the step is applied relative to
                    // it.
                    this._pidForm.AntManualMV = this._pidForm.VarManualMV;

                    this._pidForm.StoppingCriteria = stoppingCriteriaCheck.Checked;
                    // The stopping criterion flag is taken from the checkbox at start; its
                    // threshold is fixed at 0.2.
                    this._pidForm.StoppingCriteriaValue = 0.2;

                    // If the chart is already plotting, it is toggled off first so the following
                    // toggle starts a fresh plotting run for the tuning data.
                    if (_pidForm.PlottingChart == true)
                    {
                        _pidForm.startPauseButton_Click(sender, null);
                    }
                    this._pidForm.startPauseButton_Click(sender, null);
                }
            }
        }
        #endregion

        #region Accessors

        /// <summary>
        /// Gain Proportional Value Accessor
        /// </summary>
        public double Gp
        {
            get { return _gp; }
            set { _gp = value; }
        }

        /// <summary>
        /// Integral Gain Accessor
        /// </summary>
        public double Ti
        {
            get { return _ti; }
            set { _ti = value; }
        }

        /// <summary>
        /// Derivative Gain Accessor
        /// </summary>
        public double Td
        {
            get { return _td; }
            set { _td = value; }
        }

        /// <summary>
        /// Online Gain Proportional Value Accessor
        /// </summary>
        public double OnlineGp
        {
            get { return _pidForm.VarGP; }
        }

        /// <summary>
        /// Online Integral Gain Accessor
        /// </summary>
        public double OnlineTi
        {
            get { return _pidForm.VarTI; }
        }

        /// <summary>
        /// Online Derivative Gain Accessor
        /// </summary>
        public double OnlineTd
        {
            get { return _pidForm.VarTD; }
        }

        /// <summary>
        /// Accessor for filtering time of reading steps
        /// </summary>
        public double Tf
        {
            get { return _tf; }
            set { _tf = value; }
        }

        public Boolean TfOk
        {
            get { return _tfOk; }
            set { _tfOk = value; }
        }

        public Boolean StepOk
        {
            get { return _stepOk; }
            set { _stepOk = value; }
        }

        public TuningMethod Method
        {
            get { return _method; }
            set { this._method = value; }
        }

        public int MvStep
        {
            get { return _mvStep; }
            set { _mvStep = value; }
        }

        #endregion

        #region Check errors

        /// <summary>
        /// Method used to check if the Tf textbox is empty
        /// </summary>
        /// <returns></returns>
        private Boolean IsTfEmpty()
        {
            // An empty box is reported here before any parsing, because the later checks would
            // fail on empty text.
            Boolean result = this.tfText.Text.Equals("");
            String msg = "";

            if (result)
                msg = Properties.Resources.FieldEmptyError_Text;
            this.TfOk = !result;
            this.errorProvider.SetError(this.tfText, msg);
            return result;
        }

        /// <summary>
        /// Method used to check if the Tf textbox has a valid Double representative string
        /// </summary>
        /// <returns></returns>
        private Boolean IsTfDouble()
        {
            Double fnum;
            Boolean result = Double.TryParse(this.tfText.Text, out fnum);
            String msg = "";

            if (result == false)
                msg = Properties.Resources.InvalidNumberError_Text;

            this.TfOk = result;
            this.errorProvider.SetError(this.tfText, msg);
            return result;
        }

        /// <summary>
        /// Method used to check if the Tf textbox has a valid Tf, a factor of Tsample
        /// </summary>
        /// <returns></returns>
        private Boolean IsStMultiple()
        {
            // Tf is converted from seconds to milliseconds and must be an exact multiple of
            // SampleTime; for example, 1.5 s gives 1500 ms, which passes for a 500 ms sample but
            // fails for 400 ms.
            Boolean result = (Convert.ToDouble(this.tfText.Text, CultureInfo.InvariantCulture) * 1000.0) % this._pidForm.SampleTime == 0 ? true : false;
            String msg = "";

            if (result == false)
                msg = Properties.Resources.TFSampleTimeMultipleError_Text;

            this.TfOk = result;
            this.errorProvider.SetError(this.tfText, msg);
            return result;
        }

        /// <summary>
        /// Method used to check if the Tf textbox has a valid Tf value inside the [TfMin, TfMax] range
        /// </summary>
        /// <returns></returns>
        private Boolean IsTfValidRange()
        {
            Boolean result = true;
            Double aux = Convert.ToDouble(this.tfText.Text, CultureInfo.InvariantCulture);
            String msg = "";

            // TfMin is exclusive and TfMax is inclusive: 0 is rejected and 10000 is accepted.
            if (aux <= TfMin || aux > TfMax)
            {
                result = false;
                msg = Properties.Resources.TFOutOfRangeError_Text;
            }

            this.TfOk = result;
            this.errorProvider.SetError(this.tfText, msg);
            return result;
        }
        #endregion

        private void stoppingCriteriaCheck_MouseClick(object sender, MouseEventArgs e)
        {
            // While tuning, the click toggles the checkbox back, so its state stays as it was when
            // the run started.
            if (_pidForm.ExecutingTuning == true)
                stoppingCriteriaCheck.Checked = !stoppingCriteriaCheck.Checked;
        }
    }
}
