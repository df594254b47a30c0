/*
 * A dialog that presents advanced serial-port settings as drop-down lists and hands the chosen
 * values back to its caller. The caller runs the Setup methods first. Each one passes a parameter
 * to ControlConfig.SetComboBox, which fills one label and combo box, and then applies that row's
 * visibility and read-only flags. The Get properties later read the current selections back
 * through the same ControlConfig instance. SetupSerialEvents shows or hides the whole events group
 * based on a parameter value, and the help methods supply a fixed topic path.
 */
namespace Evsatro.Forms.ModulePages.ComConnector
{
    using System.Windows.Forms;
    using _3S.ElreVia.Core.OnlineHelp;
    using _3S.ElreVia.DeviceObject;
    using Evsatro.Forms.Util;
    using Evsatro.Utilities;

    public partial class ComAdvanceSettings : Form, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Shared by every Setup method and Get property, so the combo boxes are filled and read by
        /// one object.
        /// </summary>
        private ControlConfig _controlConfig;

        public ComAdvanceSettings()
        {
            // Must run before anything else, because it creates the controls that the Setup
            // methods and Get properties dereference.
            InitializeComponent();
            this._controlConfig = new ControlConfig();
            this.Icon = ProductOEMCustomization.FormIcon;
        }

        /// <summary>
        /// Each Get property converts the current selection of its combo box through
        /// GetComboBoxValue. Reading one before its matching Setup call reads a list that
        /// SetComboBox has not filled.
        /// </summary>
        public string GetHandshakingValue => this._controlConfig.GetComboBoxValue(this.cmbTypeHanshaking);

        public string GetThresholdValue => this._controlConfig.GetComboBoxValue(this.cmbRxTreshold);

        public string GetRXOnTXValue => this._controlConfig.GetComboBoxValue(this.cmbDisableRxTx);

        public string GetRXDcdEventValue => this._controlConfig.GetComboBoxValue(this.cmbEnableRxDcdEvent);

        public string GetRXCtsEventValue => this._controlConfig.GetComboBoxValue(this.cmbEnableRxCtsEvent);

        public string GetEnableTerminationValue => this._controlConfig.GetComboBoxValue(this.cmbEnableTermination);

        /// <summary>
        /// No keyword is offered; the help topic comes from GetOnlineHelpUrl.
        /// </summary>
        public string GetOnlineHelpKeyword() => null;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings",
            Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl() => "Veltebex.Serial.chm::/Serial/Serial_Advanced.htm";

        /// <summary>
        /// Only the exact string "0" hides the events group; any other value, such as "1" or an
        /// empty string, shows it.
        /// </summary>
        public void SetupSerialEvents(IParameter parameterType)
        {
            if (parameterType.Value == "0")
            {
                this.gpbSerialEvents.Visible = false;
            }
            else
            {
                this.gpbSerialEvents.Visible = true;
            }
        }

        /// <summary>
        /// Visibility and enabled state are set after SetComboBox, so they override whatever state
        /// it leaves. isReadOnly disables only the combo box and leaves the label as it is.
        /// </summary>
        public void SetupHandshaking(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblTypeHanshaking, this.cmbTypeHanshaking, parameter, true);
            this.lblTypeHanshaking.Visible = isVisible;
            this.cmbTypeHanshaking.Visible = isVisible;
            this.cmbTypeHanshaking.Enabled = !isReadOnly;
        }

        public void SetupThreshold(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblRxTreshold, this.cmbRxTreshold, parameter, true);
            this.lblRxTreshold.Visible = isVisible;
            this.cmbRxTreshold.Visible = isVisible;
            this.cmbRxTreshold.Enabled = !isReadOnly;
        }

        public void SetupRXOnTX(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblDisableRxTx, this.cmbDisableRxTx, parameter, true);
            this.lblDisableRxTx.Visible = isVisible;
            this.cmbDisableRxTx.Visible = isVisible;
            this.cmbDisableRxTx.Enabled = !isReadOnly;
        }

        public void SetupRXDcdEvent(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblEnableRxDcdEvent, this.cmbEnableRxDcdEvent, parameter, true);
            this.lblEnableRxDcdEvent.Visible = isVisible;
            this.cmbEnableRxDcdEvent.Visible = isVisible;
            this.cmbEnableRxDcdEvent.Enabled = !isReadOnly;
            // A hidden combo box is reset to its first entry, so GetRXDcdEventValue reports that
            // entry rather than a choice the user cannot see. Setting index 0 needs SetComboBox to
            // have added at least one item.
            if (!isVisible)
            {
                this.cmbEnableRxDcdEvent.SelectedIndex = 0;
            }
        }

        public void SetupRXCtsEvent(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblEnableRxCtsEvent, this.cmbEnableRxCtsEvent, parameter, true);
            this.lblEnableRxCtsEvent.Visible = isVisible;
            this.cmbEnableRxCtsEvent.Visible = isVisible;
            this.cmbEnableRxCtsEvent.Enabled = !isReadOnly;
            // Same reset as for the DCD event, so GetRXCtsEventValue reports the first entry while
            // the row is hidden.
            if (!isVisible)
            {
                this.cmbEnableRxCtsEvent.SelectedIndex = 0;
            }
        }

        public void SetupEnableTermination(IParameter parameter, bool isVisible, bool isReadOnly)
        {
            this._controlConfig.SetComboBox(this.lblEnableTermination, this.cmbEnableTermination, parameter, true);
            this.lblEnableTermination.Visible = isVisible;
            this.cmbEnableTermination.Visible = isVisible;
            this.cmbEnableTermination.Enabled = !isReadOnly;
            // A hidden termination row falls back to its first entry before
            // GetEnableTerminationValue reads it.
            if (!isVisible)
            {
                this.cmbEnableTermination.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Hides and disables the termination row without touching its items or selection.
        /// SetupEnableTermination with isVisible false also hides it, but additionally resets the
        /// selection to index 0.
        /// </summary>
        public void HideEnableTermination()
        {
            this.lblEnableTermination.Visible = false;
            this.cmbEnableTermination.Visible = false;
            this.cmbEnableTermination.Enabled = false;
        }
    }
}
