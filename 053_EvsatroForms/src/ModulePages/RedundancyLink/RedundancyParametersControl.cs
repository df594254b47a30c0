/*
 * Edits the byte offsets and lengths of four address areas held as connector parameters: M, I, and
 * two Q areas. Reload fills the numeric controls through ControlConfig, and Save writes every
 * value back as an invariant-culture integer string. The diagnostic Q pair is loaded through an
 * AddressLimit helper. Value-change handlers rebuild a "used range" label from an IEC byte address
 * and the length. Dirty is raised from handlers that are attached only in Load.
 */
using _3S.ElreVia.DeviceObject;
using System;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.Forms.Util;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities.IecVar;
using Evsatro.Utilities;

namespace Evsatro.Forms.ModulePages.RedundancyLink
{
    public partial class RedundancyParametersControl : UserControl
    {
        public RedundancyParametersControl()
        {
            InitializeComponent();

            // The ControlConfig is given the tooltip component so it can use it when it configures
            // each numeric control.
            _cc = new ControlConfig(toolTip1);
            _redundantOutputForDiagnostics = new AddressLimit();
            // The labels show the empty text until a value-change handler first writes a range.
            lblRangeM.Text = UsedRange.EmptyText();
            lblRangeI.Text = UsedRange.EmptyText();
            lblRangeQDiag.Text = UsedRange.EmptyText();
            lblRangeQDvr.Text = UsedRange.EmptyText();

            // Workaround to enable the user to escape the editing mode by clicking elsewhere.
            Click += RedundancyParametersControl_Click;
            // Moving focus to mainLayout takes it away from a numeric field being edited, so that
            // field's edit is ended.
            mainLayout.Click += RedundancyParametersControl_Click;
            tableLayoutPanel1.Click += RedundancyParametersControl_Click;
            mainLayout.Focus();

            btnAdvanced.Visible = false;
        }

        private readonly AddressLimit _redundantOutputForDiagnostics;
        private ControlConfig _cc;
        public event EventHandler Dirty;
        public event EventHandler AdvancedButtonClick;

        /// <summary>
        /// A null connector is ignored and leaves the controls unchanged. Offsets come from ids
        /// 10–12 and lengths from ids 6–8, while the diagnostic pair (13, 9) is loaded separately.
        /// </summary>
        public void Reload(IConnector conn)
        {
            if (conn != null)
            {
                _cc.SetNumericUpDown(nudMOffset, ParameterHelper.GetConnectorParameter(10L, conn));
                _cc.SetNumericUpDown(nudMLength, ParameterHelper.GetConnectorParameter(6L, conn));
                _cc.SetNumericUpDown(nudIOffset, ParameterHelper.GetConnectorParameter(11L, conn));
                _cc.SetNumericUpDown(nudILength, ParameterHelper.GetConnectorParameter(7L, conn));
                _cc.SetNumericUpDown(nudQOffsetDvr, ParameterHelper.GetConnectorParameter(12L, conn));
                _cc.SetNumericUpDown(nudQLengthDvr, ParameterHelper.GetConnectorParameter(8L, conn));
                ReloadRedundantOutputForDiagnostics(conn);
            }
        }

        /// <summary>
        /// Unlike Reload, there is no null check. All eight parameters are written, including the
        /// diagnostic pair, and the (int) cast drops any fractional part of a control value.
        /// </summary>
        public void Save(IConnector conn)
        {
            ParameterHelper.GetConnectorParameter(10L, conn).Value = ((int)nudMOffset.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(6L, conn).Value = ((int)nudMLength.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(11L, conn).Value = ((int)nudIOffset.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(7L, conn).Value = ((int)nudILength.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(12L, conn).Value = ((int)nudQOffsetDvr.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(8L, conn).Value = ((int)nudQLengthDvr.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(13L, conn).Value = ((int)nudQOffsetDiag.Value).ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(9L, conn).Value = ((int)nudQLengthDiag.Value).ToString(CultureInfo.InvariantCulture);
        }

        private void ReloadRedundantOutputForDiagnostics(IConnector conn)
        {
            // PrepareReload is called before the controls are refilled, and Reload afterwards with
            // the updated controls.
            _redundantOutputForDiagnostics.PrepareReload();
            var offsetParam = ParameterHelper.GetConnectorParameter(13L, conn);
            var lengthParam = ParameterHelper.GetConnectorParameter(9L, conn);
            // The limit passed on is one less than the offset parameter's MaxValue; "100" gives
            // 99. If parsing fails, the value stays 0, and -1 is passed.
            Int32.TryParse(offsetParam.MaxValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var offsetMaxValue);
            _cc.SetNumericUpDown(nudQOffsetDiag, offsetParam);
            _cc.SetNumericUpDown(nudQLengthDiag, lengthParam);
            _redundantOutputForDiagnostics.Reload(nudQOffsetDiag, nudQLengthDiag, offsetMaxValue - 1);
        }

        private static void UpdateUsedRange(IecVariableRange range, Label label)
        {
            label.Text = UsedRange.CreateText(range);
        }

        private void RedundancyParametersControl_Click(object sender, EventArgs e)
        {
            mainLayout.Focus();
        }

        /// <summary>
        /// Value changes made before Load, such as an early Reload, do not raise Dirty. The
        /// read-only offsets get no handler here, but nudQOffsetDiag does.
        /// </summary>
        private void RedundancyParametersControl_Load(object sender, EventArgs e)
        {
            // Dirty event
            nudMLength.ValueChanged += OnValueChanged;
            nudILength.ValueChanged += OnValueChanged;
            nudQLengthDiag.ValueChanged += OnValueChanged;
            nudQLengthDvr.ValueChanged += OnValueChanged;
            nudQOffsetDiag.ValueChanged += OnValueChanged;
        }

        /// <summary>
        /// An offset of 10 and a length of 4 build "%MB10" with a range of 4. The offset control is
        /// read-only, so only a length change refreshes this label.
        /// </summary>
        private void NudMLength_ValueChanged(object sender, EventArgs e)
        {
            var variable = new IecVariable("%MB" + nudMOffset.Value.ToString(CultureInfo.InvariantCulture));
            var range = new IecVariableRange(variable, (int)nudMLength.Value);
            UpdateUsedRange(range, lblRangeM);
        }

        private void NudILength_ValueChanged(object sender, EventArgs e)
        {
            var variable = new IecVariable("%IB" + nudIOffset.Value.ToString(CultureInfo.InvariantCulture));
            var range = new IecVariableRange(variable, (int)nudILength.Value);
            UpdateUsedRange(range, lblRangeI);
        }

        private void NudQLengthDvr_ValueChanged(object sender, EventArgs e)
        {
            var variable = new IecVariable("%QB" + nudQOffsetDvr.Value.ToString(CultureInfo.InvariantCulture));
            var range = new IecVariableRange(variable, (int)nudQLengthDvr.Value);
            UpdateUsedRange(range, lblRangeQDvr);
        }

        private void NudQLengthDiag_ValueChanged(object sender, EventArgs e)
        {
            var variable = new IecVariable("%QB" + nudQOffsetDiag.Value.ToString(CultureInfo.InvariantCulture));
            var range = new IecVariableRange(variable, (int)nudQLengthDiag.Value);
            UpdateUsedRange(range, lblRangeQDiag);
        }

        /// <summary>
        /// Does the same work as the length handler, so changing either diagnostic control
        /// refreshes lblRangeQDiag.
        /// </summary>
        private void NudQOffsetDiag_ValueChanged(object sender, EventArgs e)
        {
            var variable = new IecVariable("%QB" + nudQOffsetDiag.Value.ToString(CultureInfo.InvariantCulture));
            var range = new IecVariableRange(variable, (int)nudQLengthDiag.Value);
            UpdateUsedRange(range, lblRangeQDiag);
        }

        private void OnValueChanged(object sender, EventArgs e)
        {
            Dirty?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// With no subscriber, nothing happens. Otherwise the subscribers run first, and then Dirty
        /// is raised.
        /// </summary>
        private void ButtonAdvanced_Click(object sender, EventArgs e)
        {
            if (AdvancedButtonClick != null)
            {
                AdvancedButtonClick(this, e);
                OnValueChanged(sender, e);
            }
        }

        private void RedundancyParametersControl_Scroll(object sender, ScrollEventArgs e)
        {
            // Moves the control's vertical scroll position to the position reported by the scroll
            // event.
            VerticalScroll.Value = e.NewValue;
        }
    }
}
