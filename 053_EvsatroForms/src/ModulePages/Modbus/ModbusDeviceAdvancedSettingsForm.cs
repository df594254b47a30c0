/*
 * Dialog for editing four connector parameters of a Modbus device: two numeric limits, a
 * connection timeout and a connection close mode. Callers first call Reload to fill the controls
 * from an IConnector, then show the dialog, then call Save to write the edited values back as
 * strings. Both methods look up the same parameter numbers through ParameterHelper. The close mode
 * is picked with three radio buttons, and the connection timeout field is enabled only while the
 * close-after-time option is checked.
 */
using System;
using System.Windows.Forms;
using Evsatro.Forms.Util;
using Evsatro.Utilities;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;
using System.Globalization;

namespace Evsatro.Forms.ModulePages.Modbus
{
    public partial class ModbusDeviceAdvancedSettingsForm : Form
    {
        #region Const

        /// <summary>
        /// Parameter numbers passed to ParameterHelper.GetConnectorParameter in both Reload and
        /// Save; the max-requests parameter uses the literal 5 instead.
        /// </summary>
        private const int ParameterCommTimeout = 1; // 0x00000001
        private const int ParameterConnTimeout = 6; // 0x00000006
        private const int ParameterConnCloseMode = 7; // 0x00000007
        #endregion

        #region Constructor

        public ModbusDeviceAdvancedSettingsForm()
        {
            InitializeComponent();
            this.Padding = Evsatro.Forms.BaseForms.DefaultFormOptions.UserControlPadding;
            this.Icon = ProductOEMCustomization.FormIcon;
        }
        #endregion

        #region Public Methods

        public void Reload( IConnector connector, bool disableMaxReqField )
        {
            ControlConfig configControl = new ControlConfig( toolTip1 );

            IParameter6 pMaxReq = ParameterHelper.GetConnectorParameter(
                5, connector );
            configControl.SetNumericUpDown( labelMaxReq, maxReq, pMaxReq );

            IParameter6 pCommTimeout = ParameterHelper.GetConnectorParameter(
                ParameterCommTimeout, connector );
            configControl.SetNumericUpDown( labelTimeOut, timeOut, pCommTimeout );

            IParameter6 pConnTimeout = ParameterHelper.GetConnectorParameter(
                ParameterConnTimeout, connector );
            configControl.SetNumericUpDown( connectionTimeout, pConnTimeout );

            IParameter6 pConnCloseMode = ParameterHelper.GetConnectorParameter(
                    ParameterConnCloseMode, connector );
            // The buttons are passed in the order of the close-mode values 0, 1 and 2, the same
            // values Save writes and the designer stores in each button's Tag.
            configControl.SetRadioButtons( new RadioButton[]{
                radioTimeoutNeverClosed,radioClosedAtEnd,radioClosedAfterTime},
                pConnCloseMode );

            if( disableMaxReqField == true )
                maxReq.Enabled = false;
        }

        public void Save( IConnector connector )
        {
            // Writing with the invariant culture keeps the decimal separator as a period, so 2.5
            // is stored as "2.5" in any user locale.
            ParameterHelper.GetConnectorParameter(5,connector).Value = 
               this.maxReq.Value.ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(ParameterCommTimeout,connector).Value = 
               this.timeOut.Value.ToString(CultureInfo.InvariantCulture);
            ParameterHelper.GetConnectorParameter(ParameterConnTimeout,connector).Value = 
               this.connectionTimeout.Value.ToString(CultureInfo.InvariantCulture);
            string closeMode = string.Empty;

            // If neither of the first two buttons is checked, even if none is checked, the mode
            // falls through to "2".
            if( radioTimeoutNeverClosed.Checked )
                closeMode = "0";
            else if( radioClosedAtEnd.Checked )
                closeMode = "1";
            else
                closeMode = "2";

            ParameterHelper.GetConnectorParameter( ParameterConnCloseMode,connector).Value = closeMode;
        }

        #endregion
        #region EventHandler

        private void RadioClosedAfterTime_CheckedChanged(object sender, 
            EventArgs e)
        {
            // The timeout value only matters in the close-after-time mode, so the field is enabled
            // just while that button is checked.
            connectionTimeout.Enabled = radioClosedAfterTime.Checked;
        }

        public void SetReadOnlyForm()
        {
            // Only OK is disabled, so Cancel and Escape still close the dialog.
            this.okButton.Enabled = false;
        }

        private void ModbusDeviceAdvancedSettingsForm_KeyDown(object sender, KeyEventArgs e)
        {
            // The form sees Escape before the focused control does because KeyPreview is set on
            // it.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }
        #endregion
    }

}
