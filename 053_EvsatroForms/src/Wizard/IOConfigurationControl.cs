/*
 * Provides a wizard page where the user enters how many I/O points each module type of the
 * selected family should supply, and turns those numbers into a simulated rack layout. Point
 * counts become module counts by rounding up, with CPU-integrated digital points used first and a
 * special split for counter modules. The modules are then placed slot by slot, tracking the first
 * free slot and the remaining current. When a rack is full or short of current, a new rack with
 * power supply and optional bus expansion modules is opened. The result drives the count labels
 * and the error checks that HasError reports to the wizard. PlcIdentification and
 * CpuIdentification rebuild the family combo and spinners, and UpdateControlsState must run before
 * AddModules so the starting slot and supply are captured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.DeviceObject;
using Key;
using NetExtensions;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.Forms.BaseForms.Wizard;
using Evsatro.Forms.Controls;
using Evsatro.Resources;
using Evsatro.Utilities;
using DeviceIdentificationEqualityComparer = CodeObject.DeviceIdentificationEqualityComparer;
using static Evsatro.Forms.AP;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Acts as a wizard page through IWizardPage, which reads HasError and IsHiddenPage. The host
    /// supplies the hardware context (PLC, CPU, power supply, rack and redundancy flags) through
    /// the IHardwareConfig properties.
    /// </summary>
    public class IOConfigurationControl : UserControl, IWizardPage, IHardwareConfig
    {
        /// <summary>
        /// Joins a cable name and its description as "name - description" for the cable combo text.
        /// </summary>
        private const string CableComboFormat = "{0} - {1}";
        /// <summary>
        /// Point total allowed in "Basic" mode. The check is strictly greater than, so exactly 2048
        /// points passes.
        /// </summary>
        private const int BasicVersionTotalIOPoints = 2048;
        private readonly WizardFeatures _features = new WizardFeatures();
        private readonly DeviceIdentificationEqualityComparer identificationComparer = new DeviceIdentificationEqualityComparer();
        /// <summary>
        /// Maps the cable combo's display text to the code string returned by ExpansionCableType.
        /// Add throws on a duplicate key, so two cable texts resolving to the same string would
        /// make the constructor fail.
        /// </summary>
        private Dictionary<string, string> _cableTypes = new Dictionary<string, string>();
        /// <summary>
        /// Recomputed by each UpdateQuantityLabels pass and exposed through HasError unless the
        /// page is hidden.
        /// </summary>
        private bool _hasError;
        /// <summary>
        /// First free slot of the first rack, captured by UpdateControlsState. Each simulation run
        /// starts placing modules here.
        /// </summary>
        private int _initialSlot;
        /// <summary>
        /// Current left in the first rack after its installed devices. It is refreshed by
        /// UpdateControlsState and UpdateNumericUpDowns and copied, never changed, by
        /// GenerateModules.
        /// </summary>
        private int _currentSupply;
        private IDeviceIdentification _cpuIdentification;
        private IDeviceDescription _cpuDevDesc;
        /// <summary>
        /// Visible spinners in layout order. Entry i holds the point count for ModuleInfos[i], so
        /// both must stay aligned; UpdateNumericUpDowns rebuilds it.
        /// </summary>
        private List<NumericUpDown> _controls = new List<NumericUpDown>();
        private string _expansionCableType;
        /// <summary>
        /// Rack count from the last simulation. VerifyCableTypeCombo reads it after
        /// UpdateQuantityLabels has set it.
        /// </summary>
        private int _racksQuantity;
        /// <summary>
        /// Created on the first read of PowerSupplyInformations and reused afterwards.
        /// </summary>
        private ModuleInformations _powerSupplyInformation;
        /// <summary>
        /// Created on the first read of BusExpensionInformations and reused afterwards.
        /// </summary>
        private ModuleInformations _busExpansionInformation;
        /// <summary>
        /// Changed only through UpdatePlcIdentification, which skips identical values.
        /// </summary>
        private IDeviceIdentification plcIdentification;

        private IContainer components;
        private TableLayoutPanel mainLayout;
        private Label lblInfoIoConfig;
        private Label lblTextOfModules;
        private Label lblQttOfModules;
        private Label lblQttOfRacks;
        private Label lblTextOfRacks;
        private ErrorProvider errorProvider;
        private Label expansionCableType;
        private ComboBox cableTypeCombo;
        private ComboBox familyCombo;
        private Label lblFamily;
        private Label Module1;
        private Label Module2;
        private Label Module3;
        private Label Module4;
        private Label Module5;
        private Label Module6;
        private Label Module7;
        private NumericUpDownExtended numericUpDown1;
        private NumericUpDownExtended numericUpDown2;
        private NumericUpDownExtended numericUpDown3;
        private NumericUpDownExtended numericUpDown4;
        private NumericUpDownExtended numericUpDown5;
        private NumericUpDownExtended numericUpDown6;
        private NumericUpDownExtended numericUpDown7;
        private Label lblTextOfIntegratedDigitalInputs;
        private Label lblQttOfIntegratedDigitalInputs;
        private Label lblTextOfIntegratedDigitalOutputs;
        private Label lblQttOfIntegratedDigitalOutputs;

        public IOConfigurationControl()
        {
            // Builds the designer layout first, so the combos exist before they are filled below.
            InitializeComponent();

            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                // In the designer only the layout is built; the cable list and combo stay empty.
                return;
            }

            // fill list
            _cableTypes.Add(Strings.NotConnected, "0");
            // Invariant culture keeps the combined text independent of the UI culture, so the
            // dictionary key matches the combo item text exactly.
            _cableTypes.Add(string.Format(CultureInfo.InvariantCulture, CableComboFormat, Strings.NX9202_Name, Strings.NX9202_Description), "1");
            _cableTypes.Add(string.Format(CultureInfo.InvariantCulture, CableComboFormat, Strings.NX9205_Name, Strings.NX9205_Description), "2");
            _cableTypes.Add(string.Format(CultureInfo.InvariantCulture, CableComboFormat, Strings.NX9210_Name, Strings.NX9210_Description), "3");
            _cableTypes.Add(Strings.CustomCable_Name, "4");

            // fill combo box
            foreach (KeyValuePair<string, string> nameValue in _cableTypes)
            {
                // Items are added in dictionary order, so the combo text read later in
                // OnExpansionCableTypeChanged is one of the dictionary keys.
                cableTypeCombo.Items.Add(nameValue.Key);
            }

            // Moving the selection from -1 to 0 raises SelectedIndexChanged, which runs
            // OnExpansionCableTypeChanged. At this point RackDeviceBase is still null, so
            // UpdateQuantityLabels computes nothing.
            cableTypeCombo.SelectedIndex = 0;

            // The family selector stays hidden until UpdateFamily finds more than one family.
            lblFamily.Visible = false;
            familyCombo.Visible = false;

            // initialize the ExpansionCableType with the value displayed at the combo box
            ExpansionCableType = cableTypeCombo.SelectedIndex.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Raised after the cable selection is stored and before the labels are recomputed.
        /// </summary>
        public event EventHandler ExpansionCableTypeSelectedChanged;

        /// <summary>
        /// Forwarded from every spinner, with the spinner as sender. The control itself does not
        /// recompute here; recalculation is left to subscribers.
        /// </summary>
        public event EventHandler NumberOfIOPointsWasChanged;

        /// <summary>
        /// A new Guid instance is built on every read; all instances are equal.
        /// </summary>
        public static Guid WizardPageId => new Guid("{12271840-81FE-42bc-B311-E02B8DFD8E4C}");

        #region IWizardPage Members

        /// <summary>
        /// While true, HasError reports false, ExpansionCableType falls back to the first cable
        /// code, and UpdateDoubleSlotModulesLimit does nothing.
        /// </summary>
        public bool IsHiddenPage
        {
            get;
            set;
        }

        public bool HasError
        {
            get
            {
                // A hidden page never blocks the wizard's navigation, whatever the last validation
                // found.
                if (IsHiddenPage)
                {
                    return false;
                }

                return _hasError;
            }
        }

        /// <summary>
        /// The page is never treated as empty.
        /// </summary>
        public bool IsPageEmpty => false;

        #endregion

        /// <summary>
        /// Empty while no family is selected. Otherwise it lists one entry per module of the
        /// selected family, in the same order as the spinners and labels.
        /// </summary>
        public IList<ModuleInformations> ModuleInfos => SelectedModuleFamily?.IoModules ?? Array.Empty<ModuleInformations>();

        public IDeviceIdentification PlcIdentification
        {
            get => plcIdentification;
            // Setting an equal identification does nothing; a different one refills the family
            // combo and the spinners.
            set => UpdatePlcIdentification(value);
        }

        public IDeviceIdentification CpuIdentification
        {
            get => _cpuIdentification;
            // A null value keeps the previous _cpuDevDesc, but the spinners are still rebuilt from
            // it. Their maxima depend on the CPU's module limit.
            set
            {
                _cpuIdentification = value;
                if (_cpuIdentification != null)
                {
                    // Cached because the limit, integrated I/O and current properties all read
                    // this description.
                    _cpuDevDesc = CodeObject.Devicer.GetDeviceDescription(_cpuIdentification);
                }

                // Resets every spinner value to zero and recomputes each maximum from the new CPU
                // limit.
                UpdateNumericUpDowns();
            }
        }

        /// <summary>
        /// Must be set before a new rack is simulated, because PowerSupplyInformations and
        /// PowerSupplyCurrentSupply read its Id.
        /// </summary>
        public IDeviceIdentification PowerSupplyIdentification { get; set; }

        public bool IsCpuRedundancyEnabled { get; set; }

        public bool IsCpuWithInternalPowerSupply { get; set; }

        public bool IsPowerSupplyRedundancyEnabled { get; set; }

        public bool IsBusExpansionRedundancyEnabled { get; set; }

        public RackBase RackDeviceBase { get; set; }

        public RackDataBase RackDeviceDataBase { get; set; }

        /// <summary>
        /// Returns the code string mapped from the selected cable text, for example "0" for the
        /// first entry.
        /// </summary>
        public string ExpansionCableType
        {
            // Hidden or without expansion support, this returns the code of the first combo item
            // from _cableTypes.
            get => IsHiddenPage || !HasBusExpansionSupport ? _cableTypes[cableTypeCombo.Items[0].ToString()] : _expansionCableType;

            // Only the constructor and the combo handler write it.
            private set => _expansionCableType = value;
        }

        /// <summary>
        /// Module limit taken from the CPU description. It bounds the module count error and each
        /// spinner's maximum (limit times points per module).
        /// </summary>
        private int LimitOfIOModules => CoDeSysDeviceHelper.GetLimitOfIOModules(_cpuDevDesc);

        /// <summary>
        /// Yields 0 without a rack base, 1 when the rack has no bus expansion support, and
        /// otherwise the PLC's feature limit. UpdateQuantityLabels only compares it when a rack
        /// base exists, so the 0 case never produces a rack error.
        /// </summary>
        private int MaxRackLimit => RackDeviceBase != null ? RackDeviceBase.HasBusExpansionSupport ? _features.GetMaximumRacksToPlc(PlcIdentification) : 1 : 0;

        /// <summary>
        /// Return the total current supply that is avalible to plugO new modules in first rack
        /// </summary>
        private int FirstRackTotalCurrentSupply
        {
            get
            {
                // Starts from the CPU's draw, which RackCurrentConsumption returns as a negative
                // number. For example, a -500 start, a supply adding 3000 and a module taking 100
                // leave 2400.
                int totalSupply = RackCurrentConsumption;

                int numberOfTakenSlots = 0;
                // Walks every slot of the first rack in order, counting each installed device
                // once.
                foreach (var item in RackController.Racks[0])
                {
                    // A device spanning several slots is counted at its first slot; the following
                    // slots are skipped by this countdown.
                    if (numberOfTakenSlots > 0)
                    {
                        numberOfTakenSlots--;
                    }
                    else
                    {
                        if (item != null)
                        {
                            int family = item.Type;
                            string id = item.Id;
                            // The bare CPU slot is looked up under the selected CPU's
                            // identification instead of its own entry.
                            if (item.Type == DeviceType.BareCoDeSysCPU)
                            {
                                family = DeviceType.AmbiesModule;
                                id = CpuIdentification?.Id;
                            }

                            var itemDesc = CoDeSysDeviceHelper.GetNewestDeviceDescription(family, id);
                            if (itemDesc != null)
                            {
                                foreach (IConnector connector in itemDesc.Connectors)
                                {
                                    var parameterSet = connector.HostParameterSet;
                                    var numberOfSlotTakenParam = ParameterHelper.GetConnectorParameter(ParameterIDs.NumberOfSlotsTaken, connector);

                                    if (numberOfSlotTakenParam != null)
                                    {
                                        // Stores slots-taken minus one as the number of following
                                        // slots to skip. A 2-slot device skips one slot; an
                                        // unparsable value skips none.
                                        numberOfTakenSlots = int.TryParse(numberOfSlotTakenParam.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out numberOfTakenSlots) ? numberOfTakenSlots - 1 : 0;
                                    }

                                    // Only connectors carrying both a supply current and a
                                    // slots-taken parameter contribute current.
                                    if (parameterSet.Contains(ParameterIDs.SupplyCurrent) && parameterSet.Contains(ParameterIDs.NumberOfSlotsTaken))
                                    {
                                        DeviceBase deviceBase = Evsatro.Devices.DeviceBuilder.FindDeviceById(itemDesc.DeviceIdentification.Id);
                                        bool isPowerSupply = typeof(IPowerSupply).IsAssignableFrom(deviceBase.DeviceDataType);
                                        // A power supply that also declares a consumption
                                        // parameter takes that value instead of its supply
                                        // current.
                                        var hasRedundancy = isPowerSupply && parameterSet.Contains(ParameterIDs.CurrentConsumption);

                                        IParameter currentParameter = null;
                                        //Devices that do not follow the NJ logic
                                        if (ParameterHelper.GetConnectorParameter(ParameterIDs.AmbiesPowerModuleType, connector) != null)
                                        {
                                            // Connectors with the power module type parameter use
                                            // it only while the first family is selected; with
                                            // other families they fall back to the supply current.
                                            currentParameter = familyCombo.SelectedIndex == 0 ? ParameterHelper.GetConnectorParameter(ParameterIDs.AmbiesPowerModuleType, connector) : ParameterHelper.GetConnectorParameter(ParameterIDs.SupplyCurrent, connector);
                                        }
                                        else
                                        {
                                            currentParameter = hasRedundancy ? ParameterHelper.GetConnectorParameter(ParameterIDs.CurrentConsumption, connector) : ParameterHelper.GetConnectorParameter(ParameterIDs.SupplyCurrent, connector);
                                        }

                                        if (currentParameter != null && int.TryParse(currentParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int current))
                                        {
                                            // Power supplies add their value and every other
                                            // device subtracts it. The break stops at the first
                                            // connector that yields a number, so a device is
                                            // counted at most once.
                                            totalSupply += isPowerSupply ? current : -current;
                                            break;
                                        } 
                                    }
                                }
                            }
                        }
                    }

                }

                return totalSupply;
            }
        }

        /// <summary>
        /// Get the available supply in PowerSupply.
        /// </summary>
        private int PowerSupplyCurrentSupply
        {
            get
            {
                // Dereferences PowerSupplyIdentification, so it must be set before this is read.
                IConnector busConnector = ParameterHelper.GetMasterToolConnector(CoDeSysDeviceHelper.GetNewestDeviceDescription(DeviceType.AmbiesModule, PowerSupplyIdentification.Id));

                if (busConnector != null)
                {
                    // The consumption parameter is preferred, with the supply current used when it
                    // is absent. A missing connector, missing parameter or unparsable value gives
                    // 0.
                    IParameter connectorParameter = ParameterHelper.GetConnectorParameter(ParameterIDs.CurrentConsumption, busConnector);
                    if (connectorParameter == null)
                    {
                        connectorParameter = ParameterHelper.GetConnectorParameter(ParameterIDs.SupplyCurrent, busConnector);
                    }
                    if (connectorParameter != null)
                    {
                        return !int.TryParse(connectorParameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? 0 : result;
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// returns the first rack's cpu required supply to work
        /// </summary>
        private int RackCurrentConsumption
        {
            get
            {
                // Searches the CPU's supply-current parameter for the custom item that matches the
                // current rack type, and returns that item's value negated as a draw. It returns 0
                // when there is no CPU description, no rack, no match or no parsable value.
                if (_cpuDevDesc != null)
                {
                    foreach (IConnector connector in _cpuDevDesc.Connectors)
                    {
                        IParameter connectorParameter = ParameterHelper.GetConnectorParameter(ParameterIDs.SupplyCurrent, connector);
                        if (connectorParameter != null)
                        {
                            for (int i = 0; i < connectorParameter.CustomItems.Count; i++)
                            {
                                // The item name is upper-cased before the case-sensitive Contains,
                                // so the rack class name must contain the name in capitals. The
                                // first matching item wins.
                                if (RackDeviceBase != null && RackDeviceBase.GetType().Name.Contains(connectorParameter.CustomItems[i].Name.ToUpper(CultureInfo.InvariantCulture)))
                                {
                                    return int.TryParse(CoDeSysDeviceHelper.GetVarTypeName(connectorParameter, i), NumberStyles.Integer, CultureInfo.InvariantCulture, out int current) ? -current : 0;
                                }
                            }
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Built from PowerSupplyIdentification on first use; see the field above.
        /// </summary>
        private ModuleInformations PowerSupplyInformations => _powerSupplyInformation ?? (_powerSupplyInformation = new ModuleInformations(PowerSupplyIdentification.Id));

        /// <summary>
        /// Describes the bus expansion module used to close racks: its slot width and current draw
        /// shape the reservations in GenerateModules.
        /// </summary>
        private ModuleInformations BusExpensionInformations => _busExpansionInformation ?? (_busExpansionInformation = new ModuleInformations(NX4000.DeviceIdentificationId));

        /// <summary>
        /// True only when a rack base exists, the rack supports bus expansion and the PLC's
        /// features allow it.
        /// </summary>
        private bool HasBusExpansionSupport => RackDeviceBase != null && RackDeviceBase.HasBusExpansionSupport && _features.HasBusExpansionSupport(PlcIdentification);

        private bool NeedBusExpansion => OemWizard.GetNeedBusExpansion(plcIdentification);

        private bool HasFreeSlotsForExpansion
        {
            get
            {
                // Without a bus expansion need, the slots are always treated as free.
                if (NeedBusExpansion)
                {
                    var rack = RackController.Racks[0];
                    var rackSize = rack.Length;
                    //If we have bus expansion support let jus check if the first expansion models are not free
                    var expansionsToCheckFromStart = IsBusExpansionRedundancyEnabled ? 4 : 2;
                    for (var i = 1; i < expansionsToCheckFromStart; i++)
                    {
                        (bool isSlotEmpty, bool isExpansion) = IsSlotEmpty(rack[rackSize - i]);
                        // A slot passes when it is empty or already holds a bus expansion module;
                        // anything else blocks expansion.
                        if (!isSlotEmpty && !isExpansion)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// Set by each GenerateModules run when the total demand of all modules exceeds the first
        /// rack's spare current.
        /// </summary>
        private bool HasOverCurrent { get; set; } = false;

        private bool HasIntegratedIo => CoDeSysDeviceHelper.HasIntegratedIo(_cpuDevDesc);

        private int NumberOfIntegratedDigitalInputs => CoDeSysDeviceHelper.NumberOfIntegratedDigitalInputs(_cpuDevDesc);

        private int NumberOfIntegratedDigitalOutputs => CoDeSysDeviceHelper.NumberOfIntegratedDigitalOutputs(_cpuDevDesc);

        /// <summary>
        /// Null while the family combo has no selection, for example before UpdateFamily has found
        /// any family.
        /// </summary>
        private ModuleFamilyEntry SelectedModuleFamily => familyCombo.SelectedItem as ModuleFamilyEntry;

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            // save initial free slot
            _initialSlot = RackController.CurrentSlot;

            // save total suppply available after cpu is plugged
            _currentSupply = FirstRackTotalCurrentSupply;

            // Runs the simulation, refreshes labels and errors, and returns the modules that would
            // be placed.
            var wizardModules = UpdateQuantityLabels();

            var wizardModulesData = new Dictionary<string, ModuleInformations>();

            foreach (var module in wizardModules)
            {
                var key = module.DeviceDescription.DeviceIdentification.Id;
                // One ModuleInformations is built per distinct device id and reused for every slot
                // that holds that device.
                if (!wizardModulesData.ContainsKey(key))
                {
                    wizardModulesData.Add(key, new ModuleInformations(key));
                }

                // Passes each simulated module's slot to RackController so that slot is recorded
                // as used.
                RackController.SetUsedSpecificSlot(wizardModulesData[key], module.Slot);
            }

            // false because we are testing the conditions to not use it, if false is because we want to use it.
            if (!HasBusExpansionSupport)
            {
                // hide bus expansion combo
                expansionCableType.Visible = false;
                // Without bus expansion support the cable choice is hidden and disabled. A
                // disabled combo also suppresses the cable error in VerifyCableTypeCombo.
                cableTypeCombo.Visible = false;
                cableTypeCombo.Enabled = false;
            }
            else
            {
                // show bus expansion combo
                expansionCableType.Visible = true;
                cableTypeCombo.Visible = true;
                cableTypeCombo.Enabled = true;
            }

            // The integrated I/O rows are shown only for CPUs that have integrated I/O.
            var hasIntegratedIo = HasIntegratedIo;
            lblTextOfIntegratedDigitalInputs.Visible = hasIntegratedIo;
            lblTextOfIntegratedDigitalOutputs.Visible = hasIntegratedIo;
            lblQttOfIntegratedDigitalInputs.Visible = hasIntegratedIo;
            lblQttOfIntegratedDigitalOutputs.Visible = hasIntegratedIo;

            // Runs after generation. Lowering a spinner's Maximum below its value clamps the
            // value, and the resulting ValueChanged is forwarded through
            // NumberOfIOPointsWasChanged.
            UpdateDoubleSlotModulesLimit();
        }

        public void AddModules(List<WizardModule> newModules)
        {
            // Appends the generated modules to the caller's list and discards the counts. It uses
            // the slot and supply captured by the last UpdateControlsState, and also updates
            // HasOverCurrent.
            GenerateModules(newModules, out var maxSlotCount, out var ioModulesQuantity, out var integratedDigitalInputsQuantity, out var integratedDigitalOutputsQuantity);
        }

        private void UpdatePlcIdentification(IDeviceIdentification plcIdentification)
        {
            // Unchanged identifications are ignored, so the spinner values entered by the user
            // survive.
            if (identificationComparer.Equals(this.plcIdentification, plcIdentification))
            {
                return;
            }

            this.plcIdentification = plcIdentification;
            // Selecting the first family raises the combo event, which already rebuilds the
            // spinners; the following call rebuilds them once more.
            UpdateFamily();
            UpdateNumericUpDowns();
        }

        private void UpdateFamily()
        {
            try
            {
                // Layout is suspended while items change, and the finally block resumes it even if
                // the family lookup throws.
                SuspendLayout();

                lblFamily.Visible = false;
                familyCombo.Visible = false;
                familyCombo.Items.Clear();

                foreach (var moduleFamily in Deps.IoConfigurationManager.GetIoConfigurationModuleFamilies(PlcIdentification))
                {
                    var item = new ModuleFamilyEntry(moduleFamily);
                    familyCombo.Items.Add(item);
                }

                // The first family is always selected when any exist, so SelectedModuleFamily is
                // non-null afterwards.
                if (familyCombo.Items.Count > 0)
                {
                    familyCombo.SelectedIndex = 0;
                }

                // A single family is selected silently; the selector appears only when there is a
                // real choice.
                if (familyCombo.Items.Count > 1)
                {
                    lblFamily.Visible = true;
                    familyCombo.Visible = true;
                }
            }
            finally
            {
                ResumeLayout();
            }
        }

        private static int CalculateModules(int selectedNumberOfPoints, int numberOfPoints)
        {
            // Divides with rounding up, for example 20 points at 16 per module gives 1 remainder
            // 4, so 2 modules. Zero points give 0, and numberOfPoints must be positive.
            var qttOfModules = Math.DivRem(selectedNumberOfPoints, numberOfPoints, out var remainder);
            if (remainder > 0)
            {
                qttOfModules++;
            }
            return qttOfModules;
        }

        private static int CalculateModules(int selectedNumberOfPoints, int numberOfPoints, int numberOfIntegratedPoints, out int integratedPoints)
        {
            // Integrated points are used before any module is counted. With 20 requested, 16
            // integrated and 16 per module, 4 remain: 16 integrated points and 1 module. With 10
            // requested, all 10 are integrated and no module is needed.
            var remainingPoints = selectedNumberOfPoints - numberOfIntegratedPoints;
            if (remainingPoints > 0)
            {
                integratedPoints = numberOfIntegratedPoints;
                return CalculateModules(remainingPoints, numberOfPoints);
            }
            else
            {
                integratedPoints = selectedNumberOfPoints;
                return 0;
            }
        }

        /// <summary>
        /// Add the needed modules for IO configuration
        /// </summary>
        private void GenerateModules(List<WizardModule> newModules, out int racksQuantity, out int ioModulesQuantity, out int integratedDigitalInputsQuantity, out int integratedDigitalOutputsQuantity)
        {
            // Only these two digital input module ids draw first on the CPU's integrated inputs,
            // compared case-insensitively.
            bool IsDigitalInputModule(string deviceId) =>
                deviceId.Equals(NX1001.DeviceIdentificationId, StringComparison.InvariantCultureIgnoreCase)
                || deviceId.Equals(NJ1001.DeviceIdentificationId, StringComparison.InvariantCultureIgnoreCase);

            // Only these two transistor output module ids draw first on the CPU's integrated
            // outputs.
            bool IsTransistorDigitalOutputModule(string deviceId) =>
                deviceId.Equals(NX2001.DeviceIdentificationId, StringComparison.InvariantCultureIgnoreCase)
                || deviceId.Equals(NJ2001.DeviceIdentificationId, StringComparison.InvariantCultureIgnoreCase);

            // save the total of enabled modules for later calculations
            var numberOfSelectedModules = new int[ModuleInfos.Count];
            // Sum of slots needed by all modules still to be placed. GenerateModules lowers it as
            // modules land and compares it with the room left to decide when to reserve expansion
            // slots.
            var totalSlotsCount = 0;
            var totalCurrentConsumption = 0;

            // The first rack always counts. Each new rack opened during placement adds one.
            racksQuantity = 1;
            ioModulesQuantity = 0;
            integratedDigitalInputsQuantity = 0;
            integratedDigitalOutputsQuantity = 0;

            var hasIntegratedIo = HasIntegratedIo;

            // Indexes _controls and ModuleInfos with the same idx, which relies on
            // UpdateNumericUpDowns keeping them aligned.
            for (var idx = 0; idx < _controls.Count; idx++)
            {
                // Every module except the two-channel counter is rounded up from its points
                // directly.
                if (ModuleInfos[idx].DeviceIdentification.Id != NJ6010.DeviceIdentificationId)
                {
                    // IO or AIO module
                    if (hasIntegratedIo && IsDigitalInputModule(ModuleInfos[idx].DeviceIdentification.Id))
                    {
                        numberOfSelectedModules[idx] = CalculateModules((int) _controls[idx].Value, ModuleInfos[idx].NumberOfIOPoints, NumberOfIntegratedDigitalInputs, out integratedDigitalInputsQuantity);
                    }
                    else if (hasIntegratedIo && IsTransistorDigitalOutputModule(ModuleInfos[idx].DeviceIdentification.Id))
                    {
                        numberOfSelectedModules[idx] = CalculateModules((int) _controls[idx].Value, ModuleInfos[idx].NumberOfIOPoints, NumberOfIntegratedDigitalOutputs, out integratedDigitalOutputsQuantity);
                    }
                    else
                    {
                        numberOfSelectedModules[idx] = CalculateModules((int) _controls[idx].Value, ModuleInfos[idx].NumberOfIOPoints);
                    }
                }
                else
                {
                    // Counter 2CH module
                    var rest = (int) _controls[idx].Value % ModuleInfos[idx].NumberOfIOPoints;
                    // For the two-channel counter, a remainder of 1 to 4 points goes to
                    // single-channel NJ6011 modules. For example, with 8 points per module, 19
                    // points give rest 3: 16 points (2 modules) here and 3 points for NJ6011. With
                    // 22 points, rest 6 rounds up to 3 modules.
                    if (rest > 4 || rest == 0) //Restart slot ou new module
                    {
                        if (rest == 0 && (int) _controls[idx].Value == 0)
                        {
                            // A zero request adds no modules and leaves this entry at 0.
                            continue;
                        }

                        numberOfSelectedModules[idx] = CalculateModules((int) _controls[idx].Value, ModuleInfos[idx].NumberOfIOPoints);
                    }
                    else //Continue with another counter 1ch module
                    {
                        numberOfSelectedModules[idx] = CalculateModules((int) _controls[idx].Value - rest, ModuleInfos[idx].NumberOfIOPoints);
                        // The single-channel counts are totalled here directly, since the
                        // remainder belongs to the NJ6011 entry rather than to idx.
                        for (var i = 0; i < ModuleInfos.Count; i++)
                        {
                            if (ModuleInfos[i].DeviceIdentification.Id == NJ6011.DeviceIdentificationId)
                            {
                                numberOfSelectedModules[i] = CalculateModules(rest, ModuleInfos[i].NumberOfIOPoints);
                                ioModulesQuantity += numberOfSelectedModules[i];
                                totalSlotsCount += numberOfSelectedModules[i] * ModuleInfos[i].NumberOfModuleSlots;
                                totalCurrentConsumption += ModuleInfos[i].CurrentConsuption * numberOfSelectedModules[i];
                            }
                        }
                    }
                }

                // Accumulates the module count, the slots taken and the current drawn for the
                // whole configuration.
                ioModulesQuantity += numberOfSelectedModules[idx];
                totalSlotsCount += numberOfSelectedModules[idx] * ModuleInfos[idx].NumberOfModuleSlots;
                totalCurrentConsumption += ModuleInfos[idx].CurrentConsuption * numberOfSelectedModules[idx];
            }

            if (totalSlotsCount < 0)
            {
                return;
            }

            // Copies are used so every run starts from the same captured slot and supply and does
            // not alter the snapshot.
            var currentSlot = _initialSlot;
            var currentSupply = _currentSupply;
            var freeSimpleSlots = new List<FreeSlot>();

            // Compares the whole demand with the first rack's spare current only.
            HasOverCurrent = currentSupply - totalCurrentConsumption < 0;

            // Passed as the "insert bus expansions" flag, so an over-current configuration
            // reserves expansion slots from the very first rack.
            var sendWarningMessage = HasOverCurrent;

            // Places module types in family order. They share the free-slot list, remaining slot
            // total, supply and current slot, so later types continue where earlier ones stopped.
            for (var idx = 0; idx < ModuleInfos.Count; idx++)
            {
                racksQuantity += GenerateModules(newModules, ModuleInfos[idx], numberOfSelectedModules[idx],
                    freeSimpleSlots, ref totalSlotsCount, ref currentSupply, ref currentSlot, ref sendWarningMessage);
            }
        }

        /// <summary>
        /// Add the needed modules of IOManager
        /// </summary>
        /// <param name="newModules"> List of WizardModule that contains used Devices on Rack, if Shapes Need be added</param>
        /// <param name="ioInformations">IOModule That is used to count how many cards are needed</param>
        /// <param name="qttOfModules"> Quantity of modules to add</param>
        /// <param name="freeSimpleSlots"> List of FreeSlot that contains free device slots</param>
        /// <param name="totalSlotsCount"> Total number of free slots in wizard modules</param>
        /// <param name="currentSupply"> total number of power supply available</param>
        /// <param name="currentSlot"> rack first free slot</param>
        /// <returns> Number of Racks needed</returns>
        private int GenerateModules(List<WizardModule> newModules, ModuleInformations ioInformations, int qttOfModules, List<FreeSlot> freeSimpleSlots,
            ref int totalSlotsCount, ref int currentSupply, ref int currentSlot, ref bool needInserdBusExpansionsToEndRack)
        {
            // Counts racks opened while placing this module type. Each pass of the loop below
            // either fills a recorded gap, places the module at the current slot, or opens a new
            // rack.
            var qttOfModuleAdd = 0;
            if (ioInformations != null)
            {
                // Last slot index, inclusive, that an I/O module may occupy in the current rack.
                uint maximumSlotToUse;
                var numberOfExpantionModules = 0;
                while (qttOfModules > 0)
                {
                    //Reserving slots for expansion modules on the last slot
                    if (NeedBusExpansion)
                    {
                        // Expansion slots are reserved once expansions are already required or
                        // once the remaining slots exceed the room left. For example, with 12
                        // slots, current slot 3 and 10 slots to place, 10 > 9 reserves them.
                        if (needInserdBusExpansionsToEndRack || totalSlotsCount > RackDeviceBase.Slots - currentSlot)
                        {
                            if (IsBusExpansionRedundancyEnabled)
                            {
                                // The last two slots are reserved
                                maximumSlotToUse = RackDeviceBase.Slots - (uint) (2 * BusExpensionInformations.NumberOfModuleSlots) - 1;
                                numberOfExpantionModules = 2;
                            }
                            else
                            {
                                //If it does not have bus expansion support, the last slot is reserved
                                if (!HasBusExpansionSupport)
                                {
                                    // Only the last slot is kept free, and no expansion current is
                                    // reserved, because no expansion module is counted.
                                    maximumSlotToUse = RackDeviceBase.Slots - (uint) BusExpensionInformations.NumberOfModuleSlots;
                                    numberOfExpantionModules = 0;
                                }
                                //If it has bus expansion the last two slots are reserved here
                                else
                                {
                                    // In a 12-slot rack with 1-slot expansions this gives 10,
                                    // keeping slot 11 for the one expansion module whose current
                                    // is reserved.
                                    maximumSlotToUse = RackDeviceBase.Slots - (uint) BusExpensionInformations.NumberOfModuleSlots - 1;
                                    numberOfExpantionModules = 1;
                                }
                            }
                        }
                        else
                        {
                            // Without a reservation the whole rack is usable, up to index Slots -
                            // 1.
                            maximumSlotToUse = RackDeviceBase.Slots - 1;
                            numberOfExpantionModules = 0;
                        }
                    }
                    else
                    {
                        maximumSlotToUse = RackDeviceBase.Slots - 1;
                        numberOfExpantionModules = 0;
                    }

                    // check if module fit the rack
                    var validModuleSize = ioInformations.NumberOfModuleSlots - 1 + currentSlot <= maximumSlotToUse;
                    //Check if the slots are free
                    var validSlot = currentSlot <= maximumSlotToUse;

                    //Check if has enough current
                    var validModuleCurrent = currentSupply - ioInformations.CurrentConsuption - (numberOfExpantionModules * BusExpensionInformations.CurrentConsuption) >= 0;

                    FreeSlot freeSlot = null;

                    // A free slot that cannot hold a wider module is recorded with its list
                    // position and the supply at that moment, then skipped, and the loop retries
                    // at the next slot.
                    if (validSlot && !validModuleSize)
                    {
                        freeSimpleSlots.Add(new FreeSlot(newModules.Count, currentSlot++, currentSupply));
                    }
                    //try to find a free slot where we can put this module
                    else if (ioInformations.NumberOfModuleSlots == 1 &&
                        freeSimpleSlots.Any())
                    {
                        // Only single-slot modules may fill a recorded gap. The gap's stored
                        // supply must exceed the module's draw strictly, unlike the >= check used
                        // for the current slot.
                        foreach (var free in freeSimpleSlots)
                        {
                            if (free.SupplyCurrent - ioInformations.CurrentConsuption > 0)
                            {
                                freeSlot = free;
                                break;
                            }
                        }
                    }

                    //add module in freeSlot
                    if (freeSlot != null)
                    {
                        // A gap fill inserts the module at the recorded list position, so list
                        // order follows slot order. The current slot and supply are left
                        // untouched.
                        qttOfModules--;
                        totalSlotsCount -= ioInformations.NumberOfModuleSlots;

                        newModules.Insert(freeSlot.Index, new WizardModule(ioInformations.DeviceDescription, freeSlot.SlotNumber));
                        freeSimpleSlots.Remove(freeSlot);
                    }
                    //add module in current slot
                    else if (validModuleSize && validModuleCurrent)
                    {
                        // Normal placement advances the current slot by the module's width and
                        // takes its draw from the supply.
                        qttOfModules--;
                        totalSlotsCount -= ioInformations.NumberOfModuleSlots;

                        newModules.Add(new WizardModule(ioInformations.DeviceDescription, currentSlot));
                        currentSupply -= ioInformations.CurrentConsuption;
                        currentSlot += ioInformations.NumberOfModuleSlots;
                    }
                    // add new rack if there is no more space
                    else if (totalSlotsCount > 0 || qttOfModules > 0)
                    {
                        // Reached when the module neither fits nor has enough current and work
                        // remains, so the current rack is closed and a new one opened.
                        qttOfModuleAdd++;

                        //Check if we need to add bus expansions to this new rack
                        if (NeedBusExpansion)
                        {
                            // The expansion modules are appended before the new rack's power
                            // supply, so in list order they end the rack being left. Setting the
                            // flag makes every later rack reserve expansion slots too.
                            var position = 0;
                            //Check if we need to work with expansion redundancy
                            if (IsBusExpansionRedundancyEnabled)
                            {
                                // Redundancy
                                position = (int) RackDeviceBase.Slots - 2 * BusExpensionInformations.NumberOfModuleSlots;
                                newModules.Add(new WizardModule(BusExpensionInformations.DeviceDescription, position));
                            }
                            //Add the first expansion module
                            position = (int) RackDeviceBase.Slots - BusExpensionInformations.NumberOfModuleSlots;
                            newModules.Add(new WizardModule(BusExpensionInformations.DeviceDescription, position));
                            needInserdBusExpansionsToEndRack = true;
                        }

                        // Each new rack starts with its power supply at slot 0.
                        currentSlot = 0;
                        newModules.Add(new WizardModule(PowerSupplyInformations.DeviceDescription, 0));

                        // update supply 
                        currentSupply = PowerSupplyCurrentSupply + RackCurrentConsumption;

                        // update first free slot in rack
                        currentSlot += PowerSupplyInformations.NumberOfModuleSlots;

                        // Check if need redundancy to add a new power supply
                        if (IsPowerSupplyRedundancyEnabled)
                        {
                            // With power supply redundancy, a second supply takes the slots right
                            // after the first.
                            newModules.Add(new WizardModule(PowerSupplyInformations.DeviceDescription, currentSlot));

                            // update supply 
                            currentSupply += PowerSupplyInformations.CurrentConsuption;

                            // update first free slot in rack
                            currentSlot += PowerSupplyInformations.NumberOfModuleSlots;
                        }
                    }
                }

                // After this type's modules, a slot total of zero means every module of every type
                // is placed. Pending expansions then close the last rack, and clearing the flag
                // keeps later calls from adding them again.
                if (totalSlotsCount == 0 && needInserdBusExpansionsToEndRack && NeedBusExpansion)
                {
                    var position = 0;
                    if (IsBusExpansionRedundancyEnabled)
                    {
                        position = (int) RackDeviceBase.Slots - 2 * BusExpensionInformations.NumberOfModuleSlots;
                        newModules.Add(new WizardModule(BusExpensionInformations.DeviceDescription, position));
                    }
                    position = (int) RackDeviceBase.Slots - BusExpensionInformations.NumberOfModuleSlots;
                    newModules.Add(new WizardModule(BusExpensionInformations.DeviceDescription, position));
                    needInserdBusExpansionsToEndRack = false;
                }
            }

            // Racks opened by this module type only; the caller adds them to the first rack.
            return qttOfModuleAdd;
        }

        private List<WizardModule> UpdateQuantityLabels()
        {
            // Receives the simulated placement; nothing is added to the real rack here.
            var newModules = new List<WizardModule>(); // simulate new Modules.

            // Without a rack base no labels, errors or _hasError change, and an empty list is
            // returned.
            if (RackDeviceBase != null)
            {
                // Raw sum of all spinners, integrated points included, used for the license point
                // limits.
                var sumOfQuantities = GetTotalIOPoints();

                // Also refreshes _racksQuantity, which the cable and rack checks below read.
                GenerateModules(newModules, out _racksQuantity, out var ioModulesQuantity, out var integratedDigitalInputsQuantity, out var integratedDigitalOutputsQuantity);
                lblQttOfIntegratedDigitalInputs.Text = string.Format(CultureInfo.InvariantCulture, Strings.QuantityOfRackModules_LabelText, integratedDigitalInputsQuantity, NumberOfIntegratedDigitalInputs);
                lblQttOfIntegratedDigitalOutputs.Text = string.Format(CultureInfo.InvariantCulture, Strings.QuantityOfRackModules_LabelText, integratedDigitalOutputsQuantity, NumberOfIntegratedDigitalOutputs);
                lblQttOfModules.Text = string.Format(CultureInfo.InvariantCulture, Strings.QuantityOfRackModules_LabelText, ioModulesQuantity, LimitOfIOModules);
                lblQttOfRacks.Text = string.Format(CultureInfo.InvariantCulture, Strings.QuantityOfRackModules_LabelText, _racksQuantity, MaxRackLimit);

                var isInvalidIOModules = false;
                var isLimit = false;
                var isInvalidPoints = false;
                // Without bus expansion support, more modules than empty first-rack slots is an
                // error. For example, 5 empty slots and 7 modules give -2, so expansion is needed.
                var needExpansion = RackController.Racks[0].Count(rack => rack == null) - ioModulesQuantity < 0 && !HasBusExpansionSupport;
                var totalLimit = OemFeatures.LimitOfIOPointsInLiteVersion;

                // Only the first matching condition in this chain sets the message on the module
                // count label; later ones are not reported while an earlier one holds.
                if (!HasFreeSlotsForExpansion && _racksQuantity > 1)
                {
                    errorProvider.SetError(lblQttOfModules, string.Format(CultureInfo.InvariantCulture, Strings.IOConfigurationControl_NotAllowedIOsWithoutBusExpension, ProductOEMCustomization.Name));
                    isInvalidIOModules = true;
                }
                else if (ioModulesQuantity > LimitOfIOModules)
                {
                    errorProvider.SetError(lblQttOfModules, string.Format(CultureInfo.InvariantCulture, Strings.DiagramEditorWrapper_NumMaximoIOModules, ProductOEMCustomization.Name));
                    isInvalidIOModules = true;
                }
                else if (HasOverCurrent && !HasBusExpansionSupport)
                {
                    // The over-current and full-rack cases set no flag here; they enter _hasError
                    // directly below.
                    errorProvider.SetError(lblQttOfModules, Strings.HasOverCurrent);
                }
                else if (needExpansion)
                {
                    errorProvider.SetError(lblQttOfModules, Strings.RackFullNoExpansion);
                }
                else if (SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite" && sumOfQuantities > totalLimit)
                {
                    errorProvider.SetError(lblQttOfModules, string.Format(CultureInfo.InvariantCulture, Strings.IOConfigurationControl_TotalIOPointsLimit, "Lite", totalLimit));
                    isLimit = true;
                }
                else if (SoftwareInformation.Instance.License.ProductCode.OperationMode == "Basic" && sumOfQuantities > BasicVersionTotalIOPoints)
                {
                    errorProvider.SetError(lblQttOfModules, string.Format(CultureInfo.InvariantCulture, Strings.IOConfigurationControl_TotalIOPointsLimit, "Basic", BasicVersionTotalIOPoints));
                    isLimit = true;
                }
                else
                {
                    errorProvider.SetError(lblQttOfModules, string.Empty);
                }

                // Checked separately, with its error on the combo rather than on the module label.
                var isInvalidCableType = VerifyCableTypeCombo();

                var isLimitRacks = false;
                // The rack limit is checked independently of the module chain above, with the
                // message depending on the license mode and bus expansion support.
                if (_racksQuantity > MaxRackLimit)
                {
                    if (SoftwareInformation.Instance.License.ProductCode.OperationMode == "Lite")
                    {
                        errorProvider.SetError(lblQttOfRacks, Strings.IOConfigurationControl_BusExpensionNotAllowed);
                    }
                    else if (HasBusExpansionSupport)
                    {
                        errorProvider.SetError(lblQttOfRacks, Strings.MaxRacks_Reached);
                    }
                    else
                    {
                        errorProvider.SetError(lblQttOfRacks, string.Format(CultureInfo.InvariantCulture, "{0} {1}", Strings.MaxRacks_Reached, Strings.IOConfigurationControl_RackWithoutBusExpensionSupport));
                    }

                    isLimitRacks = true;
                }
                else
                {
                    errorProvider.SetError(lblQttOfRacks, string.Empty);
                }

                // Any raised condition blocks the page, and the wizard refreshes its buttons to
                // reflect the new state.
                _hasError = isInvalidIOModules || isLimit || isInvalidPoints || isLimitRacks || isInvalidCableType || (HasOverCurrent && !HasBusExpansionSupport) || needExpansion;
                WizardPageExtended.GetWizardControl(this, this)?.UpdatePrevNextButtons();
            }

            return newModules;
        }

        /// <summary>
        /// Sums the registered spinners only; hidden ones are excluded because UpdateNumericUpDowns
        /// does not keep them in _controls.
        /// </summary>
        private int GetTotalIOPoints() => _controls?.Sum(ctrl => Convert.ToInt32(ctrl.Value)) ?? 0;

        private void UpdateDoubleSlotModulesLimit()
        {
            // Hidden pages keep their current spinner limits.
            if (IsHiddenPage)
            {
                return;
            }

            foreach (var ctrl in _controls)
            {
                // Looks up each spinner's module through its position in _controls, relying on the
                // same alignment as GenerateModules.
                var moduleInfo = ModuleInfos[_controls.IndexOf(ctrl)];
                if (moduleInfo.NumberOfModuleSlots > 1)
                {
                    // Multi-slot modules are allowed only on racks with hot-swap support;
                    // otherwise their spinner is forced to zero and disabled.
                    if (!RackDeviceBase.HasHotSwapSupport)
                    {
                        ctrl.Maximum = 0;
                        ctrl.Enabled = false;
                    }
                    else
                    {
                        // Uses the same maximum as UpdateNumericUpDowns: the module limit times
                        // the points per module, never below zero.
                        ctrl.Maximum = Math.Max(0, LimitOfIOModules * moduleInfo.NumberOfIOPoints);
                        ctrl.Enabled = true;
                    }
                }
            }
        }

        private void QttOfPoints_ValueChanged(object sender, EventArgs e)
        {
            // Passes the spinner through as sender.
            NumberOfIOPointsWasChanged?.Invoke(sender, e);
        }

        private void OnExpansionCableTypeChanged(object sender, EventArgs e)
        {
            // The combo is a drop-down list, so its text is always a dictionary key. The order is
            // to store the code, notify subscribers, then revalidate with the new cable.
            ExpansionCableType = _cableTypes[cableTypeCombo.Text];
            ExpansionCableTypeSelectedChanged?.Invoke(sender, e);
            UpdateQuantityLabels();
        }

        private void OnFamilyTypeChanged(object sender, EventArgs e)
        {
            // A family change replaces the module list, so the spinners and labels are rebuilt for
            // it.
            UpdateNumericUpDowns();
        }

        private void UpdateNumericUpDowns()
        {
            // Nothing changes while no family is selected.
            var moduleFamily = SelectedModuleFamily;
            if (moduleFamily == null)
            {
                return;
            }

            var texts = moduleFamily.ModuleTexts;
            var numberOfModules = texts.Count;

            var limitPerModule = LimitOfIOModules;
            // Refreshes the first rack's spare current for the new CPU or family.
            _currentSupply = FirstRackTotalCurrentSupply;

            // The spinner pattern is unanchored and matches anywhere in the name; the label
            // pattern must end the name.
            var numericUpDownExpression = new Regex("numericUpDown[0-9]*");
            var moduleModifierExpression = new Regex("Module[0-9]*$");

            // Shared by labels and spinners but advanced only by spinners. The layout adds each
            // ModuleK label before numericUpDownK, so label K is handled while the counter is K
            // and pairs with the same module.
            var moduleCounter = 1;

            _controls.Clear();

            // Scans the children of each top-level child, which here are the controls inside the
            // main layout.
            foreach (var ctrl1 in Controls)
            {
                foreach (var ctrl in ((Control)ctrl1).Controls)
                {
                    if (typeof(NumericUpDown).IsAssignableFrom(ctrl.GetType()) && numericUpDownExpression.IsMatch(((Control)ctrl).Name))
                    {
                        var numericUpDown = ctrl as NumericUpDown;

                        // The first row stays visible even when the family has no modules.
                        if (moduleCounter <= numberOfModules || moduleCounter == 1)
                        {
                            // Rebuilding discards entered values. Setting a nonzero value back to
                            // zero raises ValueChanged.
                            numericUpDown.Value = 0;
                            numericUpDown.Visible = true;
                            // For example, a limit of 10 modules with 16 points each allows up to
                            // 160 points.
                            numericUpDown.Maximum = Math.Max(0, limitPerModule * ModuleInfos[moduleCounter - 1].NumberOfIOPoints);
                            _controls.Add(numericUpDown);
                            moduleCounter++;
                        }
                        else
                        {
                            numericUpDown.Value = 0;
                            // Extra rows are zeroed as well as hidden, so they add nothing if read
                            // elsewhere.
                            numericUpDown.Visible = false;
                        }
                    }
                    else if (typeof(Label).IsAssignableFrom(ctrl.GetType()) && moduleModifierExpression.IsMatch(((Control)ctrl).Name))
                    {
                        var label = ctrl as Label;
                        if (moduleCounter <= numberOfModules || moduleCounter == 1)
                        {
                            if (familyCombo.SelectedIndex == 0)
                            {
                                label.Text = texts[moduleCounter - 1];
                            }
                            else
                            {
                                label.Text = texts[moduleCounter - 1];
                            }
                            label.Visible = true;
                        }
                        else
                        {
                            label.Visible = false;
                        }
                    }
                }
            }
        }

        private bool VerifyCableTypeCombo()
        {
            // Returns true, meaning an error, when more than one rack is needed, the first entry
            // ("not connected") is chosen and the combo is enabled. The combo is disabled when
            // there is no bus expansion support, so no cable error appears then.
            if (_racksQuantity > 1 && cableTypeCombo.SelectedIndex == 0 && cableTypeCombo.Enabled)
            {
                errorProvider.SetError(cableTypeCombo, Strings.CableTypeNotAllowed);
                return true;
            }

            errorProvider.SetError(cableTypeCombo, string.Empty);
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns the error provider.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(IOConfigurationControl));
            mainLayout = new TableLayoutPanel();
            familyCombo = new ComboBox();
            lblFamily = new Label();
            lblInfoIoConfig = new Label();
            expansionCableType = new Label();
            cableTypeCombo = new ComboBox();
            lblTextOfIntegratedDigitalInputs = new Label();
            lblTextOfIntegratedDigitalOutputs = new Label();
            lblTextOfModules = new Label();
            lblTextOfRacks = new Label();
            lblQttOfIntegratedDigitalInputs = new Label();
            lblQttOfIntegratedDigitalOutputs = new Label();
            lblQttOfModules = new Label();
            lblQttOfRacks = new Label();
            Module1 = new Label();
            numericUpDown1 = new NumericUpDownExtended();
            Module2 = new Label();
            numericUpDown2 = new NumericUpDownExtended();
            Module3 = new Label();
            numericUpDown3 = new NumericUpDownExtended();
            Module4 = new Label();
            numericUpDown4 = new NumericUpDownExtended();
            Module5 = new Label();
            numericUpDown5 = new NumericUpDownExtended();
            Module6 = new Label();
            numericUpDown6 = new NumericUpDownExtended();
            Module7 = new Label();
            numericUpDown7 = new NumericUpDownExtended();
            errorProvider = new ErrorProvider(components);
            mainLayout.SuspendLayout();
            ((ISupportInitialize)numericUpDown1).BeginInit();
            ((ISupportInitialize)numericUpDown2).BeginInit();
            ((ISupportInitialize)numericUpDown3).BeginInit();
            ((ISupportInitialize)numericUpDown4).BeginInit();
            ((ISupportInitialize)numericUpDown5).BeginInit();
            ((ISupportInitialize)numericUpDown6).BeginInit();
            ((ISupportInitialize)numericUpDown7).BeginInit();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
            // 
            // mainLayout
            // 
            resources.ApplyResources(mainLayout, "mainLayout");
            mainLayout.BackColor = System.Drawing.SystemColors.Control;
            mainLayout.Controls.Add(familyCombo, 0, 3);
            mainLayout.Controls.Add(lblFamily, 0, 2);
            mainLayout.Controls.Add(lblInfoIoConfig, 0, 0);
            mainLayout.Controls.Add(expansionCableType, 0, 13);
            mainLayout.Controls.Add(cableTypeCombo, 0, 14);
            mainLayout.Controls.Add(lblTextOfIntegratedDigitalInputs, 0, 16);
            mainLayout.Controls.Add(lblTextOfIntegratedDigitalOutputs, 0, 17);
            mainLayout.Controls.Add(lblTextOfModules, 0, 18);
            mainLayout.Controls.Add(lblTextOfRacks, 0, 19);
            mainLayout.Controls.Add(lblQttOfIntegratedDigitalInputs, 2, 16);
            mainLayout.Controls.Add(lblQttOfIntegratedDigitalOutputs, 2, 17);
            mainLayout.Controls.Add(lblQttOfModules, 2, 18);
            mainLayout.Controls.Add(lblQttOfRacks, 2, 19);
            mainLayout.Controls.Add(Module1, 0, 5);
            mainLayout.Controls.Add(numericUpDown1, 2, 5);
            mainLayout.Controls.Add(Module2, 0, 6);
            mainLayout.Controls.Add(numericUpDown2, 2, 6);
            mainLayout.Controls.Add(Module3, 0, 7);
            mainLayout.Controls.Add(numericUpDown3, 2, 7);
            mainLayout.Controls.Add(Module4, 0, 8);
            mainLayout.Controls.Add(numericUpDown4, 2, 8);
            mainLayout.Controls.Add(Module5, 0, 9);
            mainLayout.Controls.Add(numericUpDown5, 2, 9);
            mainLayout.Controls.Add(Module6, 0, 10);
            mainLayout.Controls.Add(numericUpDown6, 2, 10);
            mainLayout.Controls.Add(Module7, 0, 11);
            mainLayout.Controls.Add(numericUpDown7, 2, 11);
            mainLayout.Name = "mainLayout";
            // 
            // familyCombo
            // 
            mainLayout.SetColumnSpan(familyCombo, 4);
            resources.ApplyResources(familyCombo, "familyCombo");
            familyCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            familyCombo.FormattingEnabled = true;
            familyCombo.Name = "familyCombo";
            familyCombo.SelectedIndexChanged += OnFamilyTypeChanged;
            // 
            // lblFamily
            // 
            mainLayout.SetColumnSpan(lblFamily, 2);
            resources.ApplyResources(lblFamily, "lblFamily");
            lblFamily.Name = "lblFamily";
            // 
            // lblInfoIoConfig
            // 
            resources.ApplyResources(lblInfoIoConfig, "lblInfoIoConfig");
            mainLayout.SetColumnSpan(lblInfoIoConfig, 4);
            lblInfoIoConfig.Name = "lblInfoIoConfig";
            // 
            // expansionCableType
            // 
            resources.ApplyResources(expansionCableType, "expansionCableType");
            expansionCableType.Name = "expansionCableType";
            // 
            // cableTypeCombo
            // 
            mainLayout.SetColumnSpan(cableTypeCombo, 4);
            resources.ApplyResources(cableTypeCombo, "cableTypeCombo");
            cableTypeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            cableTypeCombo.FormattingEnabled = true;
            cableTypeCombo.Name = "cableTypeCombo";
            cableTypeCombo.SelectedIndexChanged += OnExpansionCableTypeChanged;
            // 
            // lblTextOfIntegratedDigitalInputs
            // 
            resources.ApplyResources(lblTextOfIntegratedDigitalInputs, "lblTextOfIntegratedDigitalInputs");
            mainLayout.SetColumnSpan(lblTextOfIntegratedDigitalInputs, 2);
            lblTextOfIntegratedDigitalInputs.Name = "lblTextOfIntegratedDigitalInputs";
            // 
            // lblTextOfIntegratedDigitalOutputs
            // 
            resources.ApplyResources(lblTextOfIntegratedDigitalOutputs, "lblTextOfIntegratedDigitalOutputs");
            mainLayout.SetColumnSpan(lblTextOfIntegratedDigitalOutputs, 2);
            lblTextOfIntegratedDigitalOutputs.Name = "lblTextOfIntegratedDigitalOutputs";
            // 
            // lblTextOfModules
            // 
            resources.ApplyResources(lblTextOfModules, "lblTextOfModules");
            mainLayout.SetColumnSpan(lblTextOfModules, 2);
            lblTextOfModules.Name = "lblTextOfModules";
            // 
            // lblTextOfRacks
            // 
            resources.ApplyResources(lblTextOfRacks, "lblTextOfRacks");
            mainLayout.SetColumnSpan(lblTextOfRacks, 2);
            lblTextOfRacks.Name = "lblTextOfRacks";
            // 
            // lblQttOfIntegratedDigitalInputs
            // 
            resources.ApplyResources(lblQttOfIntegratedDigitalInputs, "lblQttOfIntegratedDigitalInputs");
            lblQttOfIntegratedDigitalInputs.Name = "lblQttOfIntegratedDigitalInputs";
            // 
            // lblQttOfIntegratedDigitalOutputs
            // 
            resources.ApplyResources(lblQttOfIntegratedDigitalOutputs, "lblQttOfIntegratedDigitalOutputs");
            lblQttOfIntegratedDigitalOutputs.Name = "lblQttOfIntegratedDigitalOutputs";
            // 
            // lblQttOfModules
            // 
            resources.ApplyResources(lblQttOfModules, "lblQttOfModules");
            lblQttOfModules.Name = "lblQttOfModules";
            // 
            // lblQttOfRacks
            // 
            resources.ApplyResources(lblQttOfRacks, "lblQttOfRacks");
            lblQttOfRacks.Name = "lblQttOfRacks";
            // 
            // Module1
            // 
            resources.ApplyResources(Module1, "Module1");
            mainLayout.SetColumnSpan(Module1, 2);
            Module1.Name = "Module1";
            // 
            // numericUpDown1
            // 
            resources.ApplyResources(numericUpDown1, "numericUpDown1");
            mainLayout.SetColumnSpan(numericUpDown1, 2);
            numericUpDown1.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown1.Name = "numericUpDown1";
            numericUpDown1.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module2
            // 
            resources.ApplyResources(Module2, "Module2");
            mainLayout.SetColumnSpan(Module2, 2);
            Module2.Name = "Module2";
            // 
            // numericUpDown2
            // 
            resources.ApplyResources(numericUpDown2, "numericUpDown2");
            mainLayout.SetColumnSpan(numericUpDown2, 2);
            numericUpDown2.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown2.Name = "numericUpDown2";
            numericUpDown2.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module3
            // 
            resources.ApplyResources(Module3, "Module3");
            mainLayout.SetColumnSpan(Module3, 2);
            Module3.Name = "Module3";
            // 
            // numericUpDown3
            // 
            resources.ApplyResources(numericUpDown3, "numericUpDown3");
            mainLayout.SetColumnSpan(numericUpDown3, 2);
            numericUpDown3.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown3.Name = "numericUpDown3";
            numericUpDown3.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module4
            // 
            resources.ApplyResources(Module4, "Module4");
            mainLayout.SetColumnSpan(Module4, 2);
            Module4.Name = "Module4";
            // 
            // numericUpDown4
            // 
            resources.ApplyResources(numericUpDown4, "numericUpDown4");
            mainLayout.SetColumnSpan(numericUpDown4, 2);
            numericUpDown4.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown4.Name = "numericUpDown4";
            numericUpDown4.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module5
            // 
            resources.ApplyResources(Module5, "Module5");
            mainLayout.SetColumnSpan(Module5, 2);
            Module5.Name = "Module5";
            // 
            // numericUpDown5
            // 
            resources.ApplyResources(numericUpDown5, "numericUpDown5");
            mainLayout.SetColumnSpan(numericUpDown5, 2);
            numericUpDown5.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown5.Name = "numericUpDown5";
            numericUpDown5.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module6
            // 
            resources.ApplyResources(Module6, "Module6");
            mainLayout.SetColumnSpan(Module6, 2);
            Module6.Name = "Module6";
            // 
            // numericUpDown6
            // 
            resources.ApplyResources(numericUpDown6, "numericUpDown6");
            mainLayout.SetColumnSpan(numericUpDown6, 2);
            numericUpDown6.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown6.Name = "numericUpDown6";
            numericUpDown6.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // Module7
            // 
            resources.ApplyResources(Module7, "Module7");
            mainLayout.SetColumnSpan(Module7, 2);
            Module7.Name = "Module7";
            // 
            // numericUpDown7
            // 
            resources.ApplyResources(numericUpDown7, "numericUpDown7");
            mainLayout.SetColumnSpan(numericUpDown7, 2);
            numericUpDown7.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            numericUpDown7.Name = "numericUpDown7";
            numericUpDown7.ValueChanged += QttOfPoints_ValueChanged;
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // IOConfigurationControl
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(mainLayout);
            Name = "IOConfigurationControl";
            mainLayout.ResumeLayout(false);
            mainLayout.PerformLayout();
            ((ISupportInitialize)numericUpDown1).EndInit();
            ((ISupportInitialize)numericUpDown2).EndInit();
            ((ISupportInitialize)numericUpDown3).EndInit();
            ((ISupportInitialize)numericUpDown4).EndInit();
            ((ISupportInitialize)numericUpDown5).EndInit();
            ((ISupportInitialize)numericUpDown6).EndInit();
            ((ISupportInitialize)numericUpDown7).EndInit();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        internal static (bool isSlotEmpty, bool isExpansion) IsSlotEmpty(IDeviceIdentification deviceInSlot)
        {
            // A null slot is empty and never an expansion. An occupied slot counts as an expansion
            // when a known device with its id has a data type implementing IBusExpansion.
            var isSlotEmpty = deviceInSlot == null;
            var isExpansion = !isSlotEmpty && Evsatro.Devices.DeviceBuilder.DeviceList.Any(device => device.DeviceId == deviceInSlot.Id &&
                typeof(IBusExpansion).IsAssignableFrom(device.DeviceDataType));

            return (isSlotEmpty, isExpansion);
        }

        /// <summary>
        /// Wraps a module family as a family combo item. ToString supplies the text the combo
        /// displays.
        /// </summary>
        private class ModuleFamilyEntry
        {
            private readonly IIoConfigurationModuleFamily moduleFamily;

            public ModuleFamilyEntry(IIoConfigurationModuleFamily moduleFamily)
            {
                moduleFamily.RequireArgNotNull("moduleFamily");

                this.moduleFamily = moduleFamily;

                // Both lists come from the same family's IoModules in the same order, so index i
                // refers to the same module in each.
                IoModules = CreateIoModulesList(moduleFamily, item => new ModuleInformations(item.ModuleModel.DeviceIdentification.Id));
                ModuleTexts = CreateIoModulesList(moduleFamily, item => item.Text);
            }

            public IList<ModuleInformations> IoModules { get; }

            public IList<string> ModuleTexts { get; }

            public override string ToString()
            {
                // The family name is the text shown in the combo.
                return moduleFamily.FamilyName;
            }

            private static IList<T> CreateIoModulesList<T>(IIoConfigurationModuleFamily moduleFamilies, Func<IIoModuleModel, T> selector)
            {
                // Projects every module of the family through the selector, keeping the family's
                // order.
                return moduleFamilies.IoModules.Select(selector).ToReadOnlyCollection();
            }
        }
    }
}
