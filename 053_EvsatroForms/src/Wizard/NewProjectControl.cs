/*
 * Implements a wizard page where the user picks the PLC, rack, power supply, runtime version and
 * redundancy options for a new project, then turns those choices into a module list and rack slot
 * usage. A host calls FillPLCCategoryComboBox first. From there, selecting a category, a
 * subcategory and a PLC cascades through the SelectedIndexChanged handlers, because each refill
 * selects an item and so runs the next handler. OnPlcSelectedChanged refreshes racks, power
 * supplies, redundancy combos, the create-as-PLC checkbox and runtime versions, and most handlers
 * finish with RefreshVisibility, which hides each label and combo pair whose combo is disabled.
 * The redundancy combos hold BoolEntry items that are set through SelectComboValue and read
 * through GetBooleanComboBoxValue, and public events pass selection changes on to subscribers.
 * AddModules and UpdateControlsState read the final selection to build modules and mark used rack
 * slots.
 */
namespace Evsatro.Forms.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.DeviceObject;
    using CodeBase;
    using CodeBase.Customization;
    using CodeBase.Customization.Helpers;
    using CodeObject;
    using Evsatro.Forms.BaseForms.Wizard;
    using Evsatro.Forms.Wizard.Entries;
    using Evsatro.Resources;
    using Evsatro.Utilities;
    using Strings = Evsatro.Resources.Strings;
    using static Evsatro.Forms.AP;

    /// <summary>
    /// A wizard page for choosing the hardware of a new project.
    /// </summary>
    public partial class NewProjectControl : UserControl, IWizardPage, IHardwareConfig
    {
        #region Static Fields

        /// <summary>
        /// Index of the true entry in a boolean combo. FillComboBoxWithBooleanValue and
        /// FillBusExpensionRedundancyControls add the false entry first and the true entry second,
        /// so SelectComboValue can map true to 1 and false to 0 on any two-item combo.
        /// </summary>
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Rule not apply.")]
        private const int INDEX_TRUE = 1;
        [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Rule not apply.")]
        private const int INDEX_FALSE = 0;

        /// <summary>
        /// Racks with fewer slots than this get only the 'without' entry in the bus expansion
        /// redundancy combo. For example, a rack reporting 8 slots yields a single item, which
        /// SelectComboValue then keeps disabled.
        /// </summary>
        private const int RackMinSlotsToBuxExpansionRedundancy = 12;

        /// <summary>
        /// The redundancy link description is looked up on the first read of RedundancyLinkDevDesc
        /// and kept for the control's lifetime, a null result included, so later reads cost
        /// nothing.
        /// </summary>
        private readonly Lazy<IDeviceDescription> redundancyLinkDevDescLazy =
            new Lazy<IDeviceDescription>(() => Devices.CoDeSysDeviceHelper.GetNewestDeviceDescription(40065, Devices.ShapeControllers.Modules.NX4010.DeviceIdentificationId));

        /// <summary>
        /// Cache behind RedundancyLinkInfos. It is filled on the first read when the link
        /// description exists; otherwise it stays null and is retried on the next read.
        /// </summary>
        private ModuleInformations redundancyLinkInfos;

        /// <summary>
        /// Stored by FillPLCCategoryComboBox so that OnPlcSubCategorySelectedChanged can refill the
        /// PLC list later. While it is null, that handler does nothing.
        /// </summary>
        private IDeviceCatalogueFilter plcFilter;
        /// <summary>
        /// The project's redundancy flag as last given to FillPLCCategoryComboBox, passed on
        /// unchanged each time the subcategory changes.
        /// </summary>
        private bool hasRedundancyEnabled;
        /// <summary>
        /// Shared by EntryFactory when it builds PLC entries and by the bus expansion support
        /// checks, so both use the same feature set.
        /// </summary>
        private readonly WizardFeatures features = new WizardFeatures();
        #endregion

        #region Fields

        /// <summary>
        /// Starts true and is overwritten by every FillDevicesComboBox call. While it is false,
        /// RefreshRedundancyComboBox leaves the half-cluster combo alone, which keeps the forced
        /// false, disabled state set there.
        /// </summary>
        private bool hasRedundancyCombo = true;

        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="NewProjectControl"/> class.
        /// Initialize a new instance of <see cref="NewProjectControl"/>.</summary>
        public NewProjectControl()
        {
            // The designer wires the SelectedIndexChanged handlers here, so each selection made
            // later in this constructor already runs those handlers and their RefreshVisibility
            // calls.
            this.InitializeComponent();

            // In the forms designer the constructor stops after building the controls, so none of
            // the product, license or string lookups below run at design time.
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {
                return;
            }

            // The designer text is used as a composite format string whose {0} receives the
            // product name.
            this.lblInfoNewProject.Text = string.Format(CultureInfo.InvariantCulture, this.lblInfoNewProject.Text, ProductOEMCustomization.Name);

            this.halfClusterRedundancyLabel.Text = Strings.WizardForm_RedundancyHalfCluster;
            this.opcRedundancyEnableLabel.Text = Strings.WizardForm_OPCRedundancyEnable;
            this.plcLabel.Text = Strings.WizardForm_ChooseCpu;
            this.plcSubCategoryLabel.Text = Strings.WizardForm_ChooseCpuSubCategory;
            this.plcCategoryLabel.Text = Strings.WizardForm_ChooseCpuCategory;
            this.comProtocolLabel.Text = Strings.WizardForm_ChooseCommunicationProtocol;

            // Each boolean combo gets a false entry and a true entry, with false selected and the
            // combo disabled until a PLC choice enables it.
            FillComboBoxWithBooleanValue(this.halfClusterRedundancyCombo, Strings.WizardForm_WithRedundancy, Strings.WizardForm_WithoutRedundancy);
            FillComboBoxWithBooleanValue(this.opcRedundancyEnableCombo, Strings.WizardForm_WithOPCRedundancy, Strings.WizardForm_WithoutOPCRedundancy);

            FillComboBoxWithBooleanValue(this.cpuRedundancyConfigurationCombo, Strings.WizardForm_WithRedundancy, Strings.WizardForm_WithoutRedundancy);
            FillComboBoxWithBooleanValue(this.powerSupplyRedundancyConfigurationCombo, Strings.WizardForm_WithRedundancy, Strings.WizardForm_WithoutRedundancy);
            FillComboBoxWithBooleanValue(this.modeRedundancyHalfClusterCombo, Strings.NewProjectControl_modeRedundancyHalfClusterCombo_With, Strings.NewProjectControl_modeRedundancyHalfClusterCombo_Without);
            // The mode combo starts on the value of IsVeltebex; its enabled state is not touched.
            this.SelectModeRedundancy(ProductOEMCustomization.IsVeltebex, null, false);

            // Bus expansion redundancy starts with both entries, false selected and disabled.
            // RefreshBusExpansionRedundancyCombo later trims or enables it for the chosen rack.
            this.FillBusExpensionRedundancyControls();

            // Even when the protocol field is hidden, FillDevicesComboBox still fills the combo,
            // so CommunicationProtocol still returns its first sorted option.
            if (!OemFeatures.ShowCommunicationProtocolFieldInWizard)
            {
                this.comProtocolLabel.Visible = false;
                this.comProtocolCombo.Visible = false;
            }

            // Without OPC redundancy in the wizard configuration, the OPC combo is set to false
            // and disabled, which RefreshVisibility turns into a hidden label and combo.
            if (!ProductInformationInfo.HasRedundancyOPCWizardConfiguration)
            {
                this.SelectOpcRedundancy(false, false, false);
            }

            // The resource item the designer adds to the PLC combo is not a device entry and no
            // PLC is selected yet, so this unchecks and hides the create-as-PLC checkbox.
            this.RefreshCreateAsPlc();
        }
        #endregion

        #region Public Events

        /// <summary>
        /// Raised from the control's own change handlers. OnPlcSelectedChanged raises
        /// PlcSelectedChanged before it refreshes the dependent combos, and RefreshPowerSupplyCombo
        /// raises PowerSupplySelectedChanged on every refill, even when the selection did not
        /// change.
        /// </summary>
        public event EventHandler CreateFieldbusHeadAsPlcChanged;
        public event EventHandler PlcSelectedChanged;
        public event EventHandler PowerSupplySelectedChanged;
        public event EventHandler RedundancySelectedChanged;
        /// <summary>
        /// A subscriber here matters beyond notification: OnRackChanged calls
        /// RefreshBusExpansionRedundancyCombo only when this event has at least one handler.
        /// </summary>
        public event EventHandler<RackEventArgs> RackSelectedChanged;
        public event EventHandler CpuRedundancySelectedChanged;
        public event EventHandler BusExpensionRedundancyEnableChanged;
        public event EventHandler PowerSupplyRedundancySelectedChanged;
        #endregion

        #region Public Properties

        /// <summary>Gets Wizard page unique identifier.</summary>
        /// <value>A <see cref="Guid"/> that contains Wizard page unique identifier.</value>
        public static Guid WizardPageId => new Guid("{4BC33E44-7C79-4bd8-B621-C6C850ADBD3A}");

        /// <summary>
        /// Reads the checkbox directly. RefreshCreateAsPlc unchecks it whenever it hides it, so a
        /// hidden checkbox reports false.
        /// </summary>
        public bool CreateFieldbusHeadAsPlc => this.createPlcCheckbox.Checked;

        /// <summary>Gets a value indicating whether is a hidden page.</summary>
        /// <value>True if is a hidden page, otherwise false.</value>
        public bool IsHiddenPage { get; set; }

        /// <summary>Gets a value indicating whether there is an error.</summary>
        /// <value>True if there is an error, otherwise false.</value>
        public bool HasError => false;

        /// <summary>Gets a value indicating whether the page is empty.</summary>
        /// <value>A bool with the information if the page is empty. NOTE: Always return False.</value>
        public bool IsPageEmpty => false;

        /// <summary>Gets or sets a value indicating whether cluster redundancy is enabled.</summary>
        /// <value>True if cluster redundancy is enabled, otherwise false.</value>
        public bool IsClusterRedundancyEnable
        {
            // Reads false when the half-cluster combo has no selection, for example after it was
            // cleared through textEmpty.
            get => GetBooleanComboBoxValue(this.halfClusterRedundancyCombo);

            set
            {
                // Assigning false clears the selection instead of choosing the false entry.
                // RefreshRedundancyComboBox then reapplies the PLC's support and the license
                // limits, which can select or clear the combo again.
                this.SelectRedundancy(value, enabled: null, textEmpty: !value);
                this.RefreshRedundancyComboBox(value);
            }
        }

        /// <summary>Gets or sets a value indicating whether is to create directory.</summary>
        /// <value>True is to create directory, otherwise false.</value>
        public bool IsToCreateDirectory
        {
            get => this.createDirectoryCheckBox.Checked;
            // When the remember-last-choice option is off, the assigned value is ignored and the
            // checkbox is always checked.
            set => this.createDirectoryCheckBox.Checked = ConfigurationOptions.UseLastChoiceForCreateDiretoryForProject.Value ? value : true;
        }

        /// <summary>Gets or sets a value indicating whether OPC redundancy is enabled.</summary>
        /// <value>True if OPC redundancy is enabled, otherwise false.</value>
        public bool IsOpcRedundancyEnable
        {
            // Also needs a selection in the half-cluster combo. If that combo was cleared, this
            // reads false even when the OPC combo shows true.
            get => this.HasRedundancySelected && GetBooleanComboBoxValue(this.opcRedundancyEnableCombo);
            set => this.SelectOpcRedundancy(opcRedundancy: value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether is Redundancy Half-Cluster mode with out panel.
        /// false to with panel.
        /// true to with out panel.
        /// </summary>
        /// <value>True if Redundancy Half-Cluster mode without panel, otherwise false.</value>
        public bool IsRedundancyHalfClusterWithoutPanel
        {
            // The combo's true entry means with panel, so the property negates it; a cleared combo
            // therefore reads as without panel.
            get => !GetBooleanComboBoxValue(this.modeRedundancyHalfClusterCombo);

            set
            {
                // For every PLC except the one with this exact identification id, the mode combo
                // is cleared right after the value is selected. Only that PLC keeps the assigned
                // mode shown.
                var textEmpty = PlcIdentification?.Id != "1026 A030";
                this.SelectModeRedundancy(!value, textEmpty: textEmpty);
            }
        }

        /// <summary>Gets a value indicating whether is cpu redundancy enabled.</summary>
        /// <value>True is cpu is redundancy enabled, otherwise false.</value>
        public bool IsCpuRedundancyEnabled
        {
            get => GetBooleanComboBoxValue(this.cpuRedundancyConfigurationCombo);
            set => this.SelectCpuRedundancy(value);
        }

        /// <summary>Gets or sets a value indicating whether OPC redundancy is enabled.</summary>
        /// <value>True if OPC redundancy is enabled, otherwise false.</value>
        public bool IsOpcRedundancyEnabled
        {
            // Unlike IsOpcRedundancyEnable, this checks only the OPC combo's own selection, not
            // the half-cluster combo.
            get => this.HasOpcRedundancySelected && GetBooleanComboBoxValue(this.opcRedundancyEnableCombo);
            set => this.SelectOpcRedundancy(opcRedundancy: value);
        }

        /// <summary>Gets the interface for the cpu identification information.</summary>
        /// <value>A <see cref="IDeviceIdentification"/> that contains the cpu identification is provided.</value>
        public IDeviceIdentification CpuIdentification => Devices.CoDeSysDeviceHelper.GetCpuIdentificationByPlc(this.PlcIdentification, false);

        /// <summary>
        /// Written by RtsVersionSelectedChanged from the runtime version combo. When it is not
        /// null, GetPlcDeviceIdentification uses it to resolve a version-matched PLC
        /// identification.
        /// </summary>
        public string RtsVersion { get; set; }
        #endregion

        #region Methods for public properties as calculated property

        /// <summary>
        /// Assigning keeps an emptied combo empty: when nothing is selected, the value is chosen
        /// and then cleared again through textEmpty.
        /// </summary>
        public bool IsBusExpensionRedundancyEnable
        {
            get => this.HasBusExpensionRedundancySelected && GetBooleanComboBoxValue(this.busExpansionRedundancyEnableCombo);
            set => this.SelectBusExpensionRedundancy(value, textEmpty: !this.HasBusExpensionRedundancySelected);
        }

        /// <summary>Gets a value indicating whether the cpu of the CatalogViewer device has a internal power supply.</summary>
        /// <value>True if the cpu has a internal power supply, otherwise false.</value>
        public bool IsCpuWithInternalPowerSupply => this.SelectedPlcEntry?.IsCpuWithInternalPowerSupply ?? false;

        /// <summary>Gets a value indicating whether power supply redundancy is enabled.</summary>
        /// <value>True if power supply redundancy is enabled, otherwise false.</value>
        public bool IsPowerSupplyRedundancyEnabled => GetBooleanComboBoxValue(this.powerSupplyRedundancyConfigurationCombo);

        /// <summary>Gets a value indicating whether a combo item of the PLC is selected.</summary>
        /// <value>True if a combo item of the PLC is selected, otherwise false.</value>
        public bool HasPlcSelected => this.SelectedPlcEntry != null;

        /// <summary>Gets a value indicating whether the OPC redundancy combobox has item selected.</summary>
        /// <value>True if the OPC redundancy combobox has item selected, otherwise false.</value>
        public bool HasOpcRedundancySelected => this.opcRedundancyEnableCombo.SelectedItem != null;
        /// <summary>
        /// False after SelectComboValue cleared the combo with textEmpty, which sets SelectedIndex
        /// to -1.
        /// </summary>
        public bool HasBusExpensionRedundancySelected => this.busExpansionRedundancyEnableCombo.SelectedItem != null;

        /// <summary>Gets a value indicating whether the half-cluster redundancy combobox has item selected.</summary>
        /// <value>True if the half-cluster redundancy combobox has item selected, otherwise false.</value>
        public bool HasRedundancySelected => this.halfClusterRedundancyCombo.SelectedItem != null;
        #endregion

        #region Methods for public properties as Combobox gable, used to set/get the value in/from forms@Components

        /// <summary>Gets or sets the interface for the PLC identification information.</summary>
        /// <value>An <see cref="IDeviceIdentification"/> that contains the PLC identification is provided.</value>
        public IDeviceIdentification PlcIdentification
        {
            // Goes through GetPlcDeviceIdentification, so once a runtime version is chosen the
            // result can differ from the entry's own identification.
            get => this.GetPlcDeviceIdentification(this.plcCombo);
            // Setting null picks the OEM default PLC or the first item. An identification that is
            // not in the list leaves the current selection as it was.
            set => SetDeviceComboBox(this.plcCombo, value);
        }

        public string CommunicationProtocol
        {
            // Returns null when nothing is selected or the selected item is not a string.
            get => GetCommunicationProtocol(this.comProtocolCombo);
            set => SetCommunicationProtocol(this.comProtocolCombo, value);
        }

        /// <summary>Gets the slot size of the PLC.</summary>
        /// <value>The slot size of the PLC combobox item. Returns 1 if nothing is selected.</value>
        public int PlcSlotSize => GetDeviceSlotSize(this.plcCombo);

        /// <summary>Gets or sets the power supply identification information.</summary>
        /// <value>An <see cref="IDeviceIdentification"/> that contains the power supply identification.</value>
        public IDeviceIdentification PowerSupplyIdentification
        {
            // Uses the entry's identification directly, with no runtime version mapping.
            get => GetDeviceIdentification(this.powerSupplyCombo);
            set => SetDeviceComboBox(this.powerSupplyCombo, value);
        }

        /// <summary>Gets the slot size of the power supply.</summary>
        /// <value>The slot size of the power supply combobox item. Returns 1 if nothing is selected.</value>
        public int PowerSupplySlotSize => GetDeviceSlotSize(this.powerSupplyCombo);

        /// <summary>
        /// The live item collection of the PLC combo, so callers that change it change the combo.
        /// </summary>
        public ComboBox.ObjectCollection PlcComboItems => this.plcCombo.Items;

        /// <summary>Gets or sets the rack device base information.</summary>
        /// <value>A <see cref="DeviceBase"/> with the rack device base information.</value>
        public Devices.ShapeControllers.DevicesBase.RackBase RackDeviceBase
        {
            // Casts the selected entry's DeviceBase; the result is null when the rack combo is
            // empty.
            get => (Devices.ShapeControllers.DevicesBase.RackBase)GetDeviceBase(this.rackCombo);
            // Matches on id, type, version and name. With null or no match, the first rack is
            // selected.
            set => SetDeviceBase(this.rackCombo, value);
        }

        /// <summary>
        /// Built on first read from the link description's identification id and then cached. If no
        /// link description exists, it returns null each time.
        /// </summary>
        public ModuleInformations RedundancyLinkInfos => this.redundancyLinkInfos ?? (this.redundancyLinkInfos = this.RedundancyLinkDevDesc != null ? new ModuleInformations(this.RedundancyLinkDevDesc.DeviceIdentification.Id) : null);
        #endregion
        #region Properties

        /// <summary>Gets the PLC device description in the PLC category combo box.</summary>
        /// <value>A <see cref="PlcDescriptionEntry"/> containing the PLC device description.</value>
        private PlcDescriptionEntry SelectedPlcEntry => this.plcCombo.SelectedItem as PlcDescriptionEntry;

        /// <summary>
        /// True only when the half-cluster combo shows true and is also enabled, so a disabled
        /// combo left on true counts as no half-cluster redundancy.
        /// </summary>
        private bool IsHalfClusterRedundancy => GetBooleanComboBoxValueIfEnabled(this.halfClusterRedundancyCombo);

        private IDeviceDescription RedundancyLinkDevDesc => this.redundancyLinkDevDescLazy.Value;

        /// <summary>
        /// Asks DeviceBuilder only when cluster redundancy is selected, passing the CPU id, which
        /// is null when no PLC is selected.
        /// </summary>
        private bool RedundancyRequireAdditionalModule => this.IsClusterRedundancyEnable
                ? Devices.DeviceBuilder.RedundancyRequireAdditionalModule(this.CpuIdentification?.Id)
                : false;

        #endregion

        #region Public Methods and Operators
        /// <summary>
        /// Prefers the selected power supply. When the power supply combo is empty, for example on
        /// a rack without bus connectors, it falls back to the first power supply the selected PLC
        /// lists, or null if that list is empty.
        /// </summary>
        public IDeviceIdentification GetPowerSuplyToExpansion()
            => this.PowerSupplyIdentification ?? this.SelectedPlcEntry.AvailablePowerSupplies.FirstOrDefault()?.DeviceIdentification;

        public void AddModules(List<DiagramEditor.Wizard.WizardModule> newModules)
        {
            // A hidden page contributes no modules.
            if (this.IsHiddenPage)
            {
                return;
            }

            // The redundant CPU is the CPU id derived from the PLC's target id with R appended.
            // When no such description exists, redundantCpu stays null and both CPU redundancy
            // branches below are skipped.
            IDeviceDescription redundantCpu = null;
            if (this.IsCpuRedundancyEnabled)
            {
                var cpuDeviceId = Devices.CoDeSysDeviceHelper.GetCpuIdByTargetId(this.PlcIdentification.Id, false);
                redundantCpu = GetRedundantCpuDescription(40065, cpuDeviceId);
            }

            // With both redundancies: power supplies in slots 0 and 1, the PLC in slot 2 and the
            // redundant CPU in slot 3, four modules when every description resolves.
            if (this.IsCpuRedundancyEnabled && this.IsPowerSupplyRedundancyEnabled && redundantCpu != null)
            {
                AddModules(newModules, 40065, this.PowerSupplyIdentification, 0);
                AddModules(newModules, 40065, this.PowerSupplyIdentification, 1);
                AddModules(newModules, 4096, this.PlcIdentification, 2);
                newModules.Add(new DiagramEditor.Wizard.WizardModule(redundantCpu, 3));
            }
            else if (this.IsCpuRedundancyEnabled && redundantCpu != null)
            {
                // CPU redundancy alone leaves slot 0 empty: one power supply in slot 1, the PLC in
                // slot 2 and the redundant CPU in slot 3.
                AddModules(newModules, 40065, this.PowerSupplyIdentification, 1);
                AddModules(newModules, 4096, this.PlcIdentification, 2);
                newModules.Add(new DiagramEditor.Wizard.WizardModule(redundantCpu, 3));
            }
            else if (this.IsPowerSupplyRedundancyEnabled)
            {
                // Also reached when CPU redundancy is selected but no redundant CPU description
                // was found, as long as power supply redundancy is on. The layout then uses slots
                // 0 to 2, with no fourth module.
                AddModules(newModules, 40065, this.PowerSupplyIdentification, 0);
                AddModules(newModules, 40065, this.PowerSupplyIdentification, 1);
                AddModules(newModules, 4096, this.PlcIdentification, 2);
            }
            else
            {
                // Without CPU or power supply redundancy, modules get no explicit slot (the -1
                // default), and a CPU with an internal power supply gets no separate power supply.
                if (!this.IsCpuWithInternalPowerSupply)
                {
                    AddModules(newModules, 40065, this.PowerSupplyIdentification);
                }

                AddModules(newModules, 4096, this.PlcIdentification);
                // The redundancy link is added only in this branch, that is, for half-cluster
                // redundancy without CPU or power supply redundancy. It uses the same type code as
                // the lazily loaded link description.
                if (this.RedundancyRequireAdditionalModule)
                {
                    AddModules(newModules, 40065, this.RedundancyLinkDevDesc.DeviceIdentification);
                }
            }
        }

        /// <summary>Updates the controls state, using as basis the profile name and redundancy state.</summary>
        /// <param name="profileName">The profile name to exclusion.</param>
        /// <param name="isClusterRedundantEnabled">A bool with the information of cluster redundancy status.</param>
        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            // The slot count goes into static state on RackController. With no rack or a rack of
            // zero slots, the method stops after setting the count to 0.
            RackController.NumberOfRackSlots = this.RackDeviceBase?.Slots ?? 0;
            if (RackController.NumberOfRackSlots == 0)
            {
                return;
            }

            // Each SetUsedSlot call passes a device and its slot size. The power supply and the
            // PLC are passed a second time when their redundancy is on, matching the duplicated
            // modules that AddModules builds.
            if (!this.IsCpuWithInternalPowerSupply)
            {
                RackController.SetUsedSlot(this.PowerSupplyIdentification, this.PowerSupplySlotSize);
                if (this.IsPowerSupplyRedundancyEnabled)
                {
                    RackController.SetUsedSlot(this.PowerSupplyIdentification, this.PowerSupplySlotSize);
                }
            }

            RackController.SetUsedSlot(this.PlcIdentification, this.PlcSlotSize);
            if (this.IsCpuRedundancyEnabled)
            {
                RackController.SetUsedSlot(this.PlcIdentification, this.PlcSlotSize);
            }
            else if (this.RedundancyRequireAdditionalModule)
            {
                // The link module is considered only without CPU redundancy, as in AddModules.
                // RedundancyLinkInfos is null when no link description was found.
                RackController.SetUsedSlot(this.RedundancyLinkInfos);
            }
        }

        /// <summary>Fills the PLC category combo box.</summary>
        /// <param name="plcFilter">The PLC filter for fill categories and them sub_categories.</param>
        /// <param name="hasRedundancyEnabled">A bool with information of selected project, true to enabled redundancy.</param>
        public void FillPLCCategoryComboBox(IDeviceCatalogueFilter plcFilter, bool hasRedundancyEnabled)
        {
            // Both values are stored before any selection is made, because setting SelectedIndex
            // below cascades into OnPlcSubCategorySelectedChanged, which returns early while
            // plcFilter is null.
            this.plcFilter = plcFilter;
            this.hasRedundancyEnabled = hasRedundancyEnabled;
            // If the OemWizard customization section is not configured, hide the 'Select the PLC Category' and 'Select the PLC Subcategory' controls.
            if (CodeBase.Customization.Oem.Wizard.PLCCategories == null)
            {
                this.plcCategoryCombo.Visible = false;
                this.plcCategoryLabel.Visible = false;
                this.plcSubCategoryCombo.Visible = false;
                this.plcSubCategoryLabel.Visible = false;
                // With no categories configured, the PLC list is filled straight from the filter,
                // with no subcategory.
                this.FillDevicesComboBox(plcFilter, hasRedundancyEnabled, null);
            }
            // If the OemWizard customization section is configured, enable the 'Select the PLC Category' and 'Select the type of PLC' controls.
            else
            {
                this.plcCategoryCombo.Visible = true;
                this.plcCategoryLabel.Visible = true;
                this.plcCategoryCombo.Items.Clear();
                // The string must be unique, because the 'Select the type of PLC' combobox data comes from the label value selected in the Plc Category combobox.
                this.plcCategoryCombo.Items.Add(CodeBase.Customization.Oem.GetString("AllPLCs"));
                // The AllPLCs string sits at index 0 ahead of the category objects. Selecting it
                // makes OnPlcCategorySelectedChanged find no OemWizardPLCCategory and pass null,
                // which leads to the full PLC list.
                this.plcCategoryCombo.Items.AddRange(CodeBase.Customization.Oem.Wizard.PLCCategories);

                // Select the first item in the Label box and fill all combobox accordingly.
                this.plcCategoryCombo.SelectedIndex = 0;
            }
        }

        /// <summary>Fills the PLC subcategory combo box.</summary>
        /// <param name="plcCategory">The PLC category to exclusion.</param>
        public void FillPLCSubCategoryComboBox(CodeBase.Customization.Serializable.OemWizardPLCCategory plcCategory)
        {
            // If there is no Plc category give, disable the 'Select the PLC Subcategory' control and select the 'All PLCs' option from the wizard.
            if (plcCategory == null)
            {
                // The hidden subcategory combo still gets the AllPLCs string selected, so
                // OnPlcSubCategorySelectedChanged runs and, finding no subcategory object, fills
                // the PLC list from the filter alone.
                this.plcSubCategoryCombo.Visible = false;
                this.plcSubCategoryLabel.Visible = false;
                this.plcSubCategoryCombo.Items.Clear();
                // The string must be unique, because the 'Select the type of PLC' combobox data comes from the label value selected in the PLC Subcategory combobox.
                this.plcSubCategoryCombo.Items.Add(CodeBase.Customization.Oem.GetString("AllPLCs"));
                this.plcSubCategoryCombo.SelectedIndex = 0;
            }
            // If the selected Plc category (from the 'Select the PLC Category' control) has only one Plc subcategory, disable the PLC Subcateogory' control and do not change.
            // since the unique Plc subcategory (from the 'Select the PLC Subcategory' control). Moreover, do not continue from 'All Plcs' dummy Plc subcategory.
            else if (plcCategory.PLCSubCategories.ToArray().Length == 1)
            {
                // The single subcategory is still put into the hidden combo and selected, so its
                // handler fills the PLC list for that subcategory.
                this.plcSubCategoryCombo.Visible = false;
                this.plcSubCategoryLabel.Visible = false;
                this.plcSubCategoryCombo.Items.Clear();
                this.plcSubCategoryCombo.Items.AddRange(plcCategory.PLCSubCategories);
                this.plcSubCategoryCombo.SelectedIndex = 0;
            }
            // If the selected Plc category (from the 'Select the PLC Category' control) has at least two Plc subcategories,
            // make the PLC Subcategory controls visible and fill it with the Plc category content.
            else
            {
                // Selecting index 0 runs OnPlcSubCategorySelectedChanged, which refills the PLC
                // list from the first subcategory.
                this.plcSubCategoryCombo.Visible = true;
                this.plcSubCategoryLabel.Visible = true;
                this.plcSubCategoryCombo.Items.Clear();
                this.plcSubCategoryCombo.Items.AddRange(plcCategory.PLCSubCategories);
                // Always select the first item in both Label and the Plc Subcategory boxes.
                this.plcSubCategoryCombo.SelectedIndex = 0;
            }
        }

        public void FillDevicesComboBox(IDeviceCatalogueFilter plcFilter, bool hasRedundancyEnabled, CodeBase.Customization.Serializable.OemWizardPLCSubCategory plcSubCategory = null)
        {
            // Entries come from the subcategory (null means all PLCs), the filter's Match
            // predicate and the shared feature set.
            var plcDeviceDescriptionEntries = EntryFactory.CreatePlcDeviceDescriptionEntries(plcSubCategory, plcFilter.Match, this.features);
            // Later read by RefreshRedundancyComboBox, including during the PLC selection that
            // follows below.
            this.hasRedundancyCombo = hasRedundancyEnabled;
            this.plcCombo.Items.Clear();
            this.plcCombo.Items.AddRange(plcDeviceDescriptionEntries);
            // Selecting the default or first PLC runs OnPlcSelectedChanged, which refreshes racks,
            // power supplies, redundancy and runtime versions before the lines below run.
            this.ChangeFirstTargetToDefault();
            // The protocol list is rebuilt on every PLC list refill, which resets the selection to
            // the first sorted option.
            FillCommunicationsProtocol(this.comProtocolCombo, BlueWaveProjectOption.BPModbusWizard, BlueWaveProjectOption.BPOPCWizard);

            // Runs after the PLC selection handler, so for projects without redundancy this forced
            // false, disabled state wins over anything chosen during that handler.
            if (!hasRedundancyEnabled)
            {
                this.SelectRedundancy(
                    redundancy: false,
                    enabled: false,
                    textEmpty: false);
            }
        }

        /// <summary>
        /// With forceTrue, true is selected and the combo disabled. Otherwise the value is kept and
        /// the combo enabled, which SelectComboValue honors only when it holds two entries.
        /// </summary>
        public void SetPowerSupplyRedundancyConfigurationComboBox(bool forceTrue)
            => this.SelectPowerSupplyRedundancy(isRedundancy: forceTrue ? (bool?)true : null, enabled: !forceTrue);

        /// <summary>Changes the PLC target selected in the PLC target combobox to the default.</summary>
        public void ChangeFirstTargetToDefault()
        {
            // The OEM default PLC is used only while no real category is selected, such as the
            // AllPLCs entry or a hidden category combo. Inside a category, or when the default is
            // not in the list, the first PLC is chosen.
            if (!(this.plcCategoryCombo.SelectedItem is CodeBase.Customization.Serializable.OemWizardPLCCategory)
                && GetDefaultTarget(this.plcCombo) is PlcDescriptionEntry plc)
            {
                this.plcCombo.SelectedItem = plc;
            }
            else
            {
                this.plcCombo.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Matches on the type and id of the OEM default PLC. It is only reached after
        /// GetDefaultTarget has checked that DefaultPlc is not null.
        /// </summary>
        private static bool IsDefaultTarget(PlcDescriptionEntry plcDescriptionEntry)
            => Devicer.IsDevice(plcDescriptionEntry.DeviceIdentification, CodeBase.Customization.Oem.Wizard.DefaultPlc.Type, CodeBase.Customization.Oem.Wizard.DefaultPlc.Id);

        /// <summary>
        /// Returns null when no default PLC is configured or none of the combo's
        /// PlcDescriptionEntry items matches. Items of other types are skipped by OfType.
        /// </summary>
        private static PlcDescriptionEntry GetDefaultTarget(ComboBox combobox)
            => CodeBase.Customization.Oem.Wizard.DefaultPlc == null ? null : combobox.Items.OfType<PlcDescriptionEntry>().Where(IsDefaultTarget).FirstOrDefault();

        /// <summary>
        /// A null identification, or one with no device description of the given type, adds nothing
        /// and raises no error, so a caller's slot layout can end up with gaps.
        /// </summary>
        private static void AddModules(List<DiagramEditor.Wizard.WizardModule> newModules, int type, IDeviceIdentification deviceId, int slot = -1)
        {
            if (deviceId != null)
            {
                var description = Devices.CoDeSysDeviceHelper.GetNewestDeviceDescription(type, deviceId.Id);
                if (description != null)
                {
                    newModules.Add(new DiagramEditor.Wizard.WizardModule(description, slot));
                }
            }
        }

        private static IDeviceIdentification GetDeviceIdentification(ComboBox control) => (control.SelectedItem as DeviceDescriptionEntry)?.DeviceIdentification;

        /// <summary>
        /// An empty combo is left alone. Null picks the default target, which only applies when the
        /// combo holds PlcDescriptionEntry items, and otherwise index 0. A non-null identification
        /// selects the first item the comparer reports as equal; with no match the current
        /// selection stays.
        /// </summary>
        private static void SetDeviceComboBox(ComboBox comboBox, IDeviceIdentification cachedDeviceIdent)
        {
            if (comboBox.Items.Count == 0)
            {
                return;
            }

            if (cachedDeviceIdent == null)
            {
                if (GetDefaultTarget(comboBox) is PlcDescriptionEntry plc)
                {
                    comboBox.SelectedItem = plc;
                }
                else
                {
                    comboBox.SelectedIndex = 0;
                }

                return;
            }

            var deviceIdEqCompare = new DeviceIdentificationEqualityComparer(false);
            foreach (DeviceDescriptionEntry deviceDescriptionEntry in comboBox.Items)
            {
                if (deviceIdEqCompare.Equals(deviceDescriptionEntry.DeviceIdentification, cachedDeviceIdent))
                {
                    comboBox.SelectedItem = deviceDescriptionEntry;
                    break;
                }
            }
        }

        private static IDeviceDescription GetRedundantCpuDescription(int type, string identification)
        {
            // For example, the id ABC becomes ABCR, and the newest description of that id with the
            // given type is requested.
            string redundantCpuId = string.Format(CultureInfo.InvariantCulture, "{0}R", identification);
            return Devices.CoDeSysDeviceHelper.GetNewestDeviceDescription(type, redundantCpuId);
        }

        /// <summary>
        /// Nothing selected, or an entry of another type, counts as one slot.
        /// </summary>
        private static int GetDeviceSlotSize(ComboBox control)
            => (control.SelectedItem as DeviceDescriptionEntry)?.DeviceSlotSize ?? 1;

        /// <summary>
        /// Any selection that is not a BoolEntry, including no selection, reads as false.
        /// </summary>
        private static bool GetBooleanComboBoxValue(ComboBox comboBox) => (comboBox.SelectedItem as BoolEntry)?.Value ?? false;

        private static bool GetBooleanComboBoxValueIfEnabled(ComboBox comboBox) => GetBooleanComboBoxValue(comboBox) && comboBox.Enabled;

        private static string GetCommunicationProtocol(ComboBox control) => control.SelectedItem as string;

        private static void SetCommunicationProtocol(ComboBox control, string protocol)
        {
            // An empty combo is left untouched. Null or a protocol that is not in the list falls
            // back to the first item.
            if (control.Items.Count > 0)
            {
                if ((protocol != null) && control.Items.Contains(protocol))
                {
                    control.SelectedItem = protocol;
                }
                else
                {
                    control.SelectedIndex = 0;
                }
            }
        }

        private static Devices.ShapeControllers.DevicesBase.DeviceBase GetDeviceBase(ComboBox control) => (control.SelectedItem as DeviceBaseEntry)?.DeviceBase;

        private static void SetDeviceBase(ComboBox control, Devices.ShapeControllers.DevicesBase.DeviceBase device)
        {
            // Items are compared on DeviceId, DeviceType, DeviceVersion and Name, and the first
            // full match is selected. A null device or no match selects index 0.
            if (control.Items.Count > 0)
            {
                if (device != null)
                {
                    for (int i = 0; i < control.Items.Count; i++)
                    {
                        var entry = control.Items[i] as DeviceBaseEntry;
                        if ((entry.DeviceBase.DeviceId == device.DeviceId)
                            && (entry.DeviceBase.DeviceType == device.DeviceType)
                            && (entry.DeviceBase.DeviceVersion == device.DeviceVersion)
                            && (entry.DeviceBase.Name == device.Name))
                        {
                            control.SelectedIndex = i;
                            return;
                        }
                    }
                }

                control.SelectedIndex = 0;
            }
        }

        private static void FillCommunicationsProtocol(ComboBox comboBox, params string[] comProtocols)
        {
            comboBox.Items.Clear();
            foreach (string prot in comProtocols)
            {
                comboBox.Items.Add(prot);
            }

            // Sorting is turned on after the items are added, so index 0 is the alphabetically
            // first protocol, not necessarily the first argument.
            comboBox.Sorted = true;

            if (comboBox.Items.Count > 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        private static void FillComboBox(ComboBox comboBox, IEnumerable<object> items)
        {
            // The previous selection is kept when an equal object is among the new items. Setting
            // SelectedItem to a missing object leaves index -1, which the next check turns into
            // the first item. Example: previous rack B with new items A and B keeps B; with new
            // items A and C, A is selected.
            var lastItem = comboBox.SelectedItem;
            comboBox.Items.Clear();
            if (items != null)
            {
                comboBox.Items.AddRange(items.ToArray());
            }

            var enabled = comboBox.Items.Count > 0;
            if (enabled)
            {
                if (lastItem != null)
                {
                    comboBox.SelectedItem = lastItem;
                }

                if (comboBox.SelectedIndex < 0)
                {
                    comboBox.SelectedIndex = 0;
                }
            }

            // An empty combo ends up disabled, and RefreshVisibility then hides its label and
            // combo.
            comboBox.Enabled = enabled;
        }

        /// <summary>
        /// Always selects the first item and ignores the previous selection. An empty list leaves
        /// the combo disabled with nothing selected.
        /// </summary>
        private static void FIllFirstValueComboBox(ComboBox comboBox, object[] items)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items);
            var selected = comboBox.Items.Count > 0;
            if (selected)
            {
                comboBox.SelectedIndex = 0;
            }

            comboBox.Enabled = selected;
        }

        /// <summary>
        /// Each argument is optional and is applied in order: value, enabled, then clearing. A null
        /// argument leaves that aspect unchanged.
        /// </summary>
        private static void SelectComboValue(ComboBox comboBox, bool? comboValue = null, bool? comboEnabled = null, bool comboTextEmpty = false)
        {
            if (comboValue != null)
            {
                switch (comboBox.Items.Count)
                {
                    case 1:
                        // With one entry, true keeps the current index (possibly -1) and false
                        // selects index 0. Combos with zero or more than two entries keep their
                        // selection.
                        comboBox.SelectedIndex = comboValue.Value ? comboBox.SelectedIndex : 0;
                        break;
                    case 2:
                        comboBox.SelectedIndex = comboValue.Value ? INDEX_TRUE : INDEX_FALSE;
                        break;
                }
            }

            if (comboEnabled != null)
            {
                // Through this helper, a combo with a single entry is never enabled, whatever
                // comboEnabled says.
                comboBox.Enabled = comboEnabled.Value && comboBox.Items.Count > 1;
            }

            // Clearing runs last, so it overrides a value set above. With SelectedIndex at -1, the
            // boolean readers return false and the matching Has...Selected properties return
            // false.
            if (comboTextEmpty)
            {
                comboBox.SelectedIndex = -1;
            }
        }

        private static void FillComboBoxWithBooleanValue(ComboBox comboBox, string onText, string offText)
        {
            var comboBoxItems = comboBox.Items;

            comboBoxItems.Clear();
            // False goes in first and true second, matching INDEX_FALSE and INDEX_TRUE.
            comboBoxItems.Add(new BoolEntry(value: false, onText: offText));
            comboBoxItems.Add(new BoolEntry(value: true, onText: onText));

            SelectComboValue(
                comboBox: comboBox,
                comboValue: false,
                comboEnabled: false);
        }

        /// <summary>
        /// Only a PLC with this exact identification id can be created as a PLC; any other PLC, or
        /// none, returns false.
        /// </summary>
        private bool CanFieldbusBeCreatedAsPlc()
        {
            if (this.PlcIdentification?.Id == "160E A100")
            {
                return true;
            }

            return false;
        }

        /// <summary>Refreshes the redundancy combobox.</summary>
        /// <param name="redundancyValue">A bool with the information of redundancy.</param>
        private void RefreshRedundancyComboBox(bool redundancyValue)
        {
            // Does nothing while the project disallows the redundancy combo or no PLC entry is
            // selected.
            if (this.hasRedundancyCombo && this.HasPlcSelected)
            {
                var operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                // The license operation modes Lite, Professional and Basic never get half-cluster
                // redundancy. Other modes get it only when the PLC entry is marked WithRedundancy.
                if (operationMode != "Lite"
                    && operationMode != "Professional"
                    && operationMode != "Basic"
                    && this.SelectedPlcEntry.WithRedundancy)
                {
                    // Example: a PLC without half-cluster support gives support false, so the
                    // combo is set to false and disabled even when redundancyValue is true.
                    var support = this.SelectedPlcEntry.SupportHalfClusterRedundancy;
                    var selected = support && redundancyValue;
                    this.SelectRedundancy(redundancy: selected, enabled: support);
                    // Called directly because setting the same index again raises no
                    // SelectedIndexChanged, yet the OPC and mode combos must still follow the new
                    // state.
                    this.OnRedundancyChanged(null, EventArgs.Empty);
                }
                else
                {
                    // A PLC without redundancy also gets its combo cleared, which leaves
                    // HasRedundancySelected false.
                    this.SelectRedundancy(redundancy: false, enabled: false, textEmpty: !this.SelectedPlcEntry.WithRedundancy);
                }
            }
        }

        /// <summary>
        /// Only these two identification ids default to half-cluster redundancy when
        /// OnPlcSelectedChanged passes this result to RefreshRedundancyComboBox.
        /// </summary>
        private bool VerifyRedudancySupport() => this.PlcIdentification?.Id == "160E A035" || this.PlcIdentification?.Id == "1026 A030";

        private void RefreshCreateAsPlc()
        {
            if (ConfigurationOptions.ShowWizardOptionCreateAsPlc.Value && this.CanFieldbusBeCreatedAsPlc())
            {
                this.createPlcCheckbox.Visible = true;
            }
            else
            {
                // Unchecking before hiding raises CreateFieldbusHeadAsPlcChanged when the box was
                // checked, so subscribers learn that the option is off.
                this.createPlcCheckbox.Checked = false;
                this.createPlcCheckbox.Visible = false;
            }
        }

        /// <summary>Refreshes the RTS Version combobox.</summary>
        private void RefreshRtsVersionComboBox()
        {
            // Reads the selected PLC entry, so it relies on OnPlcSelectedChanged calling it after
            // a selection exists. Selecting the first version runs RtsVersionSelectedChanged,
            // which stores it in RtsVersion.
            var valuesToShow = GetRtsValues(this.SelectedPlcEntry.DeviceIdentification).ToArray();
            FIllFirstValueComboBox(this.RtsVersionCb, valuesToShow);
        }

        private static IEnumerable<string> GetRtsValues(IDeviceIdentification plcDevIdent)
        {
            // A lazy iterator: an allowed runtime version is offered only when a device
            // description of the PLC's type and id exists within that version's range.
            foreach (var rts in WizardRtsHelper.GetRtsAllowed(plcDevIdent.Id))
            {
                var dev = DeviceHelper.GetNewestDeviceDescriptionByVersionRange(plcDevIdent.Type, plcDevIdent.Id, rts.Version);
                if (dev != null)
                {
                    yield return rts.Value;
                }
            }
        }

        private IDeviceIdentification GetPlcDeviceIdentification(ComboBox control)
        {
            var plcDeviceDescriptionEntry = control.SelectedItem as DeviceDescriptionEntry;
            if (plcDeviceDescriptionEntry == null)
            {
                return null;
            }

            var result = plcDeviceDescriptionEntry.DeviceIdentification;
            // Without a chosen runtime version, or when no version-matched identification is
            // found, the entry's own identification is returned.
            if (this.RtsVersion != null)
            {
                var ident = this.GetDeviceIdentSatisfiesVersionRange(plcDeviceDescriptionEntry.DeviceIdentification);
                if (ident != null)
                {
                    return ident;
                }
            }

            return result;
        }
        private IDeviceIdentification GetDeviceIdentSatisfiesVersionRange(IDeviceIdentification deviceIdentification)
        {
            // Takes the first runtime entry whose value equals RtsVersion for this device id. Its
            // Id and Version range, together with the original device type, select the newest
            // description; with no entry or no description the result is null.
            var currentFirmwareRtsItems = WizardRtsHelper.GetRtsByValue(deviceIdentification.Id, this.RtsVersion).ToList();

            if (currentFirmwareRtsItems.Count == 0)
            {
                return null;
            }
            var currentFirmwareRts = currentFirmwareRtsItems.First();
            return DeviceHelper.GetNewestDeviceDescriptionByVersionRange(deviceIdentification.Type, currentFirmwareRts.Id, currentFirmwareRts.Version)?.DeviceIdentification;
        }

        /// <summary>Refreshes the rack combo fields.</summary>
        private void RefreshRackCombo()
        {
            // With no PLC selected, or a PLC without racks, FillComboBox empties and disables the
            // rack combo.
            var racks = this.SelectedPlcEntry?.AvailableRacks;
            FillComboBox(this.rackCombo, racks);
        }

        /// <summary>Refresh the power supply combo field.</summary>
        private void RefreshPowerSupplyCombo()
        {
            // Power supplies are listed only when a PLC is selected, the rack is a RackBase with
            // bus connectors, and the CPU has no internal power supply. In any other case the
            // combo is emptied and disabled.
            var powerSupplyDeviceDescription = this.SelectedPlcEntry != null
                                               && (this.RackDeviceBase is Devices.ShapeControllers.DevicesBase.RackBase rack)
                                               && rack.HasBusConnectors
                                               && !this.IsCpuWithInternalPowerSupply
                                               ? this.SelectedPlcEntry.AvailablePowerSupplies
                                               : null;
            FillComboBox(this.powerSupplyCombo, powerSupplyDeviceDescription);
            // Raised on every refresh with the combo as sender, even if the same power supply
            // stays selected.
            this.PowerSupplySelectedChanged?.Invoke(this.powerSupplyCombo, EventArgs.Empty);
        }

        /// <summary>Refresh redundancy controls.</summary>
        private void RefreshRedundancyControls()
        {
            var plc = this.SelectedPlcEntry;
            if (plc != null)
            {
                // The label texts are set again each time a PLC that supports CPU redundancy is
                // chosen.
                if (plc.SupportCpuRedundancy)
                {
                    this.plcLabel.Text = Strings.WizardForm_ChooseCpu;
                    this.plcCategoryLabel.Text = Strings.WizardForm_ChooseCpuCategory;
                    this.plcSubCategoryLabel.Text = Strings.WizardForm_ChooseCpuSubCategory;
                    this.cpuRedundancyConfigurationLabel.Text = Strings.WizardForm_RedundancyCpu;
                    this.powerSupplyRedundancyConfigurationLabel.Text = Strings.WizardForm_RedundancyPowerSupply;

                    // Only the Advanced operation mode enables CPU redundancy; the combo's current
                    // value is kept.
                    var operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                    this.SelectCpuRedundancy(
                        enabled: operationMode == "Advanced");
                    this.SelectPowerSupplyRedundancy(
                        enabled: true,
                        visible: true);
                }
                else
                {
                    // A PLC without CPU redundancy support forces both CPU and power supply
                    // redundancy to false and disables both combos.
                    this.SelectCpuRedundancy(
                        cpuRedundancy: false,
                        enabled: false);
                    this.SelectPowerSupplyRedundancy(
                        isRedundancy: false,
                        enabled: false);
                }

                this.modeRedundancyHalfClusterLabel.Text = Strings.NewProjectControl_modeRedundancyHalfClusterLabel;
            }
        }

        /// <summary>Refreshes the bus expansion redundancy combo.</summary>
        private void RefreshBusExpansionRedundancyCombo()
        {
            var rack = this.RackDeviceBase;
            if (rack != null)
            {
                // Read before the refill, because FillBusExpensionRedundancyControls resets the
                // combo to false.
                var lastRedundancyBusExp = this.IsBusExpensionRedundancyEnable;
                // Both entries are offered only when the PLC needs bus expansion and the rack has
                // at least RackMinSlotsToBuxExpansionRedundancy slots; otherwise the combo gets
                // only the false entry.
                if (!OemWizard.GetNeedBusExpansion(this.PlcIdentification) || rack.Slots < RackMinSlotsToBuxExpansionRedundancy)
                {
                    this.FillBusExpensionRedundancyControls(onlyFalse: true);
                }
                else
                {
                    this.FillBusExpensionRedundancyControls();
                }

                // Restores the remembered value. With only the false entry present, the one-item
                // rule in SelectComboValue keeps index 0 even if the last value was true.
                this.SelectBusExpensionRedundancy(busExp: lastRedundancyBusExp, textEmpty: false);

                var operationMode = Key.SoftwareInformation.Instance.License.ProductCode.OperationMode;
                var supportBusExpansion = this.features.HasBusExpansionSupport(this.SelectedPlcEntry?.DeviceIdentification);
                // Lite and Basic are excluded here; unlike RefreshRedundancyComboBox, Professional
                // counts as above.
                var isAbovePE = operationMode != "Lite"
                             && operationMode != "Basic";

                // Without feature support the combo is set to false, disabled and cleared, and the
                // method ends.
                if (!supportBusExpansion)
                {
                    this.SelectBusExpensionRedundancy(busExp: false, enabled: false, visible: null, textEmpty: true);
                    return;
                }

                if (isAbovePE)
                {
                    // Enabling also needs two entries in SelectComboValue, so a short rack stays
                    // disabled even when support is true.
                    var support = rack.HasBusExpansionSupport && supportBusExpansion;
                    this.SelectBusExpensionRedundancy(enabled: support, textEmpty: false);
                }
                else
                {
                    this.SelectBusExpensionRedundancy(enabled: false);
                }
            }
        }

        private void SelectCpuRedundancy(bool? cpuRedundancy = null, bool? enabled = null, bool? visible = null)
        {
            SelectComboValue(cpuRedundancyConfigurationCombo, cpuRedundancy, enabled);

            // Visibility changes only when a value is given, and the next RefreshVisibility
            // recomputes it from Enabled.
            if (visible.HasValue)
            {
                this.cpuRedundancyConfigurationLabel.Visible = visible.Value;
                this.cpuRedundancyConfigurationCombo.Visible = visible.Value;
            }
        }

        private void SelectPowerSupplyRedundancy(bool? isRedundancy = null, bool? enabled = null, bool? visible = null)
        {
            SelectComboValue(this.powerSupplyRedundancyConfigurationCombo, isRedundancy, enabled);

            if (visible.HasValue)
            {
                this.powerSupplyRedundancyConfigurationLabel.Visible = visible.Value;
                this.powerSupplyRedundancyConfigurationCombo.Visible = visible.Value;
            }
        }

        private void SelectRedundancy(bool? redundancy = null, bool? enabled = null, bool textEmpty = false)
            => SelectComboValue(this.halfClusterRedundancyCombo, redundancy, enabled, textEmpty);

        private void SelectModeRedundancy(bool? mode = null, bool? enabled = null, bool textEmpty = false)
            => SelectComboValue(this.modeRedundancyHalfClusterCombo, mode, enabled, textEmpty);

        private void SelectOpcRedundancy(bool? opcRedundancy = null, bool? enabled = null, bool? visible = null)
        {
            SelectComboValue(this.opcRedundancyEnableCombo, opcRedundancy, enabled);

            if (visible != null)
            {
                this.opcRedundancyEnableLabel.Visible = visible.Value;
                this.opcRedundancyEnableCombo.Visible = visible.Value;
            }
        }

        private void SelectBusExpensionRedundancy(bool? busExp = null, bool? enabled = null, bool? visible = null, bool textEmpty = false)
        {
            SelectComboValue(this.busExpansionRedundancyEnableCombo, busExp, enabled, textEmpty);

            if (visible != null)
            {
                this.busExpansionRedundancyEnableLabel.Visible = visible.Value;
                this.busExpansionRedundancyEnableCombo.Visible = visible.Value;
            }
        }

        private void FillBusExpensionRedundancyControls(bool onlyFalse = false)
        {
            var items = this.busExpansionRedundancyEnableCombo.Items;
            items.Clear();
            // The false entry is always present at index 0. The true entry at index 1 is omitted
            // when onlyFalse is set, which leaves the combo unable to be enabled.
            items.Add(new BoolEntry(value: false, onText: Strings.WizardForm_WithoutBusExpensionRedundancy));

            if (!onlyFalse)
            {
                items.Add(new BoolEntry(value: true, onText: Strings.WizardForm_WithBusExpensionRedundancy));
            }

            this.SelectBusExpensionRedundancy(busExp: false, enabled: false);
        }

        private void OnPlcCategorySelectedChanged(object sender, EventArgs e)
        {
            // The AllPLCs string is not an OemWizardPLCCategory, so choosing it passes null and
            // leads to the full PLC list.
            var plcCategory = (sender as ComboBox).SelectedItem as CodeBase.Customization.Serializable.OemWizardPLCCategory;

            this.FillPLCSubCategoryComboBox(plcCategory);

            // Hide the Bus Expansion Redundancy controls if the selected plc doesn't need bus expansion.
            if (!OemWizard.GetNeedBusExpansion(this.PlcIdentification))
            {
                // This only sets Visible; the next RefreshVisibility recomputes it from the
                // combo's Enabled state.
                this.SelectBusExpensionRedundancy(visible: false, textEmpty: false);
            }
        }

        private void RtsVersionSelectedChanged(object sender, EventArgs e)
        {
            var comboBox = sender as System.Windows.Forms.ComboBox;
            // Stores the text of the selected version, which GetPlcDeviceIdentification reads on
            // the next PlcIdentification access.
            this.RtsVersion = comboBox.SelectedItem.ToString();
        }

        private void OnPlcSubCategorySelectedChanged(object sender, EventArgs e)
        {
            // Selections made before FillPLCCategoryComboBox has stored a filter, such as during
            // construction, are ignored.
            if (this.plcFilter == null)
            {
                return;
            }

            var plcSubCategory = (sender as ComboBox).SelectedItem as CodeBase.Customization.Serializable.OemWizardPLCSubCategory;

            // A non-subcategory item such as AllPLCs yields null, which means every PLC the filter
            // accepts.
            this.FillDevicesComboBox(this.plcFilter, this.hasRedundancyEnabled, plcSubCategory);
        }

        private void OnPlcSelectedChanged(object sender, EventArgs e)
        {
            var selectedCombobox = (ComboBox)sender;
            // Subscribers hear about the new PLC before any dependent combo is refreshed.
            this.PlcSelectedChanged?.Invoke(sender, e);

            // Racks come before power supplies because RefreshPowerSupplyCombo reads the selected
            // rack.
            this.RefreshRackCombo();
            this.RefreshPowerSupplyCombo();
            this.RefreshRedundancyComboBox(this.VerifyRedudancySupport());
            this.RefreshRedundancyControls();
            this.RefreshCreateAsPlc();
            this.RefreshRtsVersionComboBox();

            // Lets the hosting wizard recheck its navigation buttons now that a PLC is chosen.
            WizardPageExtended.GetWizardControl(this, this.Parent)?.UpdatePrevNextButtons();

            if (selectedCombobox.SelectedItem is DeviceDescriptionEntry deviceEntry)
            {
                var supportBusExpansion = this.features.HasBusExpansionSupport(deviceEntry.DeviceIdentification);
                if (!supportBusExpansion)
                {
                    this.SelectBusExpensionRedundancy(busExp: false, textEmpty: true);
                }

                // The enabled state is set straight from feature support, without the two-entry
                // rule. OnRackChanged below can change it again through
                // RefreshBusExpansionRedundancyCombo.
                this.busExpansionRedundancyEnableCombo.Enabled = supportBusExpansion;
            }

            // Called explicitly so the rack-dependent work runs even when the refilled rack combo
            // kept its selection and raised no event.
            this.OnRackChanged(sender, EventArgs.Empty);
            this.RefreshVisibility();
        }

        private void OnPowerSupplySelectedChanged(object sender, EventArgs e)
        {
            this.PowerSupplySelectedChanged?.Invoke(sender, e);
            this.RefreshVisibility();
        }

        private void OnRackChanged(object sender, EventArgs e)
        {
            if (this.RackSelectedChanged != null)
            {
                if (this.RackDeviceBase != null)
                {
                    // Rack data is created from the rack's DeviceDataType through its
                    // parameterless constructor; the as cast gives null if that type is not a
                    // RackDataBase. With no rack, subscribers get 0 slots and null data.
                    var deviceData = Activator.CreateInstance(this.RackDeviceBase.DeviceDataType) as Devices.DeviceData.DevicesBase.RackDataBase;
                    this.RackSelectedChanged(sender, new RackEventArgs((int)this.RackDeviceBase.Slots, deviceData));
                }
                else
                {
                    this.RackSelectedChanged(sender, new RackEventArgs(0, null));
                }

                this.RefreshBusExpansionRedundancyCombo();
            }

            // The power supply list is refreshed whether or not anyone subscribes, because it
            // depends on the rack's bus connectors.
            this.RefreshPowerSupplyCombo();
            RefreshVisibility();
        }

        private void OnRedundancyChanged(object sender, EventArgs e)
        {
            this.RedundancySelectedChanged?.Invoke(sender, e);

            // With half-cluster redundancy on and enabled, the OPC combo is enabled with its value
            // kept, and the mode is set to IsVeltebex and enabled only when that value is true.
            if (this.IsHalfClusterRedundancy)
            {
                this.SelectOpcRedundancy(enabled: true);
                this.SelectModeRedundancy(mode: ProductOEMCustomization.IsVeltebex, enabled: ProductOEMCustomization.IsVeltebex);
            }
            else
            {
                // Otherwise OPC is forced to false and disabled, and the mode combo is cleared and
                // disabled.
                this.SelectOpcRedundancy(opcRedundancy: false, enabled: false);
                this.SelectModeRedundancy(mode: ProductOEMCustomization.IsVeltebex, enabled: false, textEmpty: true);
            }

            // This PLC never offers the mode choice, whatever the half-cluster state.
            if (this.PlcIdentification?.Id == "160E A035")
            {
                this.SelectModeRedundancy(enabled: false, textEmpty: true);
            }

            this.RefreshVisibility();
        }

        private void OnCommunicationProtocolChanged(object sender, EventArgs e)
        {
            // Compares the displayed text with the Modbus option. OPC redundancy is allowed only
            // with cluster redundancy and a protocol other than Modbus.
            var isModbus = this.comProtocolCombo.Text == BlueWaveProjectOption.BPModbusWizard;
            if (this.IsClusterRedundancyEnable && !isModbus)
            {
                this.SelectOpcRedundancy(enabled: true);
            }
            else
            {
                this.SelectOpcRedundancy(opcRedundancy: false, enabled: false);
            }

            this.RefreshVisibility();
        }

        private void OnCpuRedundancyChanged(object sender, EventArgs e)
        {
            this.CpuRedundancySelectedChanged?.Invoke(sender, e);

            // Power supply redundancy follows the CPU redundancy value; its enabled state is not
            // touched.
            if (this.IsCpuRedundancyEnabled)
            {
                this.SelectOpcRedundancy(enabled: true);
                this.SelectPowerSupplyRedundancy(isRedundancy: true);
            }
            else
            {
                this.SelectOpcRedundancy(opcRedundancy: false, enabled: false);
                this.SelectPowerSupplyRedundancy(isRedundancy: false);
            }

            this.RefreshVisibility();
        }

        private void OnRedundancyModeChanged(object sender, EventArgs e)
        {
            this.RefreshVisibility();
        }

        private void OnOpcRedundancyEnableChanged(object sender, EventArgs e)
        {
            this.RefreshVisibility();
        }

        private void OnBusExpensionRedundancyEnableChanged(object sender, EventArgs e)
        {
            this.BusExpensionRedundancyEnableChanged?.Invoke(sender, e);

            this.RefreshVisibility();
        }

        private void OnPowerSupplyRedundancyChanged(object sender, EventArgs e)
        {
            this.PowerSupplyRedundancySelectedChanged?.Invoke(sender, e);

            this.RefreshVisibility();
        }

        private void OnCreatePlcCheckedChanged(object sender, EventArgs e)
        {
            this.CreateFieldbusHeadAsPlcChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RefreshVisibility()
        {
            void UpdateState(Label label, ComboBox comboBox)
            {
                // Combos are told apart by Name, so only the power supply redundancy combo can
                // stay visible while disabled, and only when the OEM wizard reports power supply
                // redundancy for the selected PLC.
                var hasPowerSupply = comboBox.Name == this.powerSupplyRedundancyConfigurationCombo.Name;
                var showPowerSupply = this.PlcIdentification != null && OemWizard.GetHasPowerSupplyRedundancy(this.PlcIdentification);
                // Example: a disabled rack combo on a PLC without racks hides both the rack label
                // and the combo, while the same state on the power supply redundancy combo stays
                // visible when that OEM check is true.
                var visibility = comboBox.Enabled || ((hasPowerSupply) && showPowerSupply);

                label.Visible = visibility;
                comboBox.Visible = visibility;
            }

            // The create-as-PLC checkbox, the protocol combo and the category combos are not
            // listed, so their visibility is set only by the other methods.
            UpdateState(this.rackModelLabel, this.rackCombo);
            UpdateState(this.RuntimeVersionLbl, this.RtsVersionCb);
            UpdateState(this.powerSupplyModelLabel, this.powerSupplyCombo);
            UpdateState(this.cpuRedundancyConfigurationLabel, this.cpuRedundancyConfigurationCombo);
            UpdateState(this.powerSupplyRedundancyConfigurationLabel, this.powerSupplyRedundancyConfigurationCombo);
            UpdateState(this.halfClusterRedundancyLabel, this.halfClusterRedundancyCombo);
            UpdateState(this.modeRedundancyHalfClusterLabel, this.modeRedundancyHalfClusterCombo);
            UpdateState(this.opcRedundancyEnableLabel, this.opcRedundancyEnableCombo);
            UpdateState(this.busExpansionRedundancyEnableLabel, this.busExpansionRedundancyEnableCombo);
        }
        #endregion
    }
}
