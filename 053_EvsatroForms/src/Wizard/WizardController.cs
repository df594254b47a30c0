/*
 * Connects a fixed set of wizard pages, each looked up by a Guid key, so that choices made on one
 * page update the others. The constructor takes each page out of the dictionary, subscribes to its
 * change events and gives a shared model and per-interface fieldbus-master objects to the pages
 * that need them. Event handlers then pass the PLC, power-supply, rack, redundancy and profile
 * selections on to the dependent pages, show or hide pages, and rebuild the program lists. The
 * Options setter loads a WizardOptions into the pages; the getter reads every page back into that
 * same object and gathers modules, fieldbus masters, slaves and programs. Both the getter and the
 * expansion-cable handler dereference the stored options object, and only the setter assigns it.
 */
using System;
using Evsatro.Forms.BaseForms.Wizard;
using System.Collections.Generic;
using CodeBase.Customization;
using _3S.ElreVia.ImplementationObject;
using System.Linq;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices;
using Evsatro.Devices.Wizard;
using Evsatro.DiagramEditor.Wizard;
using Evsatro.Forms.Wizard.Entries;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// This class contains all communication between the wizard pages and coordinates the changes from each page.
    /// </summary>
    public class WizardController
    {
        /// <summary>
        /// Pages keyed by page Guid. The Options getter and UpdateControlStates also scan this
        /// dictionary by interface type, so every page in it takes part there, including pages that
        /// have no dedicated field below.
        /// </summary>
        private readonly Dictionary<Guid, IWizardPage> _wizardPages;
        private readonly WizardControl _wizardControl;
        private readonly NewProjectControl _newProjectControl;
        private readonly CpuNetsConfigurationControl _cpuNetsControl;
        private readonly NetworkExpansionConfigurationControl _networkExpansionControl;
        private readonly ProfileConfigurationControl _profileControl;
        private readonly CommonTaskProgramsControl _commonTaskProgramsControl;
        private readonly InterruptTaskProgramControl _interruptTaskProgramControl;
        private readonly FreeTaskProgramControl _freeTaskProgramControl;
        private readonly IOConfigurationControl _ioConfigurationControl;
        private readonly FieldbusConfigurationControl _fieldbusConfigurationControl;
        /// <summary>
        /// The five slave pages share one type. They differ only by their Guid key and by the
        /// fieldbus master the constructor gives each of them.
        /// </summary>
        private readonly FieldbusSlavesConfigurationControl _com2SlavesConfigurationControl;
        private readonly FieldbusSlavesConfigurationControl _com3SlavesConfigurationControl;
        private readonly FieldbusSlavesConfigurationControl _lanASlavesConfigurationControl;
        private readonly FieldbusSlavesConfigurationControl _lanBSlavesConfigurationControl;
        private readonly FieldbusSlavesConfigurationControl _canBusSlavesConfigurationControl;

        /// <summary>
        /// Used only by the Options getter, to adjust the collected program dictionary for the
        /// selected PLC before it is stored in the options.
        /// </summary>
        private readonly WizardFeatures _features = new WizardFeatures();
        /// <summary>
        /// Profile name passed to the profile combo whenever cluster or CPU redundancy is on; see
        /// RefreshProfile.
        /// </summary>
        private readonly string _redundantProfile;
        /// <summary>
        /// Assigned only by the Options setter; the getter and the expansion-cable handler write
        /// into this same instance.
        /// </summary>
        private WizardOptions _options;

        public WizardController(Dictionary<Guid, IWizardPage> wizardPages, WizardControl wizardControl, string redundantProfile)
        {
            _wizardControl = wizardControl;
            _wizardPages = wizardPages;
            _redundantProfile = redundantProfile;

            // Each indexer lookup throws KeyNotFoundException if the dictionary lacks that Guid.
            // The as-casts leave a field null if the page stored under that key has another type.
            _newProjectControl = wizardPages[NewProjectControl.WizardPageId] as NewProjectControl;
            _cpuNetsControl = wizardPages[CpuNetsConfigurationControl.WizardPageId] as CpuNetsConfigurationControl;
            _networkExpansionControl = wizardPages[NetworkExpansionConfigurationControl.WizardPageId] as NetworkExpansionConfigurationControl;
            _profileControl = wizardPages[ProfileConfigurationControl.WizardPageId] as ProfileConfigurationControl;
            _commonTaskProgramsControl = wizardPages[CommonTaskProgramsControl.WizardPageId] as CommonTaskProgramsControl;
            _interruptTaskProgramControl = wizardPages[InterruptTaskProgramControl.WizardPageId] as InterruptTaskProgramControl;
            _freeTaskProgramControl = wizardPages[FreeTaskProgramControl.WizardPageId] as FreeTaskProgramControl;
            _fieldbusConfigurationControl = wizardPages[FieldbusConfigurationControl.WizardPageId] as FieldbusConfigurationControl;
            _com2SlavesConfigurationControl = wizardPages[FieldbusSlavesGuids.COM2Guid] as FieldbusSlavesConfigurationControl;
            _com3SlavesConfigurationControl = wizardPages[FieldbusSlavesGuids.COM3Guid] as FieldbusSlavesConfigurationControl;
            _lanASlavesConfigurationControl = wizardPages[FieldbusSlavesGuids.LANAGuid] as FieldbusSlavesConfigurationControl;
            _lanBSlavesConfigurationControl = wizardPages[FieldbusSlavesGuids.LANBGuid] as FieldbusSlavesConfigurationControl;
            _canBusSlavesConfigurationControl = wizardPages[FieldbusSlavesGuids.CANBusGuid] as FieldbusSlavesConfigurationControl;
            _ioConfigurationControl = wizardPages[IOConfigurationControl.WizardPageId] as IOConfigurationControl;

            AttachEvents();

            // Sets the IO page's initial visibility from the OEM flag. The rack and redundancy
            // handlers later hide or show the same page by their own rack and cluster condition,
            // which replaces this setting.
            _wizardControl.HideWizardPage(_ioConfigurationControl, !AP.Deps.OemFeatures.ShowIOPageInWizard);

            // The model reads the PLC identification through a lambda at each access, so pages see
            // the current selection on the new-project page rather than a value captured here.
            var wizardModel = new WizardModel() { PlcIdentificationProvider = () => _newProjectControl.PlcIdentification };

            // One model instance is shared by every page that implements IWizardPageRequiresModel.
            foreach (var wizardPage in wizardPages.Values)
            {
                if (wizardPage is IWizardPageRequiresModel requiresModel)
                {
                    requiresModel.WizardModel = wizardModel;
                }
            }

            // Each slave page gets a master with a display name and a lambda that reads the
            // matching property of the fieldbus configuration page only when asked, so slave pages
            // follow later changes to that master.
            var com2Master = new WizardFieldbusMaster("COM 2") { MasterReference = () => _fieldbusConfigurationControl.COM2 };
            _com2SlavesConfigurationControl.WizardFieldbusMaster = com2Master;

            var com3Master = new WizardFieldbusMaster("COM 3") { MasterReference = () => _fieldbusConfigurationControl.COM3 };
            _com3SlavesConfigurationControl.WizardFieldbusMaster = com3Master;

            var lanAMaser = new WizardFieldbusMaster("LAN A") { MasterReference = () => _fieldbusConfigurationControl.LANA };
            _lanASlavesConfigurationControl.WizardFieldbusMaster = lanAMaser;

            var lanBMaster = new WizardFieldbusMaster("LAN B") { MasterReference = () => _fieldbusConfigurationControl.LANB };
            _lanBSlavesConfigurationControl.WizardFieldbusMaster = lanBMaster;

            var canBusMaster = new WizardFieldbusMaster("CAN") { MasterReference = () => _fieldbusConfigurationControl.CANBus };
            _canBusSlavesConfigurationControl.WizardFieldbusMaster = canBusMaster;
        }

        /// <summary>
        /// Bridges the shared IWizardModel to a provider function; it holds no PLC value of its
        /// own.
        /// </summary>
        private class WizardModel : IWizardModel
        {
            public Func<_3S.ElreVia.Core.Device.IDeviceIdentification> PlcIdentificationProvider { get; set; }

            /// <summary>
            /// Null when no provider has been set.
            /// </summary>
            public _3S.ElreVia.Core.Device.IDeviceIdentification PlcIdentification => PlcIdentificationProvider?.Invoke();
        }

        /// <summary>
        /// Ties an interface display name to a deferred lookup of the master configured for that
        /// interface.
        /// </summary>
        private class WizardFieldbusMaster : IWizardFieldbusMaster
        {
            private string _name;

            public WizardFieldbusMaster(string name)
            {
                _name = name;
            }

            public Func<WizardFieldbus> MasterReference { get; set; }

            public string InterfaceName => _name;

            /// <summary>
            /// Null when MasterReference has not been set; otherwise re-read on every access.
            /// </summary>
            public WizardFieldbus Master => MasterReference?.Invoke();
        }

        /// <summary>
        /// The current Options-Object which it will change for the Result
        /// </summary>
        public WizardOptions Options
        {
            // Each read rebuilds every listed field from the current page state and returns the
            // stored instance itself, mutated in place, so a caller holding an earlier reference
            // sees the new values. The module, master and slave lists are new on each read.
            get
            {
                _options.ProjectProfile = _profileControl.Profile;
                _options.CommunicationProtocol = _newProjectControl.CommunicationProtocol;
                _options.PlcIdentification = _newProjectControl.PlcIdentification;
                _options.PowerSupplyIdentification = _newProjectControl.PowerSupplyIdentification;
                _options.RackDeviceBase = _newProjectControl.RackDeviceBase;
                _options.DefaultLanguageForAllPous = _profileControl.DefaultLanguageForAllPous;
                _options.IsClusterRedundancyEnable = _newProjectControl.IsClusterRedundancyEnable;
                _options.IsToCreateDirectory = _newProjectControl.IsToCreateDirectory;
                _options.IsOpcRedundancyEnable = _newProjectControl.IsOpcRedundancyEnable;
                _options.ProfibusNetworkCount = _networkExpansionControl.ProfibusNetworkCount;
                _options.NetTypes = _cpuNetsControl.NetTypes;
                _options.NetFailureModes = _cpuNetsControl.NetFailureModes;
                _options.IsCpuRedundancyEnabled = _newProjectControl.IsCpuRedundancyEnabled;
                _options.IsOpcRedundancyEnabled = _newProjectControl.IsOpcRedundancyEnabled;
                _options.IsBusExpensionRedundancyEnable = _newProjectControl.IsBusExpensionRedundancyEnable;
                _options.IsRedundancyHalfClusterWithoutPanel = _newProjectControl.IsRedundancyHalfClusterWithoutPanel;
                _options.IsPowerSupplyRedundancyEnabled = _newProjectControl.IsPowerSupplyRedundancyEnabled;
                _options.ExpansionCableType = _ioConfigurationControl.ExpansionCableType;
                // Programs are collected from all program pages and passed through _features
                // together with PlcIdentification. This relies on PlcIdentification having been
                // assigned a few lines above in this same getter.
                _options.SetPrograms( _features.OverloadPrograms(_options.PlcIdentification, Programs));
                _options.RtsVersion = _newProjectControl.RtsVersion;

                // In no-UI mode, module collection is skipped and NewModules keeps whatever value
                // the options object already had.
                if (!CoDeSysDeviceHelper.IsNoUI)
                {
                    var newModules = new List<WizardModule>();

                    foreach (IHardwareConfig iHardwareConfig in _wizardPages.Where(wP => wP.Value is IHardwareConfig).Select(wP => wP.Value as IHardwareConfig))
                    {
                        // Hidden pages add no modules, for example the IO page when the rack has
                        // no bus connectors or cluster redundancy is on.
                        if (!(iHardwareConfig as IWizardPage).IsHiddenPage)
                        {
                            iHardwareConfig.AddModules(newModules);
                        }
                    }

                    _options.NewModules = newModules;
                }

                var newFieldbusMasters = new List<WizardFieldbusDevices>();

                // Masters are filtered by IsPageEmpty, not IsHiddenPage, so a hidden page that is
                // not empty still contributes its masters.
                foreach (IFieldbusMastersConfig wizardPage in _wizardPages.Where(wP => wP.Value is IFieldbusMastersConfig).Select(wP => wP.Value as IFieldbusMastersConfig))
                {
                    if (!(wizardPage as IWizardPage).IsPageEmpty)
                    {
                        wizardPage.AddFieldbusMasters(newFieldbusMasters);
                    }
                }

                _options.NewFieldbusMasters = newFieldbusMasters;

                var newFieldbusSlaves = new List<WizardFieldbusDevices>();

                // One dictionary is shared by every slave page during this read, so entries one
                // page adds are visible to the pages processed after it. It is recreated on each
                // read.
                var instancePathsInfo = new Dictionary<string, int>();

                foreach (IFieldbusSlavesConfig wizardPage in _wizardPages.Where(wP => wP.Value is IFieldbusSlavesConfig).Select(wP => wP.Value as IFieldbusSlavesConfig))
                {
                    if (!(wizardPage as IWizardPage).IsPageEmpty)
                    {
                        wizardPage.AddFieldbusSlaves(newFieldbusSlaves, instancePathsInfo);
                    }
                }

                _options.NewFieldbusSlaves = newFieldbusSlaves;

                return _options;
            }
            // Pushes only a subset of option fields into the pages. Fields such as NetTypes,
            // ProfibusNetworkCount and ExpansionCableType are read by the getter but not written
            // back here. RefreshProfile then reloads the profile combo from the redundancy state
            // now on the new-project page.
            set
            {
                _options = value;
                _commonTaskProgramsControl.IsConverter = _options.IsConverter;
                _newProjectControl.CommunicationProtocol = _options.CommunicationProtocol;
                _newProjectControl.PlcIdentification = _options.PlcIdentification;
                _newProjectControl.PowerSupplyIdentification = _options.PowerSupplyIdentification;
                _newProjectControl.RackDeviceBase = _options.RackDeviceBase;
                _newProjectControl.IsClusterRedundancyEnable = _options.IsClusterRedundancyEnable;
                _newProjectControl.IsToCreateDirectory = _options.IsToCreateDirectory;
                _newProjectControl.IsOpcRedundancyEnable = _options.IsOpcRedundancyEnable;
                _newProjectControl.IsBusExpensionRedundancyEnable = _options.IsBusExpensionRedundancyEnable;
                _newProjectControl.IsRedundancyHalfClusterWithoutPanel = _options.IsRedundancyHalfClusterWithoutPanel;
                _profileControl.Profile = _options.ProjectProfile;
                _profileControl.DefaultLanguageForAllPous = _options.DefaultLanguageForAllPous;
                RefreshProfile();
            }
        }

        /// <summary>
        /// Lazy query; it is re-evaluated against the page dictionary each time it is enumerated.
        /// </summary>
        private IEnumerable<IProgramWizardPage> ProgramsWizardPage
        {
            get
            {
                return _wizardPages.Where(wP => wP.Value is IProgramWizardPage).Select(wP => wP.Value as IProgramWizardPage);
            }
        }

        /// <summary>
        /// Builds a fresh dictionary on each read, into which every program page adds its own
        /// objects and factories.
        /// </summary>
        private Dictionary<IWizardObject, IImplementationObjectFactory> Programs
        {
            get
            {
                var programs = new Dictionary<IWizardObject, IImplementationObjectFactory>();

                foreach (IProgramWizardPage wPage in ProgramsWizardPage)
                {
                    wPage.AddProgramsToList(programs);
                }

                return programs;
            }
        }

        /// <summary>
        /// Wires the page events to the handlers below. The handlers read their values back from
        /// the pages rather than from the event arguments, except the rack handler, which uses
        /// RackEventArgs.
        /// </summary>
        private void AttachEvents()
        {
            _wizardControl.PageChanged += WizardControl_PageChanged;

            _newProjectControl.CreateFieldbusHeadAsPlcChanged += OnCreateFieldbusHeadAsPlcChanged;
            _newProjectControl.PlcSelectedChanged += OnPlcSelectedChanged;
            _newProjectControl.PowerSupplySelectedChanged += DeviceComboBox_SelectedIndexChanged;
            _newProjectControl.RedundancySelectedChanged += RedundancyComboBox_SelectedIndexChanged;
            _newProjectControl.RackSelectedChanged += RackComboBox_SelectedIndexChanged;
            _newProjectControl.CpuRedundancySelectedChanged += CpuRedundancyComboBox_SelectedIndexChanged;
            _newProjectControl.PowerSupplyRedundancySelectedChanged += PowerSupplyRedundancyComboBox_SelectedIndexChanged;
            _newProjectControl.BusExpensionRedundancyEnableChanged += BusExpensionRedundancyEnableCombo_SelectedIndexChanged;
            _ioConfigurationControl.ExpansionCableTypeSelectedChanged += ExpansionCableTypeComboBox_SelectedIndexChanged;
            _ioConfigurationControl.NumberOfIOPointsWasChanged += NumberOfIOComboBox_QuantityChanged;
            _profileControl.DefaultLanguageChanged += LanguageComboBox_SelectedIndexChanged;
            _profileControl.ProfileChanged += ProfileComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// Goes through the full Options getter, so setting this one flag also refreshes every
        /// other option field and list from the pages.
        /// </summary>
        private void OnCreateFieldbusHeadAsPlcChanged(object sender, EventArgs e)
        {
            Options.IsCreateAsPlc = _newProjectControl.CreateFieldbusHeadAsPlc;
        }

        /// <summary>
        /// Refills profiles for the new PLC, refreshes device-dependent pages, then rebuilds
        /// program lists, whose filtering in BuildProgramWizardPages depends on the PLC.
        /// </summary>
        private void OnPlcSelectedChanged(object sender, EventArgs e)
        {
            // Update the profile to reflect compatibility with the new plc.
            bool AcceptProfile(string str) => AP.Deps.UpdateValidators.Any(c => c.IsAcceptedProfile(_newProjectControl.PlcIdentification, str));
            // A profile is accepted if any registered update validator accepts it for the current
            // PLC. With no validators registered, Any returns false and every profile is rejected.
            _profileControl.FillProfilesComboBox(AcceptProfile);

            DeviceComboBox_SelectedIndexChanged(sender, e);
            BuildProgramWizardPages();
        }

        /// <summary>
        /// Copies PLC, CPU and power-supply data from the new-project page into the IO, CPU-nets
        /// and network-expansion pages. Also called directly when the PLC changes.
        /// </summary>
        private void DeviceComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                _ioConfigurationControl.PlcIdentification = _newProjectControl.PlcIdentification;
                _ioConfigurationControl.PowerSupplyIdentification = _newProjectControl.GetPowerSuplyToExpansion();
                _ioConfigurationControl.IsCpuWithInternalPowerSupply = _newProjectControl.IsCpuWithInternalPowerSupply;
                _ioConfigurationControl.CpuIdentification = _newProjectControl.CpuIdentification;

                _cpuNetsControl.PlcIdentification = _newProjectControl.PlcIdentification;

                _networkExpansionControl.PlcIdentification = _newProjectControl.PlcIdentification;
                _networkExpansionControl.IsCpuWithInternalPowerSupply = _newProjectControl.IsCpuWithInternalPowerSupply;
                _networkExpansionControl.PowerSupplySlotSize = _newProjectControl.PowerSupplySlotSize;
                _networkExpansionControl.CpuSlotSize = _newProjectControl.PlcSlotSize;
            }
            catch (Exception ex)
            {
                // On any failure, builds a diagnostic message from the original message, the
                // selected PLC id and slot size, every entry in the PLC combo, and every device in
                // the device repository.
                var deviceCollection = _3S.ElreVia.Core.Components.ComponentManager.Singleton.InstanceFactory.TryGetSystemInstance
                    <_3S.ElreVia.DeviceObject.IDeviceRepository>().GetAllDevices();

                var msgBuilder = new System.Text.StringBuilder();
                msgBuilder.Append(ex.Message);
                msgBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\n\nComboBox selected value: {0}\t-\tPlcSlotSize: {1}", 
                                                                                          _newProjectControl.PlcIdentification.Id, 
                                                                                          _newProjectControl.PlcSlotSize);

                msgBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\n\nItems in plcCombo:\nCount: {0}", 
                                                                                          _newProjectControl.PlcComboItems.Count);

                foreach (DeviceDescriptionEntry deviceEntry in _newProjectControl.PlcComboItems)
                {
                    msgBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\nnDeviceId: {0}\t-\tDevice: {1}", 
                                                                                              deviceEntry.DeviceIdentification.Id, 
                                                                                              deviceEntry.ToString());
                }

                msgBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\n\nItems in CoDeSys:\nCount: {0}", 
                                                                                          deviceCollection.Length);

                foreach (_3S.ElreVia.DeviceObject.IDeviceDescription device in deviceCollection)
                {
                    msgBuilder.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\nnDeviceId: {0}\t-\tDevice: {1}\t-\tVersion: {2}\t-\tVendor: {3}", 
                                                                                              device.DeviceIdentification.Id, 
                                                                                              device.DeviceInfo.Name, 
                                                                                              device.DeviceIdentification.Version, 
                                                                                              device.DeviceInfo.Vendor);
                }

                // The new exception keeps the original Source and HelpLink, and its inner
                // exception is the original's InnerException.
                throw new Exception(msgBuilder.ToString(), ex.InnerException) { Source = ex.Source, HelpLink = ex.HelpLink };
            }
        }

        /// <summary>
        /// Applies the chosen default language to every program page, together with the current
        /// cluster and CPU redundancy flags.
        /// </summary>
        private void LanguageComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Guid lang = _profileControl.DefaultLanguageForAllPous;

            foreach (IProgramWizardPage iPW in ProgramsWizardPage)
            {
                iPW.SetDefaultLanguage(lang, _newProjectControl.IsClusterRedundancyEnable, _newProjectControl.IsCpuRedundancyEnabled);
            }
        }

        /// <summary>
        /// Decides which of the CPU-nets, network-expansion and IO pages are visible for the chosen
        /// rack, then stores the rack data on the IO page.
        /// </summary>
        private void RackComboBox_SelectedIndexChanged(object sender, RackEventArgs e)
        {
            bool isClusteredSystemCpu = _newProjectControl.IsClusterRedundancyEnable;
            _networkExpansionControl.RackSlots = e.Slots;

            // A CPU with two or more Ethernet ports shows the CPU-nets page; with one or none,
            // that page is hidden.
            bool showCpuNetsPage = CoDeSysDeviceHelper.CountEthernets(_newProjectControl.CpuIdentification) > 1;
            // Example: with profibus max 0, Ethernet max 2 and a rack with HasHotSwapSupport
            // false, the page is hidden. With the same limits and RackDataBase null, the null
            // falls back to true and the page is shown.
            bool showNetworkExpansionPage = (MaxProfibusExtensionInterfaces() != 0 || MaxEthernetExtensionInterfaces() != 0) && (e.RackDataBase?.HasHotSwapSupport ?? true);

            _wizardControl.HideWizardPage(_cpuNetsControl, !showCpuNetsPage);
            _wizardControl.HideWizardPage(_networkExpansionControl, !showNetworkExpansionPage);

            //Se nao tiver barramento de IO nao mostra a pagina de IO.
            _wizardControl.HideWizardPage(_ioConfigurationControl, !(e.RackDataBase?.HasBusConnectors ?? false) || isClusteredSystemCpu);

            // The stored rack database lets the redundancy handler re-evaluate IO page visibility
            // later without a rack event.
            _ioConfigurationControl.RackDeviceDataBase = e.RackDataBase;
            _ioConfigurationControl.RackDeviceBase = _newProjectControl.RackDeviceBase;
        }

        /// <summary>
        /// Applies the same IO-page rule as the rack handler, using the rack database stored on the
        /// IO page, then refreshes the profiles and program languages for the new redundancy state.
        /// </summary>
        private void RedundancyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isClusteredSystemCpu = _newProjectControl.IsClusterRedundancyEnable;
            _networkExpansionControl.IsClusterRedundancyEnabled = isClusteredSystemCpu;
            _wizardControl.HideWizardPage(_ioConfigurationControl, !(_ioConfigurationControl.RackDeviceDataBase?.HasBusConnectors ?? false) || isClusteredSystemCpu);
            RefreshProfile();
            ReloadLanguagesInProgramWizardPages();
        }

        /// <summary>
        /// Either cluster or CPU redundancy selects the redundant profile name; otherwise
        /// String.Empty is passed.
        /// </summary>
        private void RefreshProfile()
        {
            bool isClusterRedundancyEnable = _newProjectControl.IsClusterRedundancyEnable;
            bool isCpuRedundancyEnable = _newProjectControl.IsCpuRedundancyEnabled;

            if (isClusterRedundancyEnable || isCpuRedundancyEnable)
            {
                _profileControl.RefreshProfilesComboBox(_redundantProfile);
            }
            else
            {
                _profileControl.RefreshProfilesComboBox(String.Empty);
            }
        }

        /// <summary>
        /// Forwards the bus-expansion redundancy flag to the IO page only.
        /// </summary>
        private void BusExpensionRedundancyEnableCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ioConfigurationControl.IsBusExpansionRedundancyEnabled = _newProjectControl.IsBusExpensionRedundancyEnable;
        }

        /// <summary>
        /// CPU redundancy also changes the power-supply redundancy choices. It then refreshes
        /// profiles and languages and rebuilds the program lists, since each of these takes the CPU
        /// redundancy flag.
        /// </summary>
        private void CpuRedundancyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ioConfigurationControl.IsCpuRedundancyEnabled = _newProjectControl.IsCpuRedundancyEnabled;
            _newProjectControl.SetPowerSupplyRedundancyConfigurationComboBox(_newProjectControl.IsCpuRedundancyEnabled);
            RefreshProfile();
            ReloadLanguagesInProgramWizardPages();
            BuildProgramWizardPages();
        }

        /// <summary>
        /// Forwards the power-supply redundancy flag to the IO page only.
        /// </summary>
        private void PowerSupplyRedundancyComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ioConfigurationControl.IsPowerSupplyRedundancyEnabled = _newProjectControl.IsPowerSupplyRedundancyEnabled;
        }

        /// <summary>
        /// The profile decides which objects Oem returns for each program page, so the lists are
        /// rebuilt.
        /// </summary>
        private void ProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            BuildProgramWizardPages();
        }

        private void ExpansionCableTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes directly into the stored options object, so the setter must have run before
            // this event fires.
            _options.ExpansionCableType = _ioConfigurationControl.ExpansionCableType;
            UpdateControlStates();
        }

        private void NumberOfIOComboBox_QuantityChanged(object sender, EventArgs e)
        {
            UpdateControlStates();
        }

        /// <summary>
        /// Every page change re-evaluates all pages' control states and the navigation buttons.
        /// </summary>
        private void WizardControl_PageChanged(object sender, PageChangedEventArgs e)
        {
            UpdateControlStates();
        }

        /// <summary>
        /// Re/Loads the languages to Common, Interrupt and Free ProgramWizardPages
        /// </summary>
        private void ReloadLanguagesInProgramWizardPages()
        {
            var isRedundancyEnableCluster = _newProjectControl.IsClusterRedundancyEnable;
            var isRedundancyEnableCpu = _newProjectControl.IsCpuRedundancyEnabled;

            _commonTaskProgramsControl.ReloadLanguages(isRedundancyEnableCluster, isRedundancyEnableCpu);
            _interruptTaskProgramControl.ReloadLanguages(isRedundancyEnableCluster, isRedundancyEnableCpu);
            _freeTaskProgramControl.ReloadLanguages(isRedundancyEnableCluster, isRedundancyEnableCpu);
        }

        /// <summary>
        /// Loads the common, interrupt and free program lists for the current profile. For PLCs the
        /// helper flags, the common list is reduced and the interrupt list is empty, while the free
        /// list is unchanged.
        /// </summary>
        private void BuildProgramWizardPages()
        {
            var profile = _profileControl.Profile;
            var clusterRedundancyEnabled = _newProjectControl.IsClusterRedundancyEnable;
            var cpuRedundancyEnabled = _newProjectControl.IsCpuRedundancyEnabled;
            var commonTaskItems = Oem.GetCommonObjects(profile);
            var isNonNextoPlcDevice = NonNextoDeviceHelper.IsNonNextoPlcDevice(_newProjectControl.PlcIdentification);
            if (isNonNextoPlcDevice)
            {
                // ToArray takes a snapshot of the source first. Task items are kept, and any other
                // item is kept only if its Pou ProgramName is "MainPrg".
                commonTaskItems = commonTaskItems.ToArray().Select(item => new { item, pou = item as Pou })
                                                           .Where(a => a.item is Task || a.pou.ProgramName == "MainPrg")
                                                           .Select(a => a.item);
            }
            var interruptTaskItems = isNonNextoPlcDevice ? Enumerable.Empty<IWizardObject>() : Oem.GetInterruptObjects(profile);
            var freeTaskItems = Oem.GetFreeObjects(profile);

            _commonTaskProgramsControl.LoadObjects(commonTaskItems, clusterRedundancyEnabled, cpuRedundancyEnabled);
            _interruptTaskProgramControl.LoadObjects(interruptTaskItems, clusterRedundancyEnabled, cpuRedundancyEnabled);
            _freeTaskProgramControl.LoadObjects(freeTaskItems, clusterRedundancyEnabled, cpuRedundancyEnabled);

        }

        /// <summary>
        /// Passes the profile and both redundancy flags to every page, hidden ones included. It
        /// refreshes the Prev/Next buttons last, so they reflect the updated pages.
        /// </summary>
        private void UpdateControlStates()
        {
            foreach (KeyValuePair<Guid, IWizardPage> wizardPage in _wizardPages)
                wizardPage.Value.UpdateControlsState(_profileControl.Profile, _newProjectControl.IsClusterRedundancyEnable, _newProjectControl.IsCpuRedundancyEnabled);
            _wizardControl.UpdatePrevNextButtons();
        }

        /// <summary>
        /// A null setting becomes 0 through the ?? operator, and the value's text is then parsed.
        /// For example, "4" gives 4, while "abc" or a missing setting gives 0.
        /// </summary>
        private int GetPlcSetting(string sectionName, string subSectionName, string configurationName)
        {
            if (!int.TryParse((Devices.DeviceData.TargetDevice.GetTargetSetting(_newProjectControl.PlcIdentification, sectionName, subSectionName, configurationName) ?? 0).ToString(), out var result)) result = 0;
            return result;
        }

        /// <summary>
        /// Re-parses the int that GetPlcSetting already returns, which yields the same value. A
        /// nonzero result allows the rack handler to show the network-expansion page.
        /// </summary>
        int MaxProfibusExtensionInterfaces()
        {
            if (!int.TryParse((GetPlcSetting("mastertool_configuration", "profibus_extension_interface_config", "max_interfaces")).ToString(), out var result)) result = 0;
            return result;
        }

        /// <summary>
        /// Same as MaxProfibusExtensionInterfaces for the Ethernet extension section. Either limit
        /// being nonzero is enough to make the page eligible.
        /// </summary>
        int MaxEthernetExtensionInterfaces()
        {
            if (!int.TryParse((GetPlcSetting("mastertool_configuration", "ethernet_extension_interface_config", "max_interfaces")).ToString(), out var result)) result = 0;
            return result;
        }
    }
}
