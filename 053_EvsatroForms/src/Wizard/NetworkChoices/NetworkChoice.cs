/*
 * Lets the user pick how many extension network interfaces of one kind (Profibus or Ethernet,
 * chosen by NetName) a PLC gets, and the redundancy or failure mode of each, in up to six rows of
 * label and combo box. UpdateControls is the main entry point. It stores the PLC and the
 * cluster-redundancy flag, derives the CPU identification, and resets the count when either
 * changed. It then recomputes row visibility and the count's maximum from target settings read
 * through DeviceData.TargetDevice. Each count or choice change rebuilds the combos or refreshes
 * them, raises ModulesNumberChange and recomputes which rows are enabled; ModulesNumber and
 * NetworkTypes read the result back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Evsatro.Devices;
using Evsatro.Devices.Wizard.NetworkChoices;
using DeviceData = Evsatro.Devices.DeviceData;
using NetworkType = Evsatro.DiagramEditor.Wizard.NetworkType;
using Evsatro.Resources;
using _3S.ElreVia.Core.Device;

namespace Evsatro.Forms.Wizard.NetworkChoices
{
    
    public partial class NetworkChoice : System.Windows.Forms.UserControl
    {
        
        #region construction

        /// <summary>
        /// Builds the controls, then, outside the designer, wires the count up-down and collects
        /// the six rows into lists. In design mode the lists stay null, so the members that walk
        /// them must not run there.
        /// </summary>
        public NetworkChoice()
        {
            InitializeComponent();

            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            // ValueChanged rebuilds the combos and raises ModulesNumberChange whenever the count
            // changes.
            chooseNumberNetsNud.ValueChanged += OnNumberNetsChanged;
            chooseNumberNetsNud.Validating += ChooseNumberNetsNud_Validating;

            // Entry i of _netLabels belongs with entry i of _netCombos. UpdateEnableState and
            // UpdateVisibleState index both lists with the same index, so the two lists must keep
            // the same order and length.
            _netLabels = new List<System.Windows.Forms.Label>
                {
                    chooseTypeNet1Label,
                    chooseTypeNet2Label,
                    chooseTypeNet3Label,
                    chooseTypeNet4Label,
                    chooseTypeNet5Label,
                    chooseTypeNet6Label
                };

            _netCombos = new List<System.Windows.Forms.ComboBox>
                {
                    chooseTypeNet1Combo,
                    chooseTypeNet2Combo,
                    chooseTypeNet3Combo,
                    chooseTypeNet4Combo,
                    chooseTypeNet5Combo,
                    chooseTypeNet6Combo
                };
        }

        /// <summary>
        /// Assigning NetName runs UpdateCombos and UpdateEnableState at once. Before UpdateControls
        /// supplies a PLC, the interface limits read 0 and no CPU is known, so every row starts
        /// disabled.
        /// </summary>
        public NetworkChoice( NetworkName networkName ) : this()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
                return;

            NetName = networkName;
        }

        #endregion

        #region public events

        public event EventHandler ModulesNumberChange;

        #endregion

        #region public properties

        /// <summary>
        /// Reads and writes the group box caption, not the NetName kind.
        /// </summary>
        public string NetworkName
        {
            get { return networkGroup.Text; }
            set { networkGroup.Text = value; }
        }

        private NetworkName netName;
        /// <summary>
        /// Setting the kind rebuilds the choices and the enable state at once, because the kind
        /// decides which target settings and entry types UpdateCombos uses.
        /// </summary>
        public NetworkName NetName
        {
            get
            {
                return netName;
            }
            set
            {
                netName = value;
                UpdateCombos();
                UpdateEnableState();
            }
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public int NetworkNumber
        {
            // The up-down holds a decimal and the getter truncates it to int. The setter is bound
            // by the up-down's Minimum and Maximum, and the up-down rejects a value outside them
            // with an exception.
            get
            {
                return ( int ) chooseNumberNetsNud.Value;
            }
            set
            {
                chooseNumberNetsNud.Value = value;
            }
        }

        public int MinimumNetworkNumber
        {
            get
            {
                return ( int ) chooseNumberNetsNud.Minimum;
            }
            set
            {
                chooseNumberNetsNud.Minimum = value;
            }
        }

        /// <summary>
        /// UpdateVisibleState overwrites this limit on every UpdateControls call, so a value set
        /// here lasts only until then.
        /// </summary>
        public int MaximumNetworkNumber
        {
            get
            {
                return ( int ) chooseNumberNetsNud.Maximum;
            }
            set
            {
                chooseNumberNetsNud.Maximum = value;
            }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public int ModulesNumber
        {
            get
            {
                NetworkType[] networks = new NetworkType[]
                {
                    Network1,
                    Network2,
                    Network3,
                    Network4,
                    Network5,
                    Network6
                };

                // Single, SingleFailureDisable and SingleFailureEnable count as one module each;
                // every other value counts as two.
                IEnumerable<int> modules = networks
                    .Select( network => new
                    {
                        network,
                        modules = ( NetworkType.Single == network
                            || NetworkType.SingleFailureDisable == network
                            || NetworkType.SingleFailureEnable == network ) ? 1 : 2
                    } )
                    .Select( entry => entry.modules );

                // Only the first NetworkNumber rows count, and a count above six yields 0 instead
                // of failing.
                int count = Math.Max( 0, NetworkNumber <= networks.Length ? NetworkNumber : 0 );

                // Example: a count of 3 with Single, Redundant and SingleFailureEnable gives 1 + 2
                // + 1 = 4.
                return modules.Take( count ).Sum();
            }
        }

        /// <summary>
        /// Also assigned by UpdateControls. The Max and Has helpers read target settings for this
        /// PLC and treat null as no extension support.
        /// </summary>
        public _3S.ElreVia.Core.Device.IDeviceIdentification PlcIdentification
        {
            get;
            set;
        }

        /// <summary>
        /// Derived in UpdateControls from the PLC and the cluster flag; while it is null,
        /// UpdateEnableState disables every row.
        /// </summary>
        public _3S.ElreVia.Core.Device.IDeviceIdentification CpuIdentification
        {
            get;
            private set;
        }

        /// <summary>
        /// Reads the selected entry of row 1, or Blank when nothing is selected. Setting a type
        /// that the row does not offer leaves the selection unchanged; rows 2 to 6 behave the same.
        /// </summary>
        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network1
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet1Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet1Combo); }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network2
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet2Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet2Combo); }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network3
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet3Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet3Combo); }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network4
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet4Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet4Combo); }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network5
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet5Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet5Combo); }
        }

        [Browsable( false )]
        [System.ComponentModel.Category( "NetworkChoice" )]
        public NetworkType Network6
        {
            get { return NetworkTypeEntry.GetValue( chooseTypeNet6Combo ); }
            set { NetworkTypeEntry.SetValue(value, chooseTypeNet6Combo); }
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public IEnumerable<NetworkType> NetworkTypes
        {
            get
            {
                NetworkType[] netTypes = new NetworkType[]
                {
                    Network1,
                    Network2,
                    Network3,
                    Network4,
                    Network5,
                    Network6
                };

                // Yields one element per module, so for counts up to six its length matches
                // ModulesNumber. Example: a count of 2 with RedundantFailureDisable and
                // SingleFailureDisable yields RedundantFailureDisable twice, then
                // SingleFailureDisable. The loop indexes a six-element array, so it relies on
                // NetworkNumber staying at most six.
                for (int index = 0; index < NetworkNumber; ++index)
                {
                    if (NetworkType.Single == netTypes[index]
                        || NetworkType.SingleFailureEnable == netTypes[index]
                        || NetworkType.SingleFailureDisable == netTypes[index])
                    {
                        yield return netTypes[index];
                    }

                    else
                    {
                        yield return netTypes[index];
                        yield return netTypes[index];
                    }
                }
            }
        }

        /// <summary>
        /// Stored by UpdateControls. In Ethernet mode the fail-enabled entries are offered only
        /// while it is true, and ResetValueBeenSetOnPlcChanged compares against it.
        /// </summary>
        private bool IsClusterRedundantEnabled { get; set; }

        /// <summary>
        /// Only these setters change the visibility of the up-down; UpdateVisibleState leaves it
        /// alone.
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetNUDChooseNumberNetsVisible(bool visible)
        {
            chooseNumberNetsNud.Visible = visible;
        }

        /// <summary>
        /// UpdateVisibleState, which UpdateControls runs twice, rewrites the visibility of all six
        /// labels and combos, so visibility set here is overwritten by the next UpdateControls
        /// call.
        /// </summary>
        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetComboBoxNet3Visible(bool visible)
        {
            chooseTypeNet3Combo.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetComboBoxNet4Visible(bool visible)
        {
            chooseTypeNet4Combo.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetComboBoxNet5Visible(bool visible)
        {
            chooseTypeNet5Combo.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetComboBoxNet6Visible(bool visible)
        {
            chooseTypeNet6Combo.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetLabelChooseNumberNetsVisible(bool visible)
        {
            chooseNumberNetsLabel.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetLabelNetwork3Visible(bool visible)
        {
            chooseTypeNet3Label.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetLabelNetwork4Visible(bool visible)
        {
            chooseTypeNet4Label.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetLabelNetwork5Visible(bool visible)
        {
            chooseTypeNet5Label.Visible = visible;
        }

        [Browsable(false)]
        [System.ComponentModel.Category("NetworkChoice")]
        public void SetLabelNetwork6Visible(bool visible)
        {
            chooseTypeNet6Label.Visible = visible;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Shows the message next to the count up-down in the caller's ErrorProvider; an empty
        /// message clears it.
        /// </summary>
        public void SetError(string errorMessage, System.Windows.Forms.ErrorProvider errorProvider)
        {
            errorProvider.SetError(chooseNumberNetsNud, errorMessage);
        }

        public void UpdateControls(IDeviceIdentification plcIdentification, bool isClusterRedundantEnabled)
        {
            // Update what we want to show based on the Product Code our license has
            UpdateVisibleState();

            // Resets the default value after changing the PLC or cluster redundant.
            bool resetDefaultValue = ResetValueBeenSetOnPlcChanged(plcIdentification, isClusterRedundantEnabled);

            // The change check above must run before these assignments because it compares the
            // incoming values with the stored ones; after the assignments they would always match.
            IsClusterRedundantEnabled = isClusterRedundantEnabled;
            PlcIdentification = plcIdentification;
            // A null result keeps every row disabled in UpdateEnableState.
            CpuIdentification = CoDeSysDeviceHelper.GetCpuIdentificationByPlc(plcIdentification, isClusterRedundantEnabled);

            // Both calls run, but each acts only for its own NetName and only when
            // resetDefaultValue is true. Assigning a new Value also raises ValueChanged and,
            // through it, OnNumberNetsChanged.
            SetDefaultStartNumberOfProfibusOnRedundantProject(resetDefaultValue);
            SetDefaultStartNumberOfEthernetOnRedundantProject(resetDefaultValue);

            // Rebuilds the combos and raises ModulesNumberChange even when the count did not
            // change, so the new PLC settings always reach the choices.
            OnNumberNetsChanged(null, null);
            // The first UpdateVisibleState ran with the previous PLC; this second pass recomputes
            // visibility and Maximum from the new one.
            UpdateVisibleState();
        }

        #endregion

        #region private methods

        /// <summary>
        /// A row is enabled only when it lies within the chosen count, a CPU is known and its combo
        /// offers more than one entry. Example: with a count of 2 on an Ethernet target without
        /// redundancy or fail mode, rows 1 and 2 hold only SingleFailureDisable, so every row stays
        /// disabled.
        /// </summary>
        private void UpdateEnableState()
        {
            bool plcEnabled = CpuIdentification != null;

            for (int index = 0; index < _netCombos.Count; ++index)
            {
                _netLabels[index].Enabled = NetworkNumber > index && plcEnabled && _netCombos[index].Items.Count > 1;
                _netCombos[index].Enabled = NetworkNumber > index && plcEnabled && _netCombos[index].Items.Count > 1;

                // make blank default selected value
                if (_netCombos[index].Items.Count > 0 && index >= NetworkNumber)
                {
                    // Rows beyond the count go back to their first entry, which is Blank in
                    // Profibus and Ethernet mode. When this changes the index,
                    // SelectedIndexChanged re-enters this method through RaiseModulesNumberChange;
                    // the nested pass finds index 0 already set, so it does not recurse further.
                    _netCombos[index].SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The whole control hides when its network kind supports no extension interfaces. For a
        /// NetName that is neither kind, maxInterfaces stays 0: the control remains visible, but
        /// Maximum becomes 0 and every row is hidden.
        /// </summary>
        private void UpdateVisibleState()
        {
            bool visible = true;
            if ((NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.ProfibusNetwork && MaxProfibusExtensionInterfaces() == 0)
                 || (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork && MaxEthernetExtensionInterfaces() == 0))
            {
                visible = false;
            }

            Visible = visible;

            int maxInterfaces = 0;
            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.ProfibusNetwork)
                maxInterfaces = MaxProfibusExtensionInterfaces();

            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork)
                maxInterfaces = MaxEthernetExtensionInterfaces();

            // Example: Ethernet with max_interfaces 4 sets Maximum to 4 and shows rows 1 to 4. A
            // value of 9 is capped at 6, with all six rows shown.
            chooseNumberNetsNud.Maximum = (maxInterfaces < _netCombos.Count) ? maxInterfaces : _netCombos.Count;

            for (int index = 0; index < _netCombos.Count; ++index)
            {
                _netLabels[index].Visible = (maxInterfaces > index);
                _netCombos[index].Visible = (maxInterfaces > index);
            }
        }

        /// <summary>
        /// Handles ValueChanged and is also called directly by UpdateControls with null arguments,
        /// which it does not use.
        /// </summary>
        private void OnNumberNetsChanged(object sender, EventArgs e)
        {
            UpdateCombos();
            RaiseModulesNumberChange();
        }

        /// <summary>
        /// Rebuilds every row's entries from the current count and the target settings, then
        /// restores each row's previous choice when it is still offered.
        /// </summary>
        private void UpdateCombos()
        {
            int maxAmount = 0;
            bool hasFailMode = false;
            bool hasRedundancy = false;

            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork)
            {
                // maxAmount is the number of interfaces left after one per chosen network. A row
                // offers a redundant entry only when its zero-based index is below it. Example: a
                // maximum of 4 with a count of 3 gives maxAmount 1, so only row 1 can be
                // redundant; a count of 2 gives 2, so rows 1 and 2 can.
                maxAmount = MaxEthernetExtensionInterfaces() - (int)chooseNumberNetsNud.Value;
                hasFailMode = EthernetExtensionHasFailureMode();
                hasRedundancy = EthernetExtensionHasRedundancy();
            }
            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.ProfibusNetwork)
            {
                maxAmount = MaxProfibusExtensionInterfaces() - (int)chooseNumberNetsNud.Value;
                hasRedundancy = ProfibusExtensionHasRedundancy();
            }

            int activeAmountModules = (int)chooseNumberNetsNud.Value;
            for (int comboIndex = 0; comboIndex < _netCombos.Count; ++comboIndex)
            {
                var comboBox = _netCombos[comboIndex];
                // Captured before Items.Clear discards the selection, so the restore step below
                // can look for the same type.
                var selectedItem = comboBox.SelectedItem;

                if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.ProfibusNetwork)
                {
                    comboBox.Items.Clear();
                    // Rows past the count get only Blank, so GetValue reports Blank for them.
                    if (comboIndex > activeAmountModules - 1)
                    {
                        comboBox.Items.Add(new NetworkTypeEntry(NetworkType.Blank));
                    }
                    else
                    {
                        comboBox.Items.Add(new NetworkTypeEntry(NetworkType.Single));
                        // The redundant entry needs both target and license support and a spare
                        // interface according to maxAmount.
                        if (ProfibusExtensionHasRedundancy() && maxAmount > comboIndex)
                        {
                            comboBox.Items.Add(new NetworkTypeEntry(NetworkType.Redundant));
                        }
                    }
                }
                else
                {
                    comboBox.Items.Clear();
                    // This branch serves Ethernet and any other kind. For another kind, the Blank
                    // case never applies and both flags stay false, so every row holds just
                    // SingleFailureDisable.
                    if (comboIndex > activeAmountModules - 1 && NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork)
                    {
                        comboBox.Items.Add(new NetworkTypeEntry(NetworkType.Blank));
                    }
                    else
                    {
                        comboBox.Items.Add(new NetworkTypeEntry(NetworkType.SingleFailureDisable));
                        // The fail-enabled variants also require the cluster-redundancy flag
                        // stored by UpdateControls.
                        if (hasFailMode && IsClusterRedundantEnabled)
                        {
                            comboBox.Items.Add(new NetworkTypeEntry(NetworkType.SingleFailureEnable));
                        }
                        if (hasRedundancy && maxAmount > comboIndex)
                        {
                            comboBox.Items.Add(new NetworkTypeEntry(NetworkType.RedundantFailureDisable));
                            if (hasFailMode && IsClusterRedundantEnabled)
                            {
                                comboBox.Items.Add(new NetworkTypeEntry(NetworkType.RedundantFailureEnable));
                            }
                        }
                    }
                }

                // Check to keep selected index as before
                if (comboBox.Items.Count > 0)
                {
                    // Falls back to the first entry when nothing was selected or the previous type
                    // is no longer offered. Example: a row set to RedundantFailureDisable whose
                    // redundant entries disappear after the count grows drops to
                    // SingleFailureDisable.
                    int index = 0;

                    if (selectedItem != null)
                    {
                        NetworkTypeEntry selectedType = selectedItem as NetworkTypeEntry;

                        for (int itemIndex = 0; itemIndex < comboBox.Items.Count; itemIndex++)
                        {
                            NetworkTypeEntry item = comboBox.Items[itemIndex] as NetworkTypeEntry;

                            if (selectedType != null && item != null)
                            {
                                // Entries are compared by type value, because the old entry
                                // objects were discarded by Items.Clear and new ones were created.
                                if (item.Value.Equals(selectedType.Value))
                                {
                                    index = itemIndex;
                                    break;
                                }
                            }
                        }
                    }

                    comboBox.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Reads max_interfaces from the PLC's target settings. A null PLC, a missing setting or
        /// text that is not an integer all give 0, and unlike the Ethernet version this one does
        /// not check the license.
        /// </summary>
        private int MaxProfibusExtensionInterfaces()
        {
            object value = null;
            if ((PlcIdentification != null))
                value = DeviceData.TargetDevice.GetTargetSetting(PlcIdentification, "mastertool_configuration",
                    "profibus_extension_interface_config", "max_interfaces");

            // Substituting 0 keeps the ToString call below from running on null.
            value = (value != null) ? value : 0;

            int maxModules;
            if (!Int32.TryParse(value.ToString(), out maxModules))
                return 0;

            return maxModules;
        }

        /// <summary>
        /// Returns true only when the setting parses as the Boolean true and the license operation
        /// mode is not "Basic".
        /// </summary>
        private bool ProfibusExtensionHasRedundancy()
        {
            object value = null;
            if ((PlcIdentification != null))
                value = DeviceData.TargetDevice.GetTargetSetting(PlcIdentification, "mastertool_configuration",
                    "profibus_extension_interface_config", "has_redundancy");

            // The 0 fallback becomes "0", which Boolean.TryParse rejects, so a missing setting
            // reads as false; a setting stored as 1 also reads as false.
            value = (value != null) ? value : 0;

            string productCode = string.Empty;
            try
            {
                // A missing license object at any level leaves productCode null, which is not
                // "Basic". An InvalidOperationException while reading is treated the same as
                // having no code.
                productCode = Key.SoftwareInformation.Instance?.License?.ProductCode?.OperationMode;
            }
            catch (InvalidOperationException)
            {
                productCode = string.Empty;
            }

            if (productCode == "Basic")
                return false;

            bool hasRedundancy;
            if (!Boolean.TryParse(value.ToString(), out hasRedundancy))
                return false;

            return hasRedundancy;
        }

        /// <summary>
        /// A "Basic" license forces 0 before the setting is parsed, which also makes
        /// UpdateVisibleState hide the control in Ethernet mode.
        /// </summary>
        private int MaxEthernetExtensionInterfaces()
        {
            object value = null;
            if ((PlcIdentification != null))
                value = DeviceData.TargetDevice.GetTargetSetting(PlcIdentification, "mastertool_configuration",
                    "ethernet_extension_interface_config", "max_interfaces");

            value = (value != null) ? value : 0;

            int maxModules;
            string productCode = string.Empty;
            try
            {
                productCode = Key.SoftwareInformation.Instance?.License?.ProductCode?.OperationMode;
            }
            catch (InvalidOperationException)
            {
                productCode = string.Empty;
            }

            if (productCode == "Basic")
                return 0;

            if (!Int32.TryParse(value.ToString(), out maxModules))
                return 0;

            return maxModules;
        }

        /// <summary>
        /// Has no license check; a missing or non-Boolean setting reads as false, as in
        /// ProfibusExtensionHasRedundancy.
        /// </summary>
        private bool EthernetExtensionHasFailureMode()
        {
            object value = null;
            if ((PlcIdentification != null))
                value = DeviceData.TargetDevice.GetTargetSetting(PlcIdentification, "mastertool_configuration",
                    "ethernet_extension_interface_config", "has_fail_mode");

            value = (value != null) ? value : 0;

            bool hasFailMode;
            if (!Boolean.TryParse(value.ToString(), out hasFailMode))
                return false;

            return hasFailMode;
        }

        /// <summary>
        /// Same parsing as EthernetExtensionHasFailureMode, with no license check.
        /// </summary>
        private bool EthernetExtensionHasRedundancy()
        {
            object value = null;
            if ((PlcIdentification != null))
                value = DeviceData.TargetDevice.GetTargetSetting(PlcIdentification, "mastertool_configuration",
                    "ethernet_extension_interface_config", "has_redundancy");

            value = (value != null) ? value : 0;

            bool hasRedundancy;
            if (!Boolean.TryParse(value.ToString(), out hasRedundancy))
                return false;

            return hasRedundancy;
        }

        /// <summary>
        /// Shared by all six combos: each choice change raises ModulesNumberChange and refreshes
        /// the enable state.
        /// </summary>
        private void OnNetSelectedIndexChanged(object sender, EventArgs e)
        {
            RaiseModulesNumberChange();
        }

        /// <summary>
        /// Subscribers are notified before UpdateEnableState runs, so a handler sees the new
        /// selection but the old enable state.
        /// </summary>
        private void RaiseModulesNumberChange()
        {
            if (ModulesNumberChange != null)
                ModulesNumberChange(this, EventArgs.Empty);

            UpdateEnableState();
        }

        /// <summary>
        /// Prevent localization errors, default to zero if nothing is entered
        /// (empty is not available for decimal varibles)
        /// </summary>
        private void ChooseNumberNetsNud_Validating(object sender, CancelEventArgs e)
        {
            // The cast assumes the handler is attached only to a NumericUpDown, as the constructor
            // does.
            var control = (System.Windows.Forms.NumericUpDown)sender;
            if (string.IsNullOrEmpty(control.Text))
            {
                control.Text = "0";
            }
        }

        /// <summary>
        /// Acts only in Profibus mode and only when the PLC or the cluster flag changed. Maximum is
        /// raised to at least 1 first, because the up-down rejects a Value above Maximum and the
        /// previous PLC may have left it at 0.
        /// </summary>
        private void SetDefaultStartNumberOfProfibusOnRedundantProject(bool update)
        {
            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.ProfibusNetwork && update)
            {
                if (chooseNumberNetsNud.Maximum < 1)
                {
                    chooseNumberNetsNud.Maximum = 1;
                }

                // Only this exact PLC id with cluster redundancy starts at one network; every
                // other case starts at zero.
                if (PlcIdentification != null && PlcIdentification.Id == "1026 A030" && IsClusterRedundantEnabled)
                {
                    chooseNumberNetsNud.Value = 1;
                }
                else
                {
                    chooseNumberNetsNud.Value = 0;
                }
            }
        }

        /// <summary>
        /// Resets the count to zero in Ethernet mode after a PLC or cluster change.
        /// </summary>
        private void SetDefaultStartNumberOfEthernetOnRedundantProject(bool update)
        {
            if (NetName == Evsatro.Forms.Wizard.NetworkChoices.NetworkName.EthNetwork && update)
            {
                chooseNumberNetsNud.Value = 0;
            }
        }

        /// <summary>
        /// Compares the identifications by reference, since == on an interface type does that, so a
        /// new object for the same PLC still counts as a change. It must run before UpdateControls
        /// stores the new values.
        /// </summary>
        private bool ResetValueBeenSetOnPlcChanged(IDeviceIdentification plcIdentification, bool isClusterRedundantEnabled)
        {
            if (PlcIdentification != plcIdentification || IsClusterRedundantEnabled != isClusterRedundantEnabled)
                return true;

            // dont reset it, we have not changed anything
            return false;
        }
        
        #endregion
    
        #region private types

        /// <summary>
        /// Combo item that wraps one NetworkType. The combo shows its ToString text, so each type
        /// appears as its localized string.
        /// </summary>
        private class NetworkTypeEntry
        {
            private NetworkType _value;

            public NetworkTypeEntry( NetworkType value )
            {
                _value = value;
            }

            public NetworkType Value
            {
                get { return _value; }
            }

            /// <summary>
            /// Assumes every item is a NetworkTypeEntry, as UpdateCombos ensures; with no selection
            /// it reports Blank.
            /// </summary>
            public static NetworkType GetValue(System.Windows.Forms.ComboBox combo)
            {
                var network = (NetworkTypeEntry)combo.SelectedItem;
                if (network != null)
                    return network.Value;
                else
                    return NetworkType.Blank;
            }

            /// <summary>
            /// Selects the first entry with the matching type; when none matches, the current
            /// selection stays as it was.
            /// </summary>
            public static void SetValue(NetworkType value, System.Windows.Forms.ComboBox combobox)
            {
                for (int index = 0; index < combobox.Items?.Count; ++index)
                {
                    if ((combobox.Items[index] as NetworkTypeEntry).Value == value)
                    {
                        combobox.SelectedIndex = index;
                        return;
                    }
                }
            }

            /// <summary>
            /// Any NetworkType not listed here throws InvalidOperationException, so a new type
            /// value needs a case here before UpdateCombos can add it.
            /// </summary>
            public override string ToString()
            {
                switch ( _value )
                {
                    case NetworkType.Single:
	                    return Strings.NetworkType_Single;
                    case NetworkType.SingleFailureDisable:
	                    return Strings.NetworkType_SingleFailureDisable;
                    case NetworkType.SingleFailureEnable:
	                    return Strings.NetworkType_SingleFailureEnable;
                    case NetworkType.Redundant:
	                    return Strings.NetworkType_Redundant;
                    case NetworkType.RedundantFailureDisable:
	                    return Strings.NetworkType_RedundantFailureDisable;
                    case NetworkType.RedundantFailureEnable:
	                    return Strings.NetworkType_RedundantFailureEnable;
                    case NetworkType.Blank:
	                    return Strings.NetworkType_Blank;
                    default:
	                    throw new InvalidOperationException( "Unkown type." );
                }
            }
        }

        #endregion
        
        #region private fields

        /// <summary>
        /// Row labels, kept in the same order as _netCombos; both lists are null in design mode.
        /// </summary>
        List<System.Windows.Forms.Label> _netLabels;

        List<System.Windows.Forms.ComboBox> _netCombos;

        #endregion
    }
}
