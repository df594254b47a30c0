/*
 * Lets the user edit a controller's CPU parameters by moving values between device connector
 * parameters and Windows Forms controls. Reload reads parameters from the CPU connector and from a
 * second connector into spin boxes, combo boxes and checkboxes, and shows or hides each group
 * depending on which parameters exist. While it runs, the _isReloading flag keeps every change
 * handler quiet. After loading, edits raise the Dirty event, and range labels get their text from
 * whoever handles FormatTextRequest. The owner writes values back through Save and the
 * per-checkbox Save methods; the message-per-task box is the exception and writes straight into
 * the parent device object as soon as it changes. Change handlers are wired only in the Load
 * event.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Diagnostics.Tracing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.ElreVia;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.OnlineHelp;
using _3S.ElreVia.Core.Views;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.UserManagement;
using CodeObject;
using Evsatro.Devices;
using static Evsatro.Devices.CompactPlcHelper;
using Evsatro.Forms.ModulePages.Modbus;
using Evsatro.Utilities;
using Evsatro.Resources;

namespace Evsatro.Forms.ModulePages.CPU
{
    /// <summary>
    /// CPU configuration tab
    /// </summary>
    public partial class CpuParametersPageControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// Helper built around the designer's tooltip. It fills labels, spin boxes and combo boxes
        /// from parameters and reads the selected combo values back for Save.
        /// </summary>
        private readonly Util.ControlConfig _cc;
        /// <summary>
        /// Created once and kept for the control's lifetime. Each Reload calls PrepareReload on it
        /// and, when both persistent parameters exist, passes it the persistent spin boxes and the
        /// parsed offset maximum.
        /// </summary>
        private readonly AddressLimit _persistentAddressLimits;
        /// <summary>
        /// Same lifecycle as the persistent limits, but fed by the retain offset and length spin
        /// boxes.
        /// </summary>
        private readonly AddressLimit _retainAddressLimits;
        /// <summary>
        /// Sum computed in Reload and shown read-only in diagMarkerSizeText. It keeps its previous
        /// value when a Reload cannot read both internal diagnostic lengths.
        /// </summary>
        private int _totalDiagMarkerSize;
        /// <summary>
        /// Parsed from the parameter's MaxValue text using invariant culture; int.TryParse stores 0
        /// when that text is not an integer.
        /// </summary>
        private int _retainMarkerOffsetMaximum;
        private int _persistentMarkerOffsetMaximum;
        private int _diagMarkerOffsetMaximum;
        /// <summary>
        /// Set by Reload and later used to find the parent object for message-per-task and to open
        /// the memory card dialog, so both of those need a prior Reload.
        /// </summary>
        private IDeviceEditorFrame _editorFrame;
        /// <summary>
        /// True while Reload runs or while a failed save reverts the checkbox. Every change handler
        /// returns early while it is set, so values set by code neither raise Dirty nor get written
        /// back.
        /// </summary>
        private bool _isReloading;
        /// <summary>
        /// Last message-per-task value that was loaded or successfully written. It is restored into
        /// the checkbox when a save is refused or cancelled.
        /// </summary>
        private bool _lastMessagePerTask;

        /// <summary>Creates a new instance of the <see cref="CpuParametersPageControl"/> class.</summary>
        public CpuParametersPageControl()
        {
            // InitializeComponent must come first because it creates toolTip1, which the helper
            // captures, and every control the rest of the constructor touches.
            this.InitializeComponent();
            this._cc = new Util.ControlConfig(toolTip1);
            this.buttonMemoryCard.Enabled = true;
            // Clicks on the page background and on the outer layout both go to the same focus
            // handler.
            Click += CpuParametersPageControl_Click;
            this.tableLayoutPanel1.Click += CpuParametersPageControl_Click;
            this.tableLayoutPanel1.Focus();

            // Both limit objects are readonly, so later loads reset them through PrepareReload
            // instead of replacing them.
            this._retainAddressLimits = new AddressLimit();
            this._persistentAddressLimits = new AddressLimit();
        }

        /// <summary>Occurs when a value of the page has been changed.</summary>
        public event EventHandler Dirty;

        /// <summary>Occurs when the text of a range label has to be formatted.</summary>
        public event EventHandler<FormatTextEventArgs> FormatTextRequest;

        /// <summary>
        /// Reloads the CPU parameters.
        /// </summary>
        /// <param name="editorFrame">The editor frame.</param>
        /// <param name="conn">The connector.</param>
        /// <param name="masterToolConn">Ethernet connector.</param>
        public void Reload(IDeviceEditorFrame editorFrame, IConnector conn, IConnector masterToolConn)
        {
            // The finally block clears _isReloading even when a lookup throws; otherwise every
            // change handler would stay muted.
            try
            {
                this._isReloading = true;
                this._editorFrame = editorFrame;
                // Both limit objects are prepared first, even when conn is null and nothing else
                // gets loaded.
                this._retainAddressLimits.PrepareReload();
                this._persistentAddressLimits.PrepareReload();
                // With no connector the whole load is skipped, and the controls keep whatever an
                // earlier Reload put in them.
                if (!(conn is null))
                {
                    var iecChecksumParameter =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.IecChecksumMarkerOffset,
                            conn);
                    var diagMarkerOffset =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.DiagMarkerOffset,
                            conn);
                    // The diagnostics group appears only when the connector has a diag marker
                    // offset and lacks the IEC checksum offset. If both parameters exist, the
                    // group is hidden.
                    if (iecChecksumParameter is null && !(diagMarkerOffset is null))
                    {
                        int.TryParse(diagMarkerOffset.MaxValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out this._diagMarkerOffsetMaximum);
                        this._cc.SetNumericUpDown(
                            this.labelDiagMarkerOffset,
                            this.nudDiagMarkerOffset,
                            diagMarkerOffset,
                            0m);
                        this.groupBoxDiagnostics.Visible = true;
                    }
                    else
                    {
                        this.groupBoxDiagnostics.Visible = false;
                    }

                    // calculate the total diagnostic size
                    bool diagStatusSuccess =
                        AP.Deps.ParameterHelper.TryGetInt32Value(
                            conn,
                            (long)ParameterId.InternalDiagReadLength,
                            out var diagStatusSize);
                    bool asyncFbSuccess =
                        AP.Deps.ParameterHelper.TryGetInt32Value(
                            conn,
                            (long)ParameterId.InternalDiagWriteLength,
                            out var asyncFBSize);

                    var devObj = conn.GetDeviceObject();

                    // Worked example: a read length of 40 and a write length of 24 give a total of
                    // 64. The exception is when the second connector's interface matches the bus
                    // name and the device reports a non-zero internal diagnostics size; that size
                    // is used instead. If either TryGetInt32Value fails, the total from an earlier
                    // load stays.
                    if (diagStatusSuccess && asyncFbSuccess)
                    {
                        var devObjetSize = CoDeSysDeviceHelper.GetInternalDiagnosticsSize(devObj);
                        if (masterToolConn.Interface == "Nexto.MII" && devObjetSize != 0)
                        {
                            this._totalDiagMarkerSize = devObjetSize;
                        }
                        else
                        {
                            this._totalDiagMarkerSize = diagStatusSize + asyncFBSize;
                        }
                    }

                    var retainMarkerOffset =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.RetainMarkerOffset,
                            conn);
                    var retainMarkerLength =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.RetainMarkerLength,
                            conn);

                    // Retain controls are filled only when both offset and length exist; having
                    // one without the other hides the whole group.
                    if (!(retainMarkerOffset is null) && !(retainMarkerLength is null))
                    {
                        int.TryParse(retainMarkerOffset.MaxValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out this._retainMarkerOffsetMaximum);
                        this._cc.SetNumericUpDown(this.labelRetainMarkerOffset, this.nudRetainMarkerOffset, retainMarkerOffset);
                        this._cc.SetNumericUpDown(this.labelRetainMarkerLength, this.nudRetainMarkerLength, retainMarkerLength);
                        this.groupBoxRetain.Visible = true;
                        // The limits object is reloaded after the spin boxes have their values,
                        // and it receives the maximum parsed just above.
                        this._retainAddressLimits.Reload(this.nudRetainMarkerOffset, this.nudRetainMarkerLength, this._retainMarkerOffsetMaximum);
                    }
                    else
                    {
                        this.groupBoxRetain.Visible = false;
                    }

                    var persistentMarkerOffset =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.PersistentMarkerOffset,
                            conn);
                    var persistentMarkerLength =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.PersistendMarkerLength,
                            conn);
                    if (!(persistentMarkerOffset is null) && !(persistentMarkerLength is null))
                    {
                        int.TryParse(persistentMarkerOffset.MaxValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out this._persistentMarkerOffsetMaximum);
                        this._cc.SetNumericUpDown(this.labelPersistentMarkerOffset, this.nudPersistentMarkerOffset, persistentMarkerOffset);
                        this._cc.SetNumericUpDown(this.labelPersistentMarkerLength, this.nudPersistentMarkerLength, persistentMarkerLength);
                        this.persistentGroup.Visible = true;
                        this._persistentAddressLimits.Reload(this.nudPersistentMarkerOffset, this.nudPersistentMarkerLength, this._persistentMarkerOffsetMaximum);
                    }
                    else
                    {
                        this.persistentGroup.Visible = false;
                    }

                    this._cc.SetComboBox(
                        this.labelHotSwap,
                        this.comboBoxHotSwap,
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.RunModeWhilePLCRunning, conn),
                        true);
                    this._cc.SetComboBox(
                        this.labelStartAppAfterWatchdog,
                        this.comboBoxStartAppAfterWatchdog,
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.StartAppAfterWatchdog, conn),
                        true);

                    var initialTimeout =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.InitialTimeout,
                            conn);
                    var ackDelay =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.AckDelay,
                            conn);
                    if (!(initialTimeout is null) && !(ackDelay is null))
                    {
                        this._cc.SetNumericUpDown(this.labelInitialTimeout, this.nudInitialTimeout, initialTimeout);
                        this._cc.SetNumericUpDown(this.labelAckDelay, this.nudAckDelay, ackDelay);
                        // The group is hidden only when both parameters are flagged hidden. If the
                        // initial timeout is hidden but the ack delay is not, the group still
                        // shows both spin boxes.
                        bool visible = !(
                            Evsatro.Devices.Configurations.Helpers.ParameterHelper.IsHidden(initialTimeout)
                            && Evsatro.Devices.Configurations.Helpers.ParameterHelper.IsHidden(ackDelay));
                        this.groupBoxTcpIP.Visible = visible;
                    }
                    else
                    {
                        this.groupBoxTcpIP.Visible = false;
                    }

                    // WatchDogPAEActive
                    var parameterWatchDog =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            ParameterIdEx.WatchDogPAEActive,
                            masterToolConn);
                    // The watchdog flag and the other project flags are read from masterToolConn
                    // rather than conn. A missing parameter hides its checkbox.
                    this.ReloadCheckbox(
                        parameterWatchDog,
                        this.cbWatchDog);

                    // The memory card button is shown only when this connector carries both of
                    // these parameter ids.
                    this.buttonMemoryCard.Visible =
                        !(Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            2147483681L, conn) is null)
                        && !(Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            2147483680L, conn) is null);

                    // ConsistRetainPersistent
                    var parameterConsistRetainPersistent =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            ParameterIdEx.ConsistRetainPersistent,
                            masterToolConn);
                    // Hiding comes before reloading on purpose. A hidden parameter is first reset
                    // to its default, so ReloadCheckbox then puts that default into the invisible
                    // box, and a later save writes the same value back.
                    this.HideParameterCheckBox(parameterConsistRetainPersistent, this.cbConsistRetainPersistent);
                    this.ReloadCheckbox(
                        parameterConsistRetainPersistent,
                        this.cbConsistRetainPersistent);

                    // EnableRetentPersistentFB
                    var parameterGenerateFBInitCode =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            ParameterIdEx.GenerateFBInitCode,
                            masterToolConn);
                    this.HideParameterCheckBox(parameterGenerateFBInitCode, this.cbGenerateFbInit);
                    this.ReloadCheckbox(
                        parameterGenerateFBInitCode,
                        this.cbGenerateFbInit);

                    var canTermination =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.CANTermination,
                            conn);
                    if (!(canTermination is null))
                    {
                        // Checked only when the stored text equals "True" ignoring case; any other
                        // text, such as "1", leaves the box unchecked.
                        this.cbCANTermination.Checked = canTermination.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
                        this.groupBoxCANTermination.Visible = true;
                    }
                    else
                    {
                        this.groupBoxCANTermination.Visible = false;
                    }

                    var editor = editorFrame.Editor;
                    // Reads the parent of the object being edited, so the message-per-task
                    // parameter can also be looked up on the parent's connectors.
                    var metaObj =
                        AP.Deps.ObjectMgr.GetObjectToRead(
                            editor.ProjectHandle,
                            editor.GetObjectToRead().ParentObjectGuid);

                    // Looks on conn first. When the parameter is absent there, it takes the result
                    // from the first connector of the parent device whose interface matches the
                    // bus name, the same connector SaveCheckMessagePerTask later writes to.
                    var methodWithRtt7Enabled =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            (long)ParameterId.SystemPropertiesMessagePerTask,
                            conn)
                        ?? Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectors(metaObj.Object as IDeviceObject)
                            .Where(con => con.Interface == "Nexto.MII")
                            .Select(con => con.HostParameterSet.GetParameter((long)ParameterId.SystemPropertiesMessagePerTask))
                            .FirstOrDefault();

                    this.HideParameterCheckBox(methodWithRtt7Enabled, this.cbMessagePerTask);
                    this.ReloadCheckbox(methodWithRtt7Enabled, this.cbMessagePerTask);
                    // Records the loaded state so that a refused save can restore it.
                    this._lastMessagePerTask = this.cbMessagePerTask.Checked;

                    // Hide project parameters for compact PLC devices
                    bool isIn1000 = CompactPlc.HasDevice(devObj.ToStub());
                    // Compact PLC devices never show the group. Otherwise it shows when at least
                    // one of the five inner controls still has its own Visible flag set after the
                    // hides above.
                    this.projectParamGroup.Visible = !isIn1000 && this.HasAnyProjectParameterVisible();

                    // Big endian
                    var bigEndianParameter =
                        Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(
                            ParameterIdEx.BigEndian,
                            masterToolConn);
                    this.ReloadCheckbox(
                        bigEndianParameter,
                        this.cbIOMappings);

                    // The IO mapping group is hidden when the configuration option is off or the
                    // big endian parameter is missing.
                    if (!ConfigurationOptions.ShowIOMappingsInBigEndianFormat.Value || (bigEndianParameter is null))
                    {
                        this.groupBoxIOMappings.Visible = false;
                    }
                }
            }
            finally
            {
                this._isReloading = false;
            }
        }

        /// <summary>
        /// Indicates if any visible project parameter is enabled.
        /// </summary>
        /// <returns>True if any property is enabled; false otherwise.</returns>
        private bool HasAnyProjectParameterVisible()
        {
            // The Visible property reports false whenever a parent is hidden, and the project
            // group may still be hidden from a previous Reload, so each control's own flag is read
            // instead. For example, if only the memory card button is left visible, the method
            // returns true.
            var allEnabledProjectProperties = new[]
            {
                IsOwnVisibleSet(this.cbWatchDog),
                IsOwnVisibleSet(this.cbConsistRetainPersistent),
                IsOwnVisibleSet(this.cbMessagePerTask),
                IsOwnVisibleSet(this.cbGenerateFbInit),
                IsOwnVisibleSet(this.buttonMemoryCard),
            };

            return allEnabledProjectProperties.Any(visible => visible);
        }

        /// <summary>
        /// Reads the control's own Visible flag, independent of whether its parents are shown.
        /// </summary>
        private static bool IsOwnVisibleSet(Control control)
        {
            // Reaches the non-public GetState method of Control by reflection at run time.
            var getState = typeof(Control).GetMethod("GetState", BindingFlags.Instance | BindingFlags.NonPublic);
            if (getState == null)
            {
                // Mono's Control has no GetState; it keeps the flag in a field of its own.
                return (bool)typeof(Control).GetField("is_visible", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            }

            // GetState's single parameter may be an enum or a plain number depending on the
            // runtime, so the value 2 is converted to whichever type it expects before the call.
            var flagType = getState.GetParameters()[0].ParameterType;
            var flag = flagType.IsEnum ? Enum.ToObject(flagType, 2) : (object)2;
            return (bool)getState.Invoke(control, new[] { flag });
        }

        /// <summary>
        /// Touches only parameters marked hidden; a null or visible parameter leaves both the
        /// parameter and the checkbox unchanged.
        /// </summary>
        private void HideParameterCheckBox(IParameter parameter, CheckBox checkBox)
        {
            if (!(parameter is null) && Evsatro.Devices.Configurations.Helpers.ParameterHelper.IsHidden(parameter))
            {
                // Because this write happens during Reload, hidden parameters are reset to their
                // defaults every time the page loads.
                this.SetParameter(parameter, parameter.DefaultValue);
                checkBox.Visible = false;
            }
        }

        /// <summary>
        /// A missing parameter hides the box but leaves its previous Checked state in place.
        /// </summary>
        private void ReloadCheckbox(IParameter parameter, CheckBox checkBox)
        {
            if (!(parameter is null))
            {
                checkBox.Checked = parameter.Value.Equals(true.ToString(CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
            }
            else
            {
                checkBox.Visible = false;
            }
        }

        /// <summary>
        /// Saves the specified connector.
        /// </summary>
        /// <param name="conn">The connector.</param>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:Elements should be ordered by access")]
        public void Save(IConnector conn)
        {
            // Every write goes through SetParameter, so ids absent from this connector are skipped
            // silently. Values of hidden groups are still written whenever their parameter exists.
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.RunModeWhilePLCRunning, conn),
                this._cc.GetComboBoxValue(this.comboBoxHotSwap));

            // Casting the decimal spin box value to int drops any fraction, and invariant culture
            // makes 1024 always come out as "1024".
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.RetainMarkerOffset, conn),
                ((int)this.nudRetainMarkerOffset.Value).ToString(CultureInfo.InvariantCulture));
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.RetainMarkerLength, conn),
                ((int)this.nudRetainMarkerLength.Value).ToString(CultureInfo.InvariantCulture));

            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.PersistentMarkerOffset, conn),
                ((int)this.nudPersistentMarkerOffset.Value).ToString(CultureInfo.InvariantCulture));
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.PersistendMarkerLength, conn),
                ((int)this.nudPersistentMarkerLength.Value).ToString(CultureInfo.InvariantCulture));

            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.StartAppAfterWatchdog, conn),
                this._cc.GetComboBoxValue(this.comboBoxStartAppAfterWatchdog));
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.InitialTimeout, conn),
                ((int)this.nudInitialTimeout.Value).ToString(CultureInfo.InvariantCulture));
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.AckDelay, conn),
                ((int)this.nudAckDelay.Value).ToString(CultureInfo.InvariantCulture));

            var param = Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.DiagMarkerOffset, conn);
            this.SetParameter(
                param,
                ((int)this.nudDiagMarkerOffset.Value).ToString(CultureInfo.InvariantCulture));

            // Worked example: a diag offset of 100 and an internal read length of 40 store 140 as
            // the diag marker length. The read length is fetched with 0 passed as the default.
            var length = AP.Deps.ParameterHelper.GetInt32Value(conn, (long)ParameterId.InternalDiagReadLength, 0);
            var markerLength = (int)this.nudDiagMarkerOffset.Value + length;
            AP.Deps.ParameterHelper.TrySetInt32Value(markerLength, conn, (long)ParameterId.DiagMarkerLength);
        }

        /// <summary>
        /// Watch dog checkbox value saving to project device.
        /// </summary>
        /// <param name="conn">The supported device to config.</param>
        public void SaveCheckBoxWatchDog(IConnector conn)
        {
            // Boolean text is "True" or "False", which is exactly what ReloadCheckbox compares
            // against when the page loads again.
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(ParameterIdEx.WatchDogPAEActive, conn),
                this.cbWatchDog.Checked.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Consistent access retain persistent checkbox value saving to project device.
        /// </summary>
        /// <param name="conn">The supported device to config.</param>
        public void SaveCheckConsistRetainPersistent(IConnector conn)
        {
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(ParameterIdEx.ConsistRetainPersistent, conn),
                this.cbConsistRetainPersistent.Checked.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Enable retain persistent checkbox value saving to project device.
        /// </summary>
        /// <param name="conn">The supported device to config.</param>
        public void SaveCheckEnableRetainPersistentFB(IConnector conn)
        {
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(ParameterIdEx.GenerateFBInitCode, conn),
                this.cbGenerateFbInit.Checked.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// CAN bus termination checkbox value saving to project device.
        /// </summary>
        /// <param name="conn">The supported device to config.</param>
        public void SaveCheckBoxCANTermination(IConnector conn)
        {
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter((long)ParameterId.CANTermination, conn),
                this.cbCANTermination.Checked.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// BigEndian checkbox value saving to project device.
        /// </summary>
        /// <param name="conn">The supported device to config.</param>
        public void SaveCheckBoxIOMappings(IConnector conn)
        {
            this.SetParameter(
                Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectorParameter(ParameterIdEx.BigEndian, conn),
                this.cbIOMappings.Checked.ToString(CultureInfo.InvariantCulture));

            // Set TargetSettings for BitFields
            var section = System.IO.Path.Combine("deviceconfiguration", "Motorola-bitfields");
            // Checking forces the bit-field target setting on, under the combined section path.
            // Unchecking removes the forced override rather than forcing it to false.
            if (this.cbIOMappings.Checked)
            {
                AP.TargetSettingsProvider.ForceOverrideSetting(section, this.cbIOMappings.Checked);
            }
            else
            {
                AP.TargetSettingsProvider.UnforceOverrideSetting(section);
            }
        }

        /// <summary>
        /// Message per Task checkbox value saving to project device.
        /// </summary>
        /// <param name="nextoBusConnector">The device guid.</param>
        /// <param name="projectHandle">The project handle.</param>
        public void SaveCheckMessagePerTask(Guid nextoBusConnector, int projectHandle)
        {
            // Skips the write while Reload or the revert path below is setting the box, so values
            // set by code are not saved back.
            if (this._isReloading)
            {
                return;
            }

            IMetaObject metaObj = null;
            bool dirty = false;
            try
            {
                // Runs before the parent object is opened for modification.
                CompareDiffHelper.LookingForCompareDiffView();

                // The parent device object is opened for modification by its guid; the finally
                // block always hands it back through SetObject.
                metaObj = AP.Deps.ObjectMgr.GetObjectToModify(projectHandle, nextoBusConnector);
                IConnector nextoBusConnection = null;

                // Only the first connector with the matching interface is used. Without one,
                // nothing is written and dirty stays false.
                foreach (IConnector connector in Evsatro.Devices.Configurations.Helpers.ParameterHelper.GetConnectors(metaObj.Object as IDeviceObject))
                {
                    if (connector.Interface == "Nexto.MII")
                    {
                        nextoBusConnection = connector;
                        break;
                    }
                }

                if (!(nextoBusConnection is null))
                {
                    IParameter method =
                        nextoBusConnection.HostParameterSet.GetParameter((long)ParameterId.SystemPropertiesMessagePerTask);
                    if (method != null)
                    {
                        // Writes "True" or "False" and records it as the last saved value.
                        method.Value = (this.cbMessagePerTask.Checked ? true : false).ToString(CultureInfo.InvariantCulture);
                        this._lastMessagePerTask = this.cbMessagePerTask.Checked;
                        dirty = true;
                    }
                }
            }
            catch (Exception ex)
                when (ex is PermissionNotGrantedException || ex is CancelledByUserException)
            {
                // The box is reverted with _isReloading raised, so the resulting CheckedChanged
                // does not call this method again. Exceptions of any other type propagate.
                this._isReloading = true;
                this.cbMessagePerTask.Checked = this._lastMessagePerTask;
                this._isReloading = false;

                if (ex is CancelledByUserException)
                {
                    // Only a cancel shows this error; a refused permission reverts the box
                    // silently.
                    AP.MessageService.Error(Strings.CpuParametersPage_CompareViewOpenError);
                }
            }
            finally
            {
                if (!(metaObj is null))
                {
                    // Runs even after an exception; dirty is true only when the parameter was
                    // actually written.
                    AP.Deps.ObjectMgr.SetObject(metaObj, dirty, null);
                }
            }
        }

        /// <summary>Called when the device is dirty.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        public void OnValueChanged(object sender, EventArgs e)
        {
            // Every control wired in Load routes here, so Dirty fires for user edits but not for
            // values set by Reload.
            if (this._isReloading)
            {
                return;
            }

            this.Dirty?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Wired by the designer to the message-per-task box. Unlike the other boxes, it writes
        /// immediately instead of waiting for a save call, and it needs _editorFrame from an
        /// earlier Reload.
        /// </summary>
        public void CbMessagePerTaskValueChanged(object sender, EventArgs e)
        {
            if (this._isReloading)
            {
                return;
            }

            // The edited object's parent guid and project handle identify the device that
            // SaveCheckMessagePerTask opens.
            var metaObject = this._editorFrame.Editor.GetObjectToRead();
            this.SaveCheckMessagePerTask(metaObject.ParentObjectGuid, metaObject.ProjectHandle);
        }

        /// <summary>Sets the parameter.</summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="value">Name of the constant.</param>
        private void SetParameter(IParameter parameter, string value)
        {
            // A null parameter means the connector lacks it, and the value is dropped.
            if (!(parameter is null))
            {
                parameter.Value = value;
            }
        }

        /// <summary>Handles the Load event of the CpuParametersPageControl control.</summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        private void CpuParametersPageControl_Load(object sender, EventArgs e)
        {
            // The Dirty handlers are attached before the range label handlers, so when one spin
            // box changes, Dirty is raised before its label updates.
            this.comboBoxHotSwap.SelectedValueChanged += this.OnValueChanged;
            this.comboBoxStartAppAfterWatchdog.SelectedValueChanged += this.OnValueChanged;
            this.nudAckDelay.ValueChanged += this.OnValueChanged;
            this.nudDiagMarkerOffset.ValueChanged += this.OnValueChanged;
            this.nudInitialTimeout.ValueChanged += this.OnValueChanged;
            this.nudRetainMarkerLength.ValueChanged += this.OnValueChanged;
            this.nudRetainMarkerOffset.ValueChanged += this.OnValueChanged;
            this.nudPersistentMarkerLength.ValueChanged += this.OnValueChanged;
            this.nudPersistentMarkerOffset.ValueChanged += this.OnValueChanged;

            this.nudDiagMarkerOffset.ValueChanged += this.DiagMarkerOffset_ValueChanged;
            this.nudRetainMarkerLength.ValueChanged += this.OnRetainMarker_ValueChanged;
            this.nudRetainMarkerOffset.ValueChanged += this.OnRetainMarker_ValueChanged;
            this.nudPersistentMarkerLength.ValueChanged += this.OnPersistentMarker_ValueChanged;
            this.nudPersistentMarkerOffset.ValueChanged += this.OnPersistentMarker_ValueChanged;

            // Lets Tab from the last checkbox wrap focus back to the top of the page.
            this.cbCANTermination.KeyDown += this.LastControl_KeyDown;

            // This attribute conflicts with native UI conventions.
            this.labelDiagMarkerOffset.TabStop = false;

            // The message-per-task box is absent from this list; its designer-wired handler saves
            // directly instead of raising Dirty.
            this.cbWatchDog.CheckedChanged += this.OnValueChanged;
            this.cbCANTermination.CheckedChanged += this.OnValueChanged;
            this.cbConsistRetainPersistent.CheckedChanged += this.OnValueChanged;
            this.cbGenerateFbInit.CheckedChanged += this.OnValueChanged;
            this.cbIOMappings.CheckedChanged += this.OnValueChanged;

            // The three range handlers are called once directly so the labels and the size box
            // show values at load time. They do nothing if _isReloading is still set.
            this.DiagMarkerOffset_ValueChanged(sender, e);
            this.OnRetainMarker_ValueChanged(sender, e);
            this.OnPersistentMarker_ValueChanged(sender, e);
        }

        /// <summary>
        /// Event handler of the last control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void LastControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab keeps its default handling. Plain Tab jumps to the direct child with the
            // lowest TabIndex, which here is the outer table panel, the page's only direct child.
            if (e.KeyCode == Keys.Tab && !e.Shift)
            {
                e.Handled = true;
                this.Controls.Cast<Control>().OrderBy(c => c.TabIndex).First().Focus();
            }
        }

        /// <summary>
        /// Event handler of the retain marker checkpoint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnRetainMarker_ValueChanged(object sender, EventArgs e)
        {
            if (this._isReloading)
            {
                return; // ignore
            }

            // Without a FormatTextRequest subscriber, the range label keeps its current text.
            if (!(this.FormatTextRequest is null))
            {
                var args = new FormatTextEventArgs();
                // Text starts as a key naming the area, and State carries the offset and length.
                // Whatever Text the subscriber leaves is shown, so a handler that does not change
                // it makes the label read the key itself.
                args.Text = "Retain";
                args.State = new object[] { (int)this.nudRetainMarkerOffset.Value, (int)this.nudRetainMarkerLength.Value };

                this.FormatTextRequest(sender, args);

                this.labelRetainRange.Text = args.Text;
            }
        }

        /// <summary>
        /// Event handler of the persistent marker checkpoint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void OnPersistentMarker_ValueChanged(object sender, EventArgs e)
        {
            if (this._isReloading)
            {
                return; // ignore
            }

            if (!(this.FormatTextRequest is null))
            {
                var args = new FormatTextEventArgs();
                args.Text = "Persistent";
                args.State = new object[] { (int)this.nudPersistentMarkerOffset.Value, (int)this.nudPersistentMarkerLength.Value };

                this.FormatTextRequest(sender, args);

                this.labelPersistentRange.Text = args.Text;
            }
        }

        /// <summary>
        /// Event handler of diagnose marker checkpoint.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void DiagMarkerOffset_ValueChanged(object sender, EventArgs e)
        {
            if (this._isReloading)
            {
                return; // ignore
            }

            if (!(this.FormatTextRequest is null))
            {
                var args = new FormatTextEventArgs();
                args.Text = "DiagMarker";
                // For diagnostics, State carries the offset and the total size computed in Reload
                // instead of a length.
                args.State = new object[] { (int)this.nudDiagMarkerOffset.Value, this._totalDiagMarkerSize };

                this.FormatTextRequest(sender, args);

                this.labelDiagMarkerRange.Text = args.Text;
            }

            // The size box is refreshed and kept read-only on every call, even when no subscriber
            // formats the range.
            this.diagMarkerSizeText.Text = this._totalDiagMarkerSize.ToString(CultureInfo.InvariantCulture);
            this.diagMarkerSizeText.ReadOnly = true;
        }

        /// <summary>
        /// Event handler of mouse click on the item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void CpuParametersPageControl_Click(object sender, EventArgs e)
        {
            // Moves keyboard focus to the project parameter layout.
            this.projectParamLayout.Focus();
        }

        /// <summary>
        /// Event handler of advanced button of memory card.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void ButtonAdvanced_Click(object sender, EventArgs e)
        {
            // Opens the memory card dialog, owned by the parent form and given the editor frame
            // stored by Reload.
            CpuParametersMemoryCardForm.ShowDialog(this.ParentForm, this._editorFrame);
        }

        #region IHasAssociatedOnlineHelpTopic Members

        /// <summary>Gets the online help keyword.</summary>
        /// <returns>
        /// the help keyword
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:Elements should be ordered by access")]
        public string GetOnlineHelpKeyword()
        {
            // No keyword is offered, so help is located through the URL alone.
            return null;
        }

        /// <summary>Gets the online help URL.</summary>
        /// <returns>
        /// the URL
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            // The part after "::" names the topic page inside the compiled help file.
            return "Veltebex.CPs.chm::/CPs/General_Parameters.htm";
        }

        #endregion
    }
}
