/*
 * A WinForms control that polls the PID program's online variables on a timer, plots SP, PV and
 * MV, and runs a step-response test. Reads and writes go by variable name through
 * OnlineVariablesManager to the object the editor gives for reading. A missing object or variable
 * reads as 0 or false, and writes to it are dropped. Each timer tick adds a point to ChartControl
 * and, while ExecutingTuning is set, feeds TuningSample. TuningSample steps the manual MV after
 * the baseline and can end the run through the open TuningForm. Chart settings come from the PID
 * object in Reload and ApplyConfigChartSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Veltebex.PIDControl.Properties;
using Veltebex.PIDControl.Screens;

namespace Veltebex.PIDControl
{
    /// <summary>
    /// The PID editor's control: the trend chart of SP, PV and MV read online from the PID
    /// program, its chart settings, and the step test the tuning dialog runs on it.
    /// </summary>
    public class PIDControlEditorControl : UserControl
    {
        /// <summary>Samples taken before the MV step of a tuning run; the step is the next sample.</summary>
        private const int BaselineSamples = 30;

        private readonly PIDControlEditor _editor;
        private readonly OnlineVariablesManager _onlineVars;
        private readonly Timer _timer = new Timer();
        private readonly Chart _chart = new Chart();
        private readonly Label _statusLabel = new Label();
        private readonly Label _valuesLabel = new Label();
        private readonly Button _startPauseButton = new Button();
        /// <summary>
        /// Set only while the tuning dialog is shown, so TuningSample reaches the dialog through it
        /// and skips it otherwise.
        /// </summary>
        private TuningForm _tuningForm;
        private bool _onlineIndicator;
        /// <summary>
        /// Seconds on the X axis: it grows by one chart sample time per tick and goes back to zero
        /// whenever chart settings are applied.
        /// </summary>
        private double _elapsed;

        public ChartControl mainChart;
        public bool flagAutoFit;
        public bool _chartSampleTimeSetByUser;
        /// <summary>
        /// The chart sample time in milliseconds; it is the timer's interval and, divided by 1000,
        /// the seconds added per sample.
        /// </summary>
        public int _chartSampleTime = DefaultChartParameters.ChartSampleTime;

        public PIDControlEditorControl(PIDControlEditor editor)
        {
            _editor = editor;
            _onlineVars = new OnlineVariablesManager(editor);
            InitializeComponent();
            mainChart = new ChartControl(_chart);
            _timer.Tick += OnTimerTick;
        }

        #region Online values

        public bool OnlineIndicator
        {
            get { return _onlineIndicator; }
            set
            {
                _onlineIndicator = value;
                // Offline when the indicator is off; otherwise run or stopped, taken from IsRun at
                // the moment the indicator is set.
                _statusLabel.Text = !value ? Properties.Resources.PIDControlEditorControl_StatusOffline
                    : _onlineVars.IsRun ? Properties.Resources.PIDControlEditorControl_StatusRun : Properties.Resources.PIDControlEditorControl_StatusStopped;
            }
        }

        public double VarSP => ReadDouble("SP");

        public double VarPV => ReadDouble("PV");

        public double VarMV => ReadDouble("MV");

        /// <summary>
        /// A missing variable reads as false instead of throwing.
        /// </summary>
        public bool VarManual => Convert.ToBoolean(ReadValue("MANUAL") ?? false);

        public double VarManualMV => ReadDouble("MANUAL_MV");

        public double VarGP => ReadDouble("GP");

        public double VarTI => ReadDouble("TI");

        public double VarTD => ReadDouble("TD");

        public void SetVarSP(double value) => WriteValue("SP", value);

        public void SetVarManual(bool value) => WriteValue("MANUAL", value);

        public void SetVarManualMV(double value) => WriteValue("MANUAL_MV", value);

        public void SetControllerParameters(double gp, double ti, double td)
        {
            WriteValue("GP", gp);
            WriteValue("TI", ti);
            WriteValue("TD", td);
        }

        /// <summary>Puts the loop in manual, holding the MV it has now.</summary>
        public void ChangeToManual(object sender, EventArgs e)
        {
            // Acts only on the switch into manual: MANUAL_MV is written with the current MV before
            // MANUAL turns on, so the manual value starts where the MV is. A loop already in
            // manual is left untouched.
            if (!VarManual)
            {
                SetVarManualMV(VarMV);
                SetVarManual(true);
            }
        }

        private object ReadValue(string varName)
        {
            PIDControlObject pid = GetPidControlToRead();
            // Null when there is no PID object to read or the variable is not found; the callers
            // map null to a default.
            return pid == null ? null : _onlineVars.GetVariable(pid.MetaObject.Name, varName)?.Value;
        }

        /// <summary>
        /// Missing values read as 0.0.
        /// </summary>
        private double ReadDouble(string varName) => Convert.ToDouble(ReadValue(varName) ?? 0.0);

        private void WriteValue(string varName, object value)
        {
            PIDControlObject pid = GetPidControlToRead();
            IOnlineVariable variable = pid == null ? null : _onlineVars.GetVariable(pid.MetaObject.Name, varName);
            // A write to a missing object or variable is ignored.
            if (variable != null)
                variable.Value = value;
        }

        #endregion

        #region Object

        public PIDControlObject GetPidControlToRead() => _editor.GetObjectToRead()?.Object as PIDControlObject;

        public PIDControlObject GetPidControlToModify() => _editor.GetObjectToModify()?.Object as PIDControlObject;

        /// <summary>
        /// Falls back to the default sample time when no PID object can be read.
        /// </summary>
        public int SampleTime => GetPidControlToRead()?.SampleTime ?? DefaultPIDParameters.SampleTime;

        public int ChartSampleTime => _chartSampleTime;

        public void Reload()
        {
            ApplyChartSettings(GetPidControlToRead());
        }

        public void Select(long nPosition, int nLength)
        {
        }

        #endregion

        #region Chart

        public double YMin { get; set; } = DefaultChartParameters.YMin;

        public double YMax { get; set; } = DefaultChartParameters.YMax;

        /// <summary>0 shows the X axis in cycles, anything else in seconds.</summary>
        public int AxisX { get; private set; }

        public bool PlottingChart => _timer.Enabled;

        /// <summary>Takes the settings the chart dialog stored in the object, and saves the object.</summary>
        public void ApplyConfigChartSettings()
        {
            // Marks the chart sample time as chosen by the user before the object's settings are
            // applied and the editor saves.
            _chartSampleTimeSetByUser = true;
            PIDControlObject pid = GetPidControlToRead();
            ApplyChartSettings(pid);
            _editor.Save(true);
        }

        private void ApplyChartSettings(PIDControlObject pid)
        {
            // With no object to read, the current chart settings stay as they are.
            if (pid == null)
                return;
            AxisX = pid.AxisXViewMode;
            _chartSampleTime = pid.ChartSampleTime;
            mainChart.SampleTime = pid.ChartSampleTime;
            mainChart.MaxPointsStored = pid.MaxStoredPoints;
            // The first argument is true when AxisX is 0, which shows the X axis in cycles.
            mainChart.InitializeChart(AxisX == 0, pid.PointsOnChartArea, pid.XDisplacement);
            // Only a personalized Y axis takes its limits from the object; otherwise the current
            // YMin and YMax are kept.
            if (pid.AxisYViewMode == DefaultChartParameters.AxisPersonalized)
            {
                YMin = pid.YMin;
                YMax = pid.YMax;
            }
            mainChart.SetYMaxMin(YMax, YMin);
            // Timer.Interval must be positive, so a sample time of 0 or less becomes 1 ms.
            _timer.Interval = Math.Max(1, pid.ChartSampleTime);
            // Plotted time restarts at zero under the new settings.
            _elapsed = 0;
        }

        public void startPauseButton_Click(object sender, EventArgs e)
        {
            // The interval is applied again on every press, so a sample time changed since the
            // last settings takes effect. The same button both starts and stops plotting.
            _timer.Interval = Math.Max(1, _chartSampleTime);
            _timer.Enabled = !_timer.Enabled;
            _startPauseButton.Text = _timer.Enabled ? Properties.Resources.Stop_Text : Properties.Resources.StartButton_Text;
        }

        public void autoFitButton_Click(object sender, EventArgs e)
        {
            flagAutoFit = !flagAutoFit;
            if (flagAutoFit)
                mainChart.NewAutoFit();
            else
                mainChart.NewTurnOffXAutoFit();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            // PV is read once, and that value is both plotted and given to the tuning, so the test
            // sample matches the plotted point. SP and MV are read again for the label.
            double pv = VarPV;
            // For example, a 100 ms sample time adds 0.1 s per tick.
            _elapsed += _chartSampleTime / 1000.0;
            mainChart.NewAddPoint(_elapsed, VarSP, pv, VarMV);
            mainChart.NewUpdate();
            _valuesLabel.Text = string.Format("SP {0:0.##}  PV {1:0.##}  MV {2:0.##}", VarSP, pv, VarMV);
            if (ExecutingTuning)
                TuningSample(pv);
        }

        #endregion

        #region Tuning

        public bool ExecutingTuning { get; set; }

        public int ContTuning { get; set; }

        public List<SamplePoint> ListTuning { get; } = new List<SamplePoint>();

        /// <summary>Index of the last sample before the MV step.</summary>
        public int EndPointMV => BaselineSamples - 1;

        public double DeltaMV { get; set; }

        public double AntManualMV { get; set; }

        public bool StoppingCriteria { get; set; }

        public double StoppingCriteriaValue { get; set; }

        /// <summary>
        /// Records one PV sample of the step test: after the baseline the MV steps by DeltaMV; a PV
        /// outside the object's auto-tuning limits stops the test, and with the stopping criterion
        /// on, a PV that stays within StoppingCriteriaValue over the last baseline's worth of
        /// samples finishes it.
        /// </summary>
        private void TuningSample(double pv)
        {
            // The sample's time is ContTuning times the sample time in seconds; with 100 ms,
            // sample 5 lies at 0.5 s.
            ListTuning.Add(new SamplePoint(ContTuning * _chartSampleTime / 1000.0, pv));
            // At index 29, the last baseline sample, the manual MV becomes the value before the
            // test plus DeltaMV, so the step shows in the samples after it.
            if (ContTuning == EndPointMV)
                SetVarManualMV(AntManualMV + DeltaMV);
            ContTuning++;

            PIDControlObject pid = GetPidControlToRead();
            // A PV outside the object's auto-tuning band is passed to the dialog, and the stop
            // check is skipped for this sample.
            if (pid != null && (pv > pid.PvAutoMax || pv < pid.PvAutoMin))
            {
                _tuningForm?.PvInDanger();
                return;
            }
            // ContTuning must exceed 59, so at least 60 samples are recorded before the check
            // runs. That puts the 30-sample window entirely after the step, at indices 30 to 59 at
            // the earliest. A settled PV ends the run through the dialog's start button handler.
            if (StoppingCriteria && ContTuning > EndPointMV + BaselineSamples && IsSettled())
                _tuningForm?.startButton_Click(this, EventArgs.Empty);
        }

        private bool IsSettled()
        {
            // The window is the last BaselineSamples entries, and the PV counts as settled when
            // their spread is within StoppingCriteriaValue. For example, PVs from 49.8 to 50.1
            // spread 0.3, which passes a limit of 0.5.
            double min = double.MaxValue, max = double.MinValue;
            for (int i = ListTuning.Count - BaselineSamples; i < ListTuning.Count; i++)
            {
                min = Math.Min(min, ListTuning[i].PvValue);
                max = Math.Max(max, ListTuning[i].PvValue);
            }
            return max - min <= StoppingCriteriaValue;
        }

        #endregion

        #region Buttons

        private void OnTuningClick(object sender, EventArgs e)
        {
            // The field holds the dialog only while it is shown. It is disposed at the end of the
            // using block and cleared afterwards, so ticks after closing no longer reach it.
            using (_tuningForm = new TuningForm(this))
                _tuningForm.ShowDialog(this);
            _tuningForm = null;
        }

        private void OnChartConfigClick(object sender, EventArgs e)
        {
            using (var config = new ChartConfig(this))
                config.ShowDialog(this);
        }

        private void OnSaveClick(object sender, EventArgs e)
        {
            mainChart.NewSavePoints(GetPidControlToRead()?.MetaObject.Name ?? string.Empty);
        }

        private void OnLoadClick(object sender, EventArgs e)
        {
            // A null reader means there is nothing to load.
            StreamReader file = mainChart.OpenFile();
            if (file != null)
                mainChart.NewLoadPoints(file);
        }

        /// <summary>
        /// Builds the UI in code: one chart area with a line series each for SP, PV and MV, and a
        /// top bar holding the buttons and the status and value labels.
        /// </summary>
        private void InitializeComponent()
        {
            var area = new ChartArea("Main");
            _chart.ChartAreas.Add(area);
            foreach (var name in new[] { "SP", "PV", "MV" })
                _chart.Series.Add(new Series(name) { ChartType = SeriesChartType.Line, ChartArea = "Main" });
            _chart.Legends.Add(new Legend());
            _chart.Dock = DockStyle.Fill;

            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            _startPauseButton.Text = Properties.Resources.StartButton_Text;
            _startPauseButton.Click += startPauseButton_Click;
            bar.Controls.Add(_startPauseButton);
            bar.Controls.Add(NewButton(Properties.Resources.AutoSetup_Text, OnTuningClick));
            bar.Controls.Add(NewButton(Properties.Resources.ConfigChartButton_Text, OnChartConfigClick));
            bar.Controls.Add(NewButton(Properties.Resources.AutofitItem_Text, autoFitButton_Click));
            bar.Controls.Add(NewButton(Properties.Resources.Save_Text, OnSaveClick));
            bar.Controls.Add(NewButton(Properties.Resources.Load_Text, OnLoadClick));
            _statusLabel.AutoSize = _valuesLabel.AutoSize = true;
            _statusLabel.Text = Properties.Resources.PIDControlEditorControl_StatusOffline;
            bar.Controls.Add(_statusLabel);
            bar.Controls.Add(_valuesLabel);

            Controls.Add(_chart);
            Controls.Add(bar);
            Size = new Size(640, 400);
        }

        /// <summary>
        /// Creates a button sized to its text with the click handler already attached.
        /// </summary>
        private static Button NewButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        #endregion
    }
}
