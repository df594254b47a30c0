/*
 * A settings page for a Modbus device that binds a protocol combo box and two numeric fields to
 * device parameters through a FormParameterLoader. The loader is built over a DeviceAdapter that
 * knows three binding types, and Reload, Save, CanSelectPosition and SelectPosition pass straight
 * through to it. The _loading flag is shared between construction, Reload and the combo handler so
 * that selection changes made by code are ignored. When the user picks the first protocol item,
 * child devices whose MaximumSimultaneousRequest is not 1 are collected. The user is then asked to
 * set them all to 1, or the combo is reset to index 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using Modbus.Client.Bindings;
using _3S.ElreVia.DeviceEditor;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using _3S.ElreVia.Core;
using CodeBase.ObjectBinding;
using _3S.ElreVia.Core.OnlineHelp;
using Utility;
using CodeBaseUI.Loader;
using _3S.ElreVia.VarDeclObject;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using UtilityUI;

#pragma warning disable SA1636,SA1611,SA1604

namespace Modbus.Client.ModulePages
{
    /// <summary>
    /// ModbusGeneralParametersControl class manages the General Parameters Page of the Modbus Client Device.
    /// </summary>
    public class ModbusGeneralParametersControl : UserControl, IHasAssociatedOnlineHelpTopic
    {
        /// <summary>
        /// The form parameter loader.
        /// </summary>
        private FormParameterLoader _loader;

        /// <summary>
        /// An instance of IDeviceEditorFrame representing the current CoDeSys DeviceEditorFrame,
        /// which contains this page.
        /// </summary>
        private IDeviceEditorFrame _deviceEditorFrame;

        /// <summary>
        /// A value indicating whether the page is loading, to avoid the execution of the unnecessary codes.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// The components container owns errorProvider, so disposing it in Dispose also frees the
        /// error provider.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel mainLayout;
        private System.Windows.Forms.GroupBox settingsGroup;
        private System.Windows.Forms.TableLayoutPanel settingsLayout;
        private System.Windows.Forms.Label protocolLabel;
        private System.Windows.Forms.ComboBox protocolCombo;
        private System.Windows.Forms.Label sendDelayLabel;
        private System.Windows.Forms.Label minimumInterframeLabel;
        private UtilityUI.Controls.NumericUpDownExtended sendDelayNud;
        private UtilityUI.Controls.NumericUpDownExtended minimumInterframeNud;
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Initializes a new instance of the ModbusGeneralParametersControl class.
        /// </summary>
        /// <param name="deviceEditorFrame">IDeviceEditorFrame of the current page.</param>
        public ModbusGeneralParametersControl(IDeviceEditorFrame deviceEditorFrame)
        {
            // Raised early so that any SelectedIndexChanged fired while InitializeComponent and
            // LoadControl fill the combo is ignored by ProtocolCombo_SelectedIndexChanged.
            _loading = true;
            InitializeComponent();

            // All three binding types are registered. IsModbusClient later compares the loader's
            // DeviceBindingType with ModbusClientBinding to pick a help file.
            var adapter = new DeviceAdapter();
            adapter.AddDeviceBindType(typeof(ModbusClientBinding));
            adapter.AddDeviceBindType(typeof(ModbusClientNX5100Binding));
            adapter.AddDeviceBindType(typeof(ModbusMasterBinding));

            _deviceEditorFrame = deviceEditorFrame;
            _loader = new FormParameterLoader(
                adapter,
                deviceEditorFrame.Editor,
                null,
                null,
                false,
                false);

            // Load Parameter Controls
            _loader.LoadControl("ConnectionMode", protocolCombo, protocolLabel);

            // Each LoadControl call ties a parameter name to an editor and its label; the loader
            // then handles reading and writing that value.
            _loader.LoadControl("SendDelay", sendDelayNud, sendDelayLabel);
            _loader.LoadControl("MinimumInterframe", minimumInterframeNud, minimumInterframeLabel);
            _loading = false;
        }

        /// <summary>
        /// False for either of the other two registered binding types, which then get the second
        /// help file.
        /// </summary>
        private bool IsModbusClient => _loader.DeviceBindingType == typeof(ModbusClientBinding);

        /// <summary>
        /// Reloads the properties of this page.
        /// </summary>
        public void Reload()
        {
            // Reloading can change the combo selection, so the flag keeps the child-device prompt
            // from appearing during a refresh.
            _loading = true;
            _loader.Reload();
            _loading = false;
        }

        /// <summary>
        /// Saves the properties of this page.
        /// </summary>
        public void Save()
        {
            _loader.Save(false, false);
        }

        /// <summary>
        /// Determines whether this page can select the specified position and length.
        /// </summary>
        /// <param name="position">Position to select.</param>
        /// <param name="length">Length to select.</param>
        /// <returns>True if this page can select the specified position; otherwise, false.</returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public bool CanSelectPosition(long position, int length)
        {
            // The length argument is ignored; only the position goes to the loader.
            return _loader.CanSelect(position);
        }

        /// <inheritdoc/>
        public string GetOnlineHelpKeyword() => null;

        /// <summary>
        /// Gets the online help URL.
        /// </summary>
        /// <returns>The online help URL.</returns>
        public string GetOnlineHelpUrl()
        {
            // The help topic is always General_Parameters.htm; only the help file changes with
            // IsModbusClient.
            var helpFile = IsModbusClient ? "Veltebex.Hadron.Modbus.Client.chm" : "Veltebex.Hadron.Modbus.Master.chm";
            var onlineHelpUrl = string.Format(CultureInfo.InvariantCulture, "{0}::/General_Parameters.htm", helpFile);
            return onlineHelpUrl;
        }

        /// <summary>
        /// Selects the specified position and length.
        /// </summary>
        /// <param name="position">Position to select.</param>
        /// <param name="length">Length to select.</param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "The parameter is being used to represent a method signature.")]
        public void SelectPosition(long position, int length)
        {
            _loader.Select(position);
        }

        /// <summary>
        /// Handles the protocol combo change: asks the user to update the ModbusClientDevice to 1 simultaneous connection.
        /// </summary>
        /// <param name="sender">Sender parameter.</param>
        /// <param name="e">Event parameters.</param>
        private void ProtocolCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Set during construction, Reload and the revert below, so only user-driven changes go
            // past this point.
            if (_loading)
            {
                return;
            }

            var propertyName = string.Empty;
            // Only selecting the first item starts the check; picking any other item does nothing
            // here.
            if (protocolCombo != null && protocolCombo.SelectedItem == protocolCombo.Items[0])
            {
                var projectHandle = _deviceEditorFrame.Editor.ProjectHandle;
                var guid = _deviceEditorFrame.Editor.ObjectGuid;
                var manager = SystemInstances.ObjectMgr;
                // The stub gives the child object GUIDs without reading the device itself.
                var deviceStub = manager.GetMetaObjectStub(projectHandle, guid);

                // A device with no children needs no update and no prompt.
                if (deviceStub.SubObjectGuids.Length != 0)
                {
                    // Keyed by child GUID so the Yes branch can reload each device; the value is
                    // the name shown to the user.
                    var devicesToUpdate = new Dictionary<Guid, string>();
                    foreach (var child in deviceStub.SubObjectGuids)
                    {
                        var dev = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, child);
                        var devAdapter = new DeviceAdapter();
                        // A fresh adapter that knows only ModbusClientDeviceBinding, so only
                        // children of that binding type load as a device.
                        devAdapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));

                        // A child that does not load as a ModbusClientDeviceBinding gives null
                        // here and is not collected.
                        var device = devAdapter.LoadDevices(dev).FirstOrDefault() as ModbusClientDeviceBinding;
                        // Children already set to 1 are left out, so the prompt lists only devices
                        // that would change.
                        if (device != null && device.MaximumSimultaneousRequest != 1)
                        {
                            devicesToUpdate.Add(child, dev.Name);
                        }

                        // Looked up on each pass but always gives the same visible name, which is
                        // used as the property label in the question.
                        var propDesc = devAdapter.GetPropertyDescription(typeof(ModbusClientDeviceBinding), "MaximumSimultaneousRequest");
                        propertyName = propDesc.VisibleName;
                    }

                    if (devicesToUpdate.Count > 0)
                    {
                        var deviceNames = string.Empty;
                        var multiplier = 0;
                        // Counts names so that a line break follows every third one.
                        foreach (var name in devicesToUpdate.Values)
                        {
                            deviceNames += string.Format(CultureInfo.InvariantCulture, "{0}, ", name);

                            // Crude way to create new lines between names
                            if (multiplier++ % 3 == 2)
                            {
                                deviceNames += "\r\n";
                            }
                        }

                        // With names a, b, c the text is "a, b, c, \r\n"; the trim strips the
                        // trailing comma, spaces and line break at both ends, giving "a, b, c".
                        var questionStr = string.Format(CultureInfo.InvariantCulture, Strings.ModbusClientPage_UpdateDeviceAlert, propertyName, deviceNames.Trim(' ', ',', '\r', '\n'), "1");
                        if (VeltebexMessageBox.ShowQuestion(questionStr, Strings.ModbusClientPage_UpdateDeviceAlertTitle, MessageBoxButtons.YesNo) == DialogResult.Yes)
                        {
                            // Each collected child is loaded again, set to 1 and saved with
                            // SaveMode.DoNotModifyDirty.
                            foreach (var guids in devicesToUpdate.Keys)
                            {
                                var dev = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, guids);
                                var devAdapter = new DeviceAdapter();
                                devAdapter.AddDeviceBindType(typeof(ModbusClientDeviceBinding));
                                var device = devAdapter.LoadDevices(dev).FirstOrDefault() as ModbusClientDeviceBinding;
                                device.MaximumSimultaneousRequest = 1;
                                devAdapter.SaveDevice(device, SaveMode.DoNotModifyDirty, null);
                            }
                        }
                        else
                        {
                            // Setting SelectedIndex raises SelectedIndexChanged again; the flag
                            // makes that call return at once instead of prompting a second time.
                            _loading = true;
                            protocolCombo.SelectedIndex = 1;
                            _loading = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When disposing this container control all child controls is been disposed too.
        /// </summary>
        /// <param name="disposing">Flag from dispose method.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed resources are freed, and only when called from Dispose; base.Dispose
            // then disposes the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout: labels sit in column 0 and their editors in column 1 across rows 0 to 2, with
        /// text and sizes taken from resources. The combo's change handler is attached here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(ModbusGeneralParametersControl));
            this.mainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.settingsGroup = new System.Windows.Forms.GroupBox();
            this.settingsLayout = new System.Windows.Forms.TableLayoutPanel();
            this.protocolLabel = new System.Windows.Forms.Label();
            this.protocolCombo = new System.Windows.Forms.ComboBox();
            this.sendDelayLabel = new System.Windows.Forms.Label();
            this.minimumInterframeLabel = new System.Windows.Forms.Label();
            this.sendDelayNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.minimumInterframeNud = new UtilityUI.Controls.NumericUpDownExtended();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mainLayout.SuspendLayout();
            this.settingsGroup.SuspendLayout();
            this.settingsLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sendDelayNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimumInterframeNud)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();

            // mainLayout
            resources.ApplyResources(this.mainLayout, "mainLayout");
            this.mainLayout.Controls.Add(this.settingsGroup, 0, 0);
            this.mainLayout.Name = "mainLayout";

            // settingsGroup
            resources.ApplyResources(this.settingsGroup, "settingsGroup");
            this.settingsGroup.Controls.Add(this.settingsLayout);
            this.settingsGroup.Name = "settingsGroup";
            this.settingsGroup.TabStop = false;

            // settingsLayout
            resources.ApplyResources(this.settingsLayout, "settingsLayout");
            this.settingsLayout.Controls.Add(this.protocolLabel, 0, 0);
            this.settingsLayout.Controls.Add(this.protocolCombo, 1, 0);
            this.settingsLayout.Controls.Add(this.sendDelayLabel, 0, 1);
            this.settingsLayout.Controls.Add(this.minimumInterframeLabel, 0, 2);
            this.settingsLayout.Controls.Add(this.sendDelayNud, 1, 1);
            this.settingsLayout.Controls.Add(this.minimumInterframeNud, 1, 2);
            this.settingsLayout.Name = "settingsLayout";

            // protocolLabel
            resources.ApplyResources(this.protocolLabel, "protocolLabel");
            this.protocolLabel.Name = "protocolLabel";

            // protocolCombo
            resources.ApplyResources(this.protocolCombo, "protocolCombo");
            this.protocolCombo.FormattingEnabled = true;
            this.protocolCombo.Name = "protocolCombo";
            this.protocolCombo.SelectedIndexChanged += this.ProtocolCombo_SelectedIndexChanged;

            // sendDelayLabel
            resources.ApplyResources(this.sendDelayLabel, "sendDelayLabel");
            this.sendDelayLabel.Name = "sendDelayLabel";

            // minimumInterframeLabel
            resources.ApplyResources(this.minimumInterframeLabel, "minimumInterframeLabel");
            this.minimumInterframeLabel.Name = "minimumInterframeLabel";

            // sendDelayNud
            resources.ApplyResources(this.sendDelayNud, "sendDelayNud");
            this.sendDelayNud.Name = "sendDelayNud";

            // minimumInterframeNud
            resources.ApplyResources(this.minimumInterframeNud, "minimumInterframeNud");
            this.minimumInterframeNud.Name = "minimumInterframeNud";

            // errorProvider
            this.errorProvider.ContainerControl = this;

            // ModbusGeneralParametersControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainLayout);
            this.Name = "ModbusGeneralParametersControl";
            this.mainLayout.ResumeLayout(false);
            this.mainLayout.PerformLayout();
            this.settingsGroup.ResumeLayout(false);
            this.settingsGroup.PerformLayout();
            this.settingsLayout.ResumeLayout(false);
            this.settingsLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sendDelayNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.minimumInterframeNud)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
