/*
 * Edits the chart settings of the PID control object held by the editor passed to the constructor.
 * On load, values read through GetPidControlToRead fill the controls. OK writes them into the
 * object from GetPidControlToModify, calls ApplyConfigChartSettings and closes. A Y mode index of
 * 0 or 1 locks the min/max boxes and index 2 unlocks them. Every close, whether by OK, Cancel,
 * Escape or the window frame, raises FormClosing, which may toggle the editor's autofit.
 */
using System;
using System.Windows.Forms;
using Veltebex.PIDControl.Properties;

namespace Veltebex.PIDControl.Screens
{
    // Resources here is Properties.Resources, not the namespace Veltebex.PIDControl.Resources.
    using Resources = Veltebex.PIDControl.Properties.Resources;

    public partial class ChartConfig : Form
    {
        private PIDControlEditorControl _pidControlForm;

        #region [Private Methods]

        public ChartConfig(PIDControlEditorControl pidForm)
        {
            // Cria os componentes visuais da janela.
            InitializeComponent();

            // This must run after InitializeComponent, because it writes into the controls that
            // call creates. It also fills the combo boxes that ChartConfig_Load later indexes
            // into.
            InitializeComponentLocaleInfo();

            // Guarda uma referência a janela principal.
            _pidControlForm = pidForm;
        }

        /// <summary>
        /// Configura os componentes visuais da janela com as traduções.
        /// </summary>
        private void InitializeComponentLocaleInfo()
        {
            axisYGroup.Text = Resources.AxisYGroupLabel_Text;
            axisYDisplayMode.Text = Resources.DisplayMode_Text;
            yMaxLabel.Text = Resources.YMaxLabel_Text;
            yMinLabel.Text = Resources.YminLabel_Text;
            axisXGroup.Text = Resources.AxisXGroup_Text;
            axisXDisplayModeLabel.Text = Resources.DisplayMode_Text;
            pointsOnChartLabel.Text = Resources.PointsOnChartLabel_Text;
            displacementLabel.Text = Resources.XDisplacementLabel_Text;
            okButton.Text = Resources.OkButton_Text;
            defaultButton.Text = Resources.DefaultButton_Text;
            chartDetailsGroup.Text = Resources.ChartDetailsGroup_Text;
            sampleTimeLabel.Text = Resources.SampleTimeLabel_Text;
            storedPointsLabel.Text = Resources.StoredPointsLabel_Text;
            cancelButton.Text = Resources.Cancel_Text;
            Text = Resources.ChartConfigTitleForm_Text;

            // The item order here sets the meaning of the stored view modes: Y has indices 0 to 2
            // and X has 0 to 1. Assigning a SelectedIndex beyond the item count throws
            // ArgumentOutOfRangeException.
            axisYModeCombo.Items.Clear();
            axisXModeCombo.Items.Clear();
            axisYModeCombo.Items.AddRange(new object[]
                {Resources.NormalDisplayItem_Text, Resources.AutofitItem_Text, Resources.PersonalizedItem_Text});
            axisXModeCombo.Items.AddRange(new object[]
                {Resources.NormalDisplayItem_Text, Resources.AutofitItem_Text});
        }

        private void ChartConfig_Load(object sender, EventArgs e)
        {
            PIDControlObject pid = _pidControlForm.GetPidControlToRead();
            axisXModeCombo.SelectedIndex = pid.AxisXViewMode;
            // Changing this index raises axisYCombo_SelectedIndexChanged. For modes 0 and 1 that
            // handler sets the editor's YMin and YMax to 0 and 100, which the next block then
            // restores from the object.
            axisYModeCombo.SelectedIndex = pid.AxisYViewMode;

            if (axisYModeCombo.SelectedIndex == 0 || axisYModeCombo.SelectedIndex == 1)
            {
                _pidControlForm.YMin = pid.YMin;
                _pidControlForm.YMax = pid.YMax;
                yMinNum.Enabled = yMaxNum.Enabled = false;
            }
            else if (axisYModeCombo.SelectedIndex == 2)
            {
                yMinNum.Enabled = yMaxNum.Enabled = true;
            }

            // Maximum is set before minimum because each box's ValueChanged handler clamps it
            // against the other box.
            yMaxNum.Value = Convert.ToDecimal(pid.YMax);
            yMinNum.Value = Convert.ToDecimal(pid.YMin);
            pointsOnChartNum.Value = Convert.ToDecimal(pid.PointsOnChartArea);
            displacementNum.Value = Convert.ToDecimal(pid.XDisplacement);

            /**
             * CUIDADO: Não é recomendado que o usuário troque o tempo da amostragem, é preciso assegurar que a CPU
             *          será capaz de executar a função de plotar as curvas no gráfico com a velocidade necessária.
             **/
            sampleTimeNum.Minimum = 100;
            sampleTimeNum.Value = Convert.ToDecimal(pid.ChartSampleTime);
            // A NumericUpDown throws when Value falls outside Minimum..Maximum, so the range is
            // widened before the stored value is assigned.
            ConfigStoredPoints();
            storedPointsNum.Value = pid.MaxStoredPoints;

            okButton.Focus();
        }

        /// <summary>
        /// This only resets the controls, and nothing reaches the object until OK. The flag on the
        /// editor is cleared directly, though, so that change stays even if the dialog is
        /// cancelled.
        /// </summary>
        private void defaultButton_Click(object sender, EventArgs e)
        {
            axisXModeCombo.SelectedIndex = 0;
            // Assigning index 0 runs the Y mode handler, which disables the min/max boxes and sets
            // the editor's YMin and YMax to 0 and 100.
            axisYModeCombo.SelectedIndex = 0;

            pointsOnChartNum.Value = Convert.ToDecimal(50);
            displacementNum.Value = Convert.ToDecimal(5);
            storedPointsNum.Value = Convert.ToDecimal(1000);
            yMinNum.Value = Convert.ToDecimal(0);
            yMaxNum.Value = Convert.ToDecimal(100);

            _pidControlForm._chartSampleTimeSetByUser = false;

            LoadChartSampleTime();
        }

        private void yMinNum_ValueChanged(object sender, EventArgs e)
        {
            // The minimum is kept strictly below the maximum. For example, with a maximum of 50,
            // typing 60 becomes 49. The assignment raises ValueChanged again, and that second pass
            // makes no change.
            if (yMinNum.Value >= yMaxNum.Value)
            {
                yMinNum.Value = yMaxNum.Value - 1;
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            PIDControlObject pid = _pidControlForm.GetPidControlToModify();

            pid.AxisXViewMode = axisXModeCombo.SelectedIndex;
            pid.AxisYViewMode = axisYModeCombo.SelectedIndex;
            pid.PointsOnChartArea = Convert.ToInt32(pointsOnChartNum.Value);
            pid.XDisplacement = Convert.ToInt32(displacementNum.Value);
            pid.YMin = Convert.ToDouble(yMinNum.Value);
            pid.YMax = Convert.ToDouble(yMaxNum.Value);
            pid.MaxStoredPoints = Convert.ToInt32(storedPointsNum.Value);
            pid.ChartSampleTime = Convert.ToInt32(sampleTimeNum.Value);

            // Close raises ChartConfig_FormClosing after the new settings are applied.
            _pidControlForm.ApplyConfigChartSettings();

            Close();
        }

        private void axisYCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (axisYModeCombo.SelectedIndex == 0 || axisYModeCombo.SelectedIndex == 1) // Tipo Normal ou AutoFit
            {
                // These values are written to the editor immediately, not only to the boxes.
                _pidControlForm.YMin = 0;
                _pidControlForm.YMax = 100;
                yMinNum.Enabled = yMaxNum.Enabled = false;

                yMinNum.Value = Convert.ToDecimal(_pidControlForm.YMin);
                yMaxNum.Value = Convert.ToDecimal(_pidControlForm.YMax);
            }
            else if (axisYModeCombo.SelectedIndex == 2) // Tipo Personalizado
            {
                PIDControlObject pid = _pidControlForm.GetPidControlToRead();
                yMinNum.Enabled = yMaxNum.Enabled = true;

                // This follows the same max-then-min order. Starting from the designer values 0
                // and 1, object values 10 and 50 go through as 50 then 10. Setting 10 first would
                // be clamped to 0.
                yMaxNum.Value = Convert.ToDecimal(pid.YMax);
                yMinNum.Value = Convert.ToDecimal(pid.YMin);
            }
        }

        private void ChartConfig_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Autofit is toggled whenever "AxisX is 0" and flagAutoFit agree, meaning both are
            // true or both are false. The FormClosingEventArgs is passed on as a plain EventArgs.
            if (_pidControlForm.AxisX == 0 && _pidControlForm.flagAutoFit)
            {
                _pidControlForm.autoFitButton_Click(sender, e);
            }
            else if (_pidControlForm.AxisX != 0 && !_pidControlForm.flagAutoFit)
            {
                _pidControlForm.autoFitButton_Click(sender, e);
            }
        }

        private void yMaxNum_ValueChanged(object sender, EventArgs e)
        {
            if (yMaxNum.Value <= yMinNum.Value)
            {
                yMaxNum.Value = yMinNum.Value + 1;
            }
        }

        private void ChartConfig_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The designer sets KeyPreview, so Escape reaches the form even while a child control
            // has focus.
            if (e.KeyChar == (char)Keys.Escape)
            {
                Close();
            }
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// A sample time the user chose takes priority. Otherwise the editor's SampleTime is used
        /// with a floor of 100, so 50 becomes 100 and 250 stays 250. defaultButton_Click clears the
        /// flag just before calling this, so on that path the else branch runs.
        /// </summary>
        private void LoadChartSampleTime()
        {
            if (_pidControlForm._chartSampleTimeSetByUser)
            {
                sampleTimeNum.Value = Convert.ToDecimal(_pidControlForm._chartSampleTime);
            }
            else
            {
                if (_pidControlForm.SampleTime < 100)
                {
                    sampleTimeNum.Value = Convert.ToDecimal(100);
                }
                else
                {
                    sampleTimeNum.Value = Convert.ToDecimal(_pidControlForm.SampleTime);
                }
            }
        }

        private void ConfigStoredPoints()
        {
            // This lowers the designer's minimum from 1000 to 100 and keeps the maximum at 10800.
            storedPointsNum.Minimum = 100;
            storedPointsNum.Maximum = 10800;
        }

#endregion
    }
}
