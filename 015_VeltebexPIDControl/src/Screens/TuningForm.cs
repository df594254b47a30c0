/*
 * Runs an interactive step test against a PID editor control and turns the recorded response into
 * new controller parameters. Starting a run switches the editor to manual, derives a step size
 * from the manipulated-value raw span and the chosen percentage, and starts the editor's chart
 * sampling into its ListTuning buffer. Finishing the same run hands that buffer to a Tuning
 * object, which computes Gp, Ti, Td and three process values for display; Write then sends the
 * parameters to the editor after a confirmation. Manual mode, setpoint and manual MV are captured
 * on load and replayed whenever a run ends early or the form closes mid-run. Most shared state
 * (ExecutingTuning, ContTuning, ListTuning) lives on the editor, so every exit path must clear
 * ExecutingTuning.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;
using Veltebex.PIDControl.Screens;
using Veltebex.PIDControl;
using Veltebex.PIDControl.Properties;


namespace Veltebex.PIDControl.Screens
{
    public partial class TuningForm : Form
    {
        #region Constants
        /// <summary>
        /// Tf is accepted only in the half-open range (TF_MIN, TF_MAX]: 0 is rejected and 10000 is
        /// accepted, as checked in IsTfValidRange.
        /// </summary>
        const double TF_MIN = 0;
        const double TF_MAX = 10000;
        #endregion

        #region Var's
        /// <summary>
        /// The constructor stores the owning editor without checking it, and every handler except
        /// the Tf validation reads or writes it.
        /// </summary>
        private PIDControlEditorControl _pidForm;
        private double _gp;
        private double _ti;
        private double _td;
        private double _tf;
        /// <summary>
        /// TfOk and StepOk gate startButton_Click; StepOk is set only in the constructor, so in
        /// this class only TfOk can block a start.
        /// </summary>
        private bool _tfOk;
        private bool _stepOk;
        private TuningMethod _method;
        private int _mvStep;
        /// <summary>
        /// Snapshot taken by BackupActualConditions on load and replayed by
        /// RestoreBackupConditions; _backupMode is the editor's manual flag at that moment.
        /// </summary>
        private bool _backupMode;
        private double _backupSP;
        private double _backupManualMV;
        #endregion

        public TuningForm(PIDControlEditorControl pidForm)
        {
            // InitializeComponent must come first because the locale method writes Text on the
            // controls it creates.
            this.InitializeComponent();
            // Setting tfText to "1" here raises OnValueChange before _pidForm is assigned; "1"
            // passes all three Tf checks, and that branch never touches _pidForm.
            this.InitializeComponentLocaleInfo();
            _pidForm = pidForm;
            this.Tf = 1;
            this.TfOk = true;
            this.StepOk = true;

            this.Method = TuningMethod.PURESTAT;
            this.MvStep = 5;
        }

        /// <summary>
        /// Replaces designer texts with strings from the project resources; the unit labels and the
        /// initial Tf text are literals.
        /// </summary>
        private void InitializeComponentLocaleInfo()
        {
            this.startButton.Text = Veltebex.PIDControl.Properties.Resources.StartButton_Text;
            this.tfLabel.Text = Veltebex.PIDControl.Properties.Resources.TF_Text;
            this.mvStepLabel.Text = Veltebex.PIDControl.Properties.Resources.Step_Text;
            this.tfUnitLabel.Text = Veltebex.PIDControl.Properties.Resources.TFUnit_Text;
            this.gpLabel.Text = Veltebex.PIDControl.Properties.Resources.GPLabel_Text;
            this.tiLabel.Text = Veltebex.PIDControl.Properties.Resources.TILabel_Text;
            this.tdLabel.Text = Veltebex.PIDControl.Properties.Resources.TDLabel_Text;
            this.tiUnitLabel.Text = Veltebex.PIDControl.Properties.Resources.TIUnit_Text;
            this.tdUnitLabel.Text = Veltebex.PIDControl.Properties.Resources.TDUnit_Text;
            this.writeButton.Text = Veltebex.PIDControl.Properties.Resources.Ok_Text;
            this.label1.Text = Veltebex.PIDControl.Properties.Resources.MethodLabel_Text;
            this.stoppingCriteriaCheck.Text = Veltebex.PIDControl.Properties.Resources.AutomaticStop_Text;
            this.autosetupParametersGroup.Text = Veltebex.PIDControl.Properties.Resources.AutosetupParamtersGroup_Text;
            this.autosetupSettingsGroup.Text = Veltebex.PIDControl.Properties.Resources.AutosetupSettingsGroup_Text;
            this.pidParametersPage.Text = Veltebex.PIDControl.Properties.Resources.PIDParametersTab_Text;
            this.processParametersPage.Text = Veltebex.PIDControl.Properties.Resources.ProcessTab_Text;
            this.gsLabel.Text = Veltebex.PIDControl.Properties.Resources.GsLabel_Text;
            this.tdeLabel.Text = Veltebex.PIDControl.Properties.Resources.TdeLabel_Text;
            this.tcLabel.Text = Veltebex.PIDControl.Properties.Resources.TcLabel_Text;
            this.stopButton.Text = Veltebex.PIDControl.Properties.Resources.Stop_Text;
            this.cancelButton.Text = Veltebex.PIDControl.Properties.Resources.CancelButton_Text;
            this.Text = Veltebex.PIDControl.Properties.Resources.TunningForm_Text;

            this.mvStepUnitText.Text = "%";
            this.tfText.Text = "1";
            this.label5.Text = "s";
            this.label6.Text = "s";
        }

        /// <summary>
        /// Attached only to the Enter events of gsText, tdeText and tcText, so entering any of
        /// these three boxes sends focus to gsLabel.
        /// </summary>
        private void LoseFocus(object sender, EventArgs e)
        {
            gsLabel.Focus();
        }

        /// <summary>
        /// Ends a run without computing parameters and restores the snapshot; it does nothing when
        /// no run is active, so PvInDanger can call it unconditionally.
        /// </summary>
        private void stopButton_Click(object sender, EventArgs e)
        {
            if (_pidForm.ExecutingTuning)
            {
                startButton.Text = Veltebex.PIDControl.Properties.Resources.StartButton_Text;
                // Copies cancelButton's colour back, undoing the red set when the run started.
                startButton.ForeColor = cancelButton.ForeColor;
                stopButton.Enabled = false;
                _pidForm.ExecutingTuning = false;
                mvStepNud.Enabled = true;
                tfText.BackColor = Color.White;

                RestoreBackupConditions();
            }
        }

        /// <summary>
        /// Public so code outside the form can abort a run; the stop and restore happen before the
        /// modal warning blocks.
        /// </summary>
        public void PvInDanger()
        {
            stopButton_Click(null, null);
            MessageBox.Show(Veltebex.PIDControl.Properties.Resources.PvInDangerMessage_Text,
                Veltebex.PIDControl.Properties.Resources.PvInDangerMessage_Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// A manual snapshot writes back only the manual MV; an automatic one first writes the
        /// false mode flag back to the editor, then the setpoint.
        /// </summary>
        private void RestoreBackupConditions()
        {
            if (_backupMode)
            {
                _pidForm.SetVarManualMV(_backupManualMV);
            }
            else
            {
                _pidForm.SetVarManual(_backupMode);
                _pidForm.SetVarSP(_backupSP);
            }
        }

        /// <summary>
        /// Runs the closing cleanup directly and calls the editor's start/pause handler when it is
        /// plotting. Close then raises FormClosing again; by then ExecutingTuning is false, so the
        /// snapshot is not replayed twice.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            TuningForm_FormClosing(null, null);
            if (_pidForm.PlottingChart)
            {
                _pidForm.startPauseButton_Click(null, null);
            }
            this.Close();
        }

        /// <summary>
        /// Shared by every close path, including Escape, Write and Cancel. The snapshot is restored
        /// only if a run is still active, and the run counter and sample buffer are always cleared.
        /// </summary>
        private void TuningForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_pidForm.ExecutingTuning) RestoreBackupConditions();
            _pidForm.ExecutingTuning = false;
            _pidForm.ContTuning = 0;
            _pidForm.ListTuning.Clear();
            _pidForm.mainChart.TurnOffYAutoFit();
        }

        private void TuningForm_Load(object sender, EventArgs e)
        {

            // Live values are shown before the snapshot is taken; setting the combo index here
            // raises OnValueChange and overwrites the Method set in the constructor.
            FillComponents();

              BackupActualConditions();
        }

        private void FillComponents()
        {
            this.tuneMethodCombo.SelectedIndex = 0;
            // Two decimals in the invariant culture, the same format used for computed results,
            // e.g. 1.5 shows as "1.50".
            gpText.Text = OnlineGp.ToString("F2", CultureInfo.InvariantCulture);
            tiText.Text = OnlineTi.ToString("F2", CultureInfo.InvariantCulture);
            tdText.Text = OnlineTd.ToString("F2", CultureInfo.InvariantCulture);
        }

        private void BackupActualConditions()
        {
            _backupMode = _pidForm.VarManual;
            _backupSP = _pidForm.VarSP;
            _backupManualMV = _pidForm.VarManualMV;
        }


        /// <summary>
        /// The three Tf checks run in order and stop at the first failure, each overwriting TfOk
        /// and the tfText error, so the last check run decides. For "abc", IsTfEmpty sets TfOk
        /// true, then IsTfDouble sets it false; for "0", parsing succeeds and the range check
        /// fails. In both cases Tf keeps its previous valid value. Step changes are ignored while a
        /// run is active.
        /// </summary>
        private void OnValueChange(object sender, EventArgs e)
        {
            if (sender == tfText && !IsTfEmpty() && IsTfDouble() && IsTfValidRange())
            {
                Tf = Convert.ToDouble(tfText.Text, CultureInfo.InvariantCulture);
            }
            else if (sender == mvStepNud && !_pidForm.ExecutingTuning) MvStep = Convert.ToInt16(mvStepNud.Value);
            else if (sender == tuneMethodCombo) Method = (TuningMethod)tuneMethodCombo.SelectedIndex;
        }

        /// <summary>
        /// Attached to the three result boxes and to every editable input. Focus is always pushed
        /// away from the result boxes, and from any input while a run is active, which locks the
        /// inputs during a run.
        /// </summary>
        private void EnterDisabledText(object sender, EventArgs e)
        {
            if (sender == gpText || sender == tiText || sender == tdText || _pidForm.ExecutingTuning)
            {
                tfLabel.Focus();
            }
        }

        /// <summary>
        /// The dialog shows the box texts, but what is sent is the stored Gp, Ti and Td, which only
        /// a finished run sets. Close then raises the FormClosing cleanup.
        /// </summary>
        private void writeButton_Click(object sender, EventArgs e)
        {
            string message = String.Format(Veltebex.PIDControl.Properties.Resources.AutoTuneQuestion_Text,
                gpText.Text, tiText.Text, tdText.Text);
            if (MessageBox.Show(message, Veltebex.PIDControl.Properties.Resources.AutoTuneQuestion_Caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                _pidForm.SetControllerParameters(Gp, Ti, Td);

                this.Close();
            }
        }

        /// <summary>
        /// Because KeyPreview is on in the designer, Escape reaches this handler from any focused
        /// control.
        /// </summary>
        private void TuningForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                this.Close();
            }
        }

        /// <summary>
        /// The same button starts and finishes a run, depending on ExecutingTuning. Both paths need
        /// valid Tf, a set StepOk and an online editor, and both call ChangeToManual first.
        /// </summary>
        public void startButton_Click(object sender, EventArgs e)
        {
            if (TfOk && StepOk && _pidForm.OnlineIndicator)
            {
                _pidForm.ChangeToManual(sender, null);

                if (_pidForm.ExecutingTuning)
                {
                    startButton.Text = Veltebex.PIDControl.Properties.Resources.StartButton_Text;
                    startButton.ForeColor = cancelButton.ForeColor;

                    _pidForm.startPauseButton_Click(sender, null);
                    stopButton.Enabled = false;
                    _pidForm.ExecutingTuning = false;

                    // Parameters are computed only when the run counter has passed EndPointMV;
                    // otherwise the run ends with the results and the Write button left unchanged.
                    if (_pidForm.ContTuning > _pidForm.EndPointMV)
                    {
                        Tuning t = new Tuning(_pidForm.ListTuning, 0, _pidForm.EndPointMV + 1, _pidForm.DeltaMV, 3);

                        t.ControllerParameters(Tf, _pidForm.ChartSampleTime, Method);

                        double gs = t.GetGs;
                        double tc = t.GetTc;
                        double tde = t.GetTde;
                        Gp = t.GetGp;
                        Ti = t.GetTi;
                        Td = t.GetTd;

                        gpText.Text = Gp.ToString("F2", CultureInfo.InvariantCulture);
                        tiText.Text = Ti.ToString("F2", CultureInfo.InvariantCulture);
                        tdText.Text = Td.ToString("F2", CultureInfo.InvariantCulture);
                        gsText.Text = gs.ToString("F2", CultureInfo.InvariantCulture);
                        tcText.Text = tc.ToString("F2", CultureInfo.InvariantCulture);
                        tdeText.Text = tde.ToString("F2", CultureInfo.InvariantCulture);

                        // For example, a SampleTime of 500 gives st = 0.5.
                        double st = _pidForm.SampleTime / 1000.0; //Sample Time in seconds

                        // For example, with tc = 20, any Tf below 2 gets this warning.
                        if (Tf < tc / 10.0) errorProvider.SetError(tfText, Veltebex.PIDControl.Properties.Resources.NotGoodTFValueError_Text);

                        // Both checks write the same error slot on writeButton, so when both hold
                        // the second message replaces the first. With tc = 20 and tde = 1: st =
                        // 0.5 gives 20 / 1.25 = 16, so neither fires; st = 2.5 gives 20 / 2.25 ≈
                        // 8.9, so the first fires, then 2.5 ≥ 2 replaces it.
                        if (tc / (tde + st / 2.0) < 10.0) errorProvider.SetError(writeButton, Veltebex.PIDControl.Properties.Resources.SampleTimeAdjustmentError_Text);
                        if (st >= tc / 10.0) errorProvider.SetError(writeButton, Veltebex.PIDControl.Properties.Resources.SampleTimePoorControlError_Text);

                        // Write is enabled only by a completed computation and is disabled again
                        // at the start of each run.
                        writeButton.Enabled = true;
                    }

                    mvStepNud.Enabled = true;
                    tfText.BackColor = Color.White;
                }
                else
                {
                    startButton.Text = Veltebex.PIDControl.Properties.Resources.FinishButton_Text;
                    startButton.ForeColor = Color.Red;
                    stopButton.Enabled = true;
                    PIDControlObject pidControl = _pidForm.GetPidControlToRead();
                    // The step is a percentage of the raw MV span: a raw range of 0 to 4000 with a
                    // step of 10 gives DeltaMV = 400.
                    _pidForm.DeltaMV = (pidControl.MvRawMax - pidControl.MvRawMin) * (Convert.ToDouble(mvStepNud.Value, CultureInfo.InvariantCulture) / 100);
                    // The counter and buffer are reset before sampling begins so the new run does
                    // not mix with earlier samples.
                    _pidForm.ExecutingTuning = true;
                    _pidForm.ContTuning = 0;
                    _pidForm.ListTuning.Clear();
                    writeButton.Enabled = false;
                    mvStepNud.Enabled = false;
                    tfText.BackColor = Color.LightGray;
                    // Records the manual MV before the step is applied.
                    _pidForm.AntManualMV = _pidForm.VarManualMV;
                    _pidForm.StoppingCriteria = stoppingCriteriaCheck.Checked;
                    _pidForm.StoppingCriteriaValue = 0.2;

                    if (_pidForm.PlottingChart) _pidForm.startPauseButton_Click(sender, null);
                    _pidForm.startPauseButton_Click(sender, null);
                }
            }
        }

        /// <summary>
        /// Gp, Ti and Td hold only the last computed results and stay at 0 until a run finishes.
        /// </summary>
        public double Gp
        {
            get { return _gp; }
            set
            {
                _gp = value;
            }
        }

        public double Ti
        {
            get { return _ti; }
            set
            {
                _ti = value;
            }
        }

        public double Td
        {
            get { return _td; }
            set
            {
                _td = value;
            }
        }

        /// <summary>
        /// The Online values read the editor's live parameters on each access and are not cached.
        /// </summary>
        public double OnlineGp
        {
            get
            {
                return _pidForm.VarGP;
            }
        }

        public double OnlineTi
        {
            get
            {
                return _pidForm.VarTI;
            }
        }

        public double OnlineTd
        {
            get
            {
                return _pidForm.VarTD;
            }
        }

        /// <summary>
        /// Only OnValueChange sets Tf after validation, so it always holds the last accepted entry.
        /// </summary>
        public double Tf
        {
            get { return _tf; }
            set
            {
                _tf = value;
            }
        }

        public bool TfOk
        {
            get { return _tfOk; }
            set { _tfOk = value; }
        }

        public bool StepOk
        {
            get { return _stepOk; }
            set { _stepOk = value; }
        }

        public TuningMethod Method
        {
            get { return _method; }
            set { _method = value; }
        }

        public int MvStep
        {
            get { return _mvStep; }
            set { _mvStep = value; }
        }

        /// <summary>
        /// Only an exact empty string counts as empty; whitespace is caught by the parse check
        /// instead. When the text is not empty, this clears the error and sets TfOk to true.
        /// </summary>
        private bool IsTfEmpty()
        {
            bool retorno = tfText.Text.Equals("");
            string errorString = "";
            if (retorno) errorString = Veltebex.PIDControl.Properties.Resources.FieldEmptyError_Text;
            TfOk = !retorno;
            errorProvider.SetError(tfText, errorString);

            return retorno;
        }

        /// <summary>
        /// Because thousands separators are allowed in the invariant culture, "1,000" parses as
        /// 1000 and "1,5" as 15; exponents such as "1e2" are accepted.
        /// </summary>
        private bool IsTfDouble()
        {
            double value;
            bool retorno = Double.TryParse(tfText.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
            string errorString = "";
            if (retorno == false) errorString = Veltebex.PIDControl.Properties.Resources.InvalidNumberError_Text;
            TfOk = retorno;
            errorProvider.SetError(tfText, errorString);

            return retorno;
        }


        /// <summary>
        /// Tests whether Tf in milliseconds is an exact multiple of SampleTime: Tf 1.5 gives 1500 %
        /// 500 = 0 and passes, while 1500 % 400 = 300 fails.
        /// </summary>
        private bool IsStMultiple()
        {
            bool retorno = ((Convert.ToDouble(tfText.Text, CultureInfo.InvariantCulture) * 1000) % _pidForm.SampleTime) == 0;
            string errorString = "";
            if (retorno == false) errorString = Veltebex.PIDControl.Properties.Resources.TFSampleTimeMultipleError_Text;
            TfOk = retorno;
            errorProvider.SetError(tfText, errorString);

            return retorno;
        }

        private bool IsTfValidRange()
        {
            bool retorno = true;
            // Parsing here cannot fail because OnValueChange calls this only after IsTfDouble has
            // succeeded.
            double value = Convert.ToDouble(tfText.Text, CultureInfo.InvariantCulture);
            string errorString = "";
            if (value <= TF_MIN || value > TF_MAX)
            {
                retorno = false;
                errorString = Veltebex.PIDControl.Properties.Resources.TFOutOfRangeError_Text;
            }
            TfOk = retorno;
            errorProvider.SetError(tfText, errorString);

            return retorno;
        }

        /// <summary>
        /// MouseClick is raised after the check box has already toggled itself, so flipping it back
        /// during a run cancels the user's click and keeps the setting captured at start.
        /// </summary>
        private void stoppingCriteriaCheck_MouseClick(object sender, MouseEventArgs e)
        {
            if (_pidForm.ExecutingTuning) stoppingCriteriaCheck.Checked = !stoppingCriteriaCheck.Checked;
        }
    }
}
