/*
 * Turns the target wizard's XML description of a controller into diagram hardware: a CPU module,
 * racks, and the power supply, CPU, network and I/O modules those racks hold. The public entry
 * points read the rack model, power, cable and network settings from the XML into a
 * HardwareOptions object and build its ordered module list. AddCPU then creates the CPU and hands
 * over to CreateHardware. CreateHardware splits the module list into racks by slot width, draws
 * one rack shape per list, and lets CreateModules add each device to the project and to its rack
 * slot. An unknown CPU or an incompatible rack is reported to the wizard message storage, and the
 * install goes on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase.Enuns;
using CodeObject;
using Nevron.Diagram;
using Utility.Xml;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.ShapeControllers.Modules;
using Evsatro.DiagramEditor.Base;
using static Evsatro.DiagramEditor.AP;

// ReSharper disable LocalizableElement

namespace Evsatro.DiagramEditor.Wizard
{
    /// <summary>
    /// Holds per-run counters in instance fields, so one instance should run one install at a time;
    /// CreateHardware resets the counters at the start of each run.
    /// </summary>
    public class HardwareWizard
    {
        #region --- Fields -----------------------------------------------------------------------

        /// <summary>
        /// Compares device identification ids in CreateModules, to tell NX5000 modules from NX5001
        /// modules when network parameters are set.
        /// </summary>
        private static readonly StringComparer DeviceIdCmp = DeviceIdentificationEqualityComparer.StrCmp;

        /// <summary>
        /// Set to the full module count in CreateHardware, then lowered by one for each module
        /// CreateModules processes, so it holds how many are still to be created.
        /// </summary>
        private int _qttOfModules;

        /// <summary>
        /// Counts the rack shapes drawn in the current run; CreateHardware only counts racks when a
        /// rack model was chosen, so it stays 0 without one.
        /// </summary>
        private int _qttOfRacks;

        /// <summary>
        /// Counts the modules in the I/O category placed in racks so far, and is compared in
        /// CreateModules with the CPU's I/O module limit.
        /// </summary>
        private int _qttOfIoModules;
        #endregion

        /// <summary>
        /// Resolves the bus object and the wizard services from Deps, then runs the overload below
        /// with them.
        /// </summary>
        public void InstallHardwareFromWizard(ObjectRef nextoBusRef)
        {
            // The bus device is passed on as a stub; GetRackFromXml and AddCPU later reach its
            // parent and project through it.
            var nextoBusStub = Deps.Stubber.ToStub(nextoBusRef.ProjectHandle, nextoBusRef.ObjectGuid);
            var xmlProvider = Deps.TargetWizardMonitor.WizardXmlProvider;
            var redundancyInfo = new TargetWizardRedundancyInfo(null, xmlProvider);
            var rackModelsProvider = Deps.NextoRackModelsProvider;
            var messageStorage = Deps.TargetWizardMessageStorage;

            InstallHardwareFromWizard(nextoBusStub, xmlProvider, redundancyInfo, rackModelsProvider,
                messageStorage);
        }

        /// <summary>
        /// Reads the wizard XML into HardwareOptions and builds the module list, then AddCPU draws
        /// the CPU and all hardware. Rack lookups may add warnings to messageStorage before any
        /// module is built.
        /// </summary>
        public void InstallHardwareFromWizard(IMetaObjectStub nextoBusStub, TargetWizard.ITargetWizardXmlProvider xmlProvider,
            ITargetWizardRedundancyInfo redundancyInfo,
            Wizard.Services.Rack.INextoRackModelsProvider rackModelsProvider, TargetWizard.Messages.ITargetWizardMessageStorage messageStorage)
        {
            var xml = xmlProvider.WizardXml;
            // The expansion cable enum (Custom when the attribute is absent) is stored as its
            // numeric value in invariant text. CreateHardware later writes this text into the
            // cable parameter of each bus expansion module.
            var expansionCableType = ((int)XmlReader.GetAttributeEnumByXPath(xml, "Nexto/Bus/@ExpansionCable",
                ExpansionCableInfoEnum.Custom)).ToString(CultureInfo.InvariantCulture);

            // Initializer members run in order, so the rack lookup and its warnings happen before
            // the module list below is built.
            var deviceOptions = new Devices.Wizard.HardwareOptions
            {
                IsClusterRedundancyEnable = redundancyInfo.RedundancyInfo == RedundancyInfoEnum.ClusterRedundancy,
                ProfibusNetworkCount = GetProfibusNetworkCount(xml),
                RackDeviceBase = GetRackFromXml(nextoBusStub, xmlProvider, rackModelsProvider, messageStorage),
                ExpansionCableType = expansionCableType,
                IsPowerSupplyRedundancyEnabled = XmlReader.GetAttributeBoolByXPath(xml, "Nexto/Bus/@RedundantPower", false)
            };

            // The power-redundancy flag is read from the finished options, so the extra power
            // supply follows the RedundantPower attribute; CPU redundancy comes from the
            // redundancy info instead.
            deviceOptions.SetNewModules(BuildModulesFromXml(xml, deviceOptions.IsPowerSupplyRedundancyEnabled,
                redundancyInfo.RedundancyInfo == RedundancyInfoEnum.CpuRedundant, messageStorage));

            AddCPU(nextoBusStub, deviceOptions);
        }

        #region --- Private Methods --------------------------------------------------------------
        /// <summary>
        /// Adds a shape with CustomizedNewCommand.CreatingNew forced to true, then puts back the
        /// value it had before, so a caller already inside a creation keeps its own setting.
        /// </summary>
        private static void AddShape(DiagramEditorWrapper editor, NShape shape)
        {
            bool isCreatingNew = Commands.CustomizedNewCommand.CreatingNew;
            Commands.CustomizedNewCommand.CreatingNew = true;
            editor.Document.ActiveLayer.AddChild(shape);
            Commands.CustomizedNewCommand.CreatingNew = isCreatingNew;
        }

        /// <summary>
        /// Counts the Profibus networks from the XML. Each single network counts once, and two
        /// redundant entries make one network. For example, 3 single and 3 redundant entries give 3
        /// + 3 / 2 = 4, because the integer division drops the odd redundant entry.
        /// </summary>
        private int GetProfibusNetworkCount(XElement wizardXml)
        {
            var xmlPbNetworks = wizardXml
                .XPathSelectElements("Nexto/NetworkExpansion/Profibus");

            int multipleNetworkCount = 0;
            int dualNetworkCount = 0;

            foreach (var xmlNetwork in xmlPbNetworks)
            {
                // A network with no Mode attribute counts as single, and so does any mode other
                // than Redundant, compared ignoring case.
                string mode = xmlNetwork.Attribute("Mode")?.Value ?? "Single";

                if (string.Equals(mode, "Redundant", StringComparison.OrdinalIgnoreCase))
                {
                    dualNetworkCount++;
                }
                else
                {
                    multipleNetworkCount++;
                }
            }

            return multipleNetworkCount + (dualNetworkCount / 2);
        }

        /// <summary>
        /// Picks the rack model for the controller. With no RackModel attribute it returns the
        /// first rack the controller offers, or null. With a requested name it returns the matching
        /// rack (name compared ignoring case); otherwise it records a warning and returns null, so
        /// no rack shapes are drawn later.
        /// </summary>
        private Devices.ShapeControllers.DevicesBase.RackBase GetRackFromXml(
            IMetaObjectStub nextoBusStub,
            TargetWizard.ITargetWizardXmlProvider xmlProvider,
            Wizard.Services.Rack.INextoRackModelsProvider rackModelsProvider,
            TargetWizard.Messages.ITargetWizardMessageStorage messageStorage)
        {
            // Racks are listed for the bus device's parent device, whose identification and name
            // are also used in the warnings below.
            var targetDevice = nextoBusStub.GetParent().To<IDeviceObject>();
            var devices = rackModelsProvider.GetRacks(targetDevice.DeviceIdentification);
            
            var rackModelName = XmlReader.GetAttributeStringByXPath(xmlProvider.WizardXml, "Nexto/Bus/@RackModel", string.Empty);
            var specificRackRequested = !string.IsNullOrWhiteSpace(rackModelName);
            
            var anyRackAvailable = devices.Any();

            if (!specificRackRequested)
            {
                // Without a requested model, an empty rack list is not reported; the install
                // simply goes on without racks.
                return anyRackAvailable ? devices.First() : null;
            }

            // A model was asked for but the controller offers no racks at all, so a different
            // warning from the no-match case below is stored.
            if (!anyRackAvailable)
            {
                var rackssNotSupportedMessage = string.Format(CultureInfo.InvariantCulture,
                    StringsLocal.TargetDevice_RacksNotSupported, targetDevice.DeviceInfo.Name);
                
                messageStorage.AddMessage(Severity.Warning, rackssNotSupportedMessage);

                return null;
            }

            var matchingRack = devices.FirstOrDefault(r => string.Equals(r.Name, rackModelName, StringComparison.OrdinalIgnoreCase));

            if (matchingRack != null)
            {
                return matchingRack;
            }

            var rackIncompatibleMessage = string.Format(CultureInfo.InvariantCulture,
                StringsLocal.CpuDataBase_RackNotCompatible, rackModelName, targetDevice.DeviceInfo.Name);
            
            messageStorage.AddMessage(Severity.Warning, rackIncompatibleMessage);
            
            return null;
        }

        /// <summary>
        /// Builds the module list in a fixed order: power supplies, then CPU, then network modules,
        /// then I/O modules. DistributeModulesIntoRacks fills racks in list order, so this order
        /// decides which rack and slot each module ends up in.
        /// </summary>
        private List<WizardModule> BuildModulesFromXml(XElement wizardXml, bool isPowerRedundant,
            bool isCpuRedundant, TargetWizard.Messages.ITargetWizardMessageStorage messageStorage)
        {
            var modules = new List<WizardModule>();

            var cpuDescription = GetCpuDescriptionFromXml(wizardXml);
            // A missing CPU is reported as an error, but the list is still built; AddCpuModules
            // then adds nothing for it.
            if (cpuDescription == null)
            {
                messageStorage.AddMessage(Severity.Error, StringsLocal.FileNewFromXmlCommand_Error_CpuIdNotFound);
            }

            AddPowerModules(wizardXml, isPowerRedundant, modules);

            AddCpuModules(cpuDescription, isCpuRedundant, modules);

            AddNetworkModules(wizardXml, modules);

            AddIoModules(wizardXml, modules);

            return modules;
        }

        /// <summary>
        /// Finds the CPU description: first by the Model attribute, read as a device name, else
        /// through the CPU id mapped from the target Id. Either path returns the newest description
        /// of that device, or null when the device is unknown.
        /// </summary>
        private IDeviceDescription GetCpuDescriptionFromXml(XElement wizardXml)
        {

            // This lookup uses an absolute path from the document root, while the fallback below
            // is relative to the wizard element.
            var model = XmlReader.GetAttributeStringByXPath(wizardXml, "/Wizard/Target/@Model", null);
            if (model != null)
            {
                return GetDeviceDescription(model);
            }

            string targetId = XmlReader.GetAttributeStringByXPath(wizardXml, "Target/@Id", null);
            // The false argument asks for the CPU id without cluster redundancy, unlike AddCPU,
            // which passes the wizard's cluster setting.
            string cpuId = CoDeSysDeviceHelper.GetCpuIdByTargetId(targetId, false);
            var deviceBase = Devices.DeviceBuilder.FindDeviceById(cpuId);
            if (deviceBase == null)
            {
                return null;
            }

            return Deps.GetNewestDeviceDescription.Execute(deviceBase.DeviceType, deviceBase.DeviceId);
        }

        /// <summary>
        /// Adds one power supply module, and a second one when power redundancy is on. Nothing is
        /// added when the PowerModel attribute is empty or names an unknown device.
        /// </summary>
        private void AddPowerModules(XElement wizardXml, bool isPowerRedundant, List<WizardModule> modules)
        {
            string powerModel = XmlReader.GetAttributeStringByXPath(wizardXml, "Nexto/Bus/@PowerModel", string.Empty);
            if (string.IsNullOrEmpty(powerModel))
            {
                return;
            }

            var powerModelDescription = GetDeviceDescription(powerModel);
            if (powerModelDescription == null)
            {
                return;
            }

            modules.Add(new WizardModule(powerModelDescription));
            if (isPowerRedundant)
            {
                // The redundant copy is built with the second argument 1, while the first keeps
                // the default slot, which CreateModules treats as -1 (choose a slot itself).
                modules.Add(new WizardModule(powerModelDescription, 1));
            }
        }

        /// <summary>
        /// Adds the CPU module and, for CPU redundancy, its redundant variant, looked up by the CPU
        /// name with "R" appended (a CPU named "ABC" looks for "ABCR"). If that name is unknown,
        /// only the single CPU is added.
        /// </summary>
        private void AddCpuModules(IDeviceDescription cpuDescription, bool isCpuRedundant,
            List<WizardModule> modules)
        {
            if (cpuDescription == null)
            {
                return;
            }

            modules.Add(new WizardModule(cpuDescription));
            if (!isCpuRedundant)
            {
                return;
            }

            var rcpuModelName = string.Format(CultureInfo.InvariantCulture, "{0}R", cpuDescription.DeviceInfo.Name);
            var rcpu = GetDeviceDescription(rcpuModelName);

            if (rcpu != null)
            {
                modules.Add(new WizardModule(rcpu));
            }
        }

        /// <summary>
        /// Adds one NX5001 module per Profibus entry and one NX5000 module per Ethernet entry, each
        /// tagged with a NetworkType. CreateModules reads that type later to set redundancy and
        /// failure parameters.
        /// </summary>
        private void AddNetworkModules(XElement wizardXml, List<WizardModule> modules)
        {
            var profibusNetworks = wizardXml
                .XPathSelectElements("Nexto/NetworkExpansion/Profibus");
            foreach (var profibusNetwork in profibusNetworks)
            {
                // The description is fetched again for every entry; if the device type has no
                // description, that entry is skipped and no module is added.
                var nx5001 = Deps.GetNewestDeviceDescriptionByDeviceType.Execute<Evsatro.Devices.ShapeControllers.Modules.NX5001>();
                if (nx5001 == null)
                {
                    continue;
                }

                string modeText = XmlReader.GetAttributeString(profibusNetwork, "Mode", "Single");
                // Any mode other than Redundant, including a missing one, gives a single network.
                NetworkType type = modeText.Equals("Redundant", StringComparison.OrdinalIgnoreCase)
                    ? NetworkType.Redundant
                    : NetworkType.Single;

                modules.Add(new WizardModule(nx5001, type));
            }

            var ethernetNetworks = wizardXml.XPathSelectElements("Nexto/NetworkExpansion/Ethernet");
            foreach (var ethernetNetwork in ethernetNetworks)
            {
                var nx5000 = Deps.GetNewestDeviceDescriptionByDeviceType.Execute<Evsatro.Devices.ShapeControllers.Modules.NX5000>();
                if (nx5000 == null)
                {
                    continue;
                }

                string modeText = XmlReader.GetAttributeString(ethernetNetwork, "Mode", "Single");
                bool canDisable = XmlReader.GetAttributeBool(ethernetNetwork, "Failure", false);

                // Maps Mode and Failure to a type: NicTeam with Failure gives
                // RedundantFailureEnable, NicTeam without it gives RedundantFailureDisable, any
                // other mode with Failure gives SingleFailureEnable, and otherwise Single.
                NetworkType type;
                if (modeText.Equals("NicTeam", StringComparison.OrdinalIgnoreCase))
                {
                    type = canDisable ? NetworkType.RedundantFailureEnable : NetworkType.RedundantFailureDisable;
                }
                else
                {
                    type = canDisable ? NetworkType.SingleFailureEnable : NetworkType.Single;
                }

                modules.Add(new WizardModule(nx5000, type));
            }
        }

        /// <summary>
        /// Adds Count copies of each IoModel module, in XML order. An unknown model name adds
        /// nothing for that entry, and a Count of zero or less also adds nothing, because the loop
        /// does not run.
        /// </summary>
        private void AddIoModules(XElement wizardXml, List<WizardModule> modules)
        {
            var ioExpansions = wizardXml.XPathSelectElements("Nexto/IoExpansion/Module");
            foreach (var exp in ioExpansions)
            {
                var ioName = XmlReader.GetAttributeString(exp, "IoModel", string.Empty);
                var count = XmlReader.GetAttributeInt(exp, "Count");

                var moduleDesc = GetDeviceDescription(ioName);
                if (moduleDesc != null)
                {
                    for (int i = 0; i < count; i++)
                    {
                        modules.Add(new WizardModule(moduleDesc));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a device name to the newest description of that device, or null when no device has
        /// that name.
        /// </summary>
        private IDeviceDescription GetDeviceDescription(string deviceName)
        {
            var deviceBase = Devices.DeviceBuilder.GetDeviceByName(deviceName);
            if (deviceBase == null)
            {
                return null;
            }

            return Deps.GetNewestDeviceDescription.Execute(deviceBase.DeviceType, deviceBase.DeviceId);
        }

        /// <summary>
        /// Same as the name overload, but starts from a device object; a null device, such as a
        /// missing bus expansion or power supply, gives a null description.
        /// </summary>
        private IDeviceDescription GetDeviceDescription(DevicesShapeControllers.DevicesBase.IDeviceBase deviceBase)
        {
            if (deviceBase == null)
            {
                return null;
            }

            return Deps.GetNewestDeviceDescription.Execute(deviceBase.DeviceType, deviceBase.DeviceId);
        }

        /// <summary>
        /// Builds all hardware below the CPU stub. It chooses the bus expansion and power supply
        /// devices for extra racks, splits the modules into racks, draws each rack and fills it,
        /// then sets the cable parameter on bus expansion modules. At the end it may block library
        /// bands once the I/O module limit is reached, even when options is null.
        /// </summary>
        private void CreateHardware(IMetaObjectStub cpuStub,
            DiagramEditorWrapper editor, Devices.Wizard.HardwareOptions options)
        {
            if (options != null)
            {
                var slotDevice = (Devices.ShapeControllers.DevicesBase.ModuleBase)null;
                var powerSupplyBase = (Devices.ShapeControllers.DevicesBase.ModuleBase)null;
                // Without a rack model the capacity has no practical limit, so
                // DistributeModulesIntoRacks keeps all modules in its first list and a single pass
                // creates them with no rack.
                var rackCapacity = int.MaxValue;

                if (options.RackDeviceBase != null)
                {
                    rackCapacity = (int)options.RackDeviceBase.Slots;
                    // The wizard's power supply is the first module whose device data is a power
                    // supply but not a CPU, so CPU modules that also supply power are not picked
                    // here.
                    var powerSupplyWizardModule = options.NewModules.FirstOrDefault(m =>
                    {
                        var db = Devices.DeviceBuilder.GetDeviceByName(m.DeviceDescription.DeviceInfo.Name);
                        return db != null &&
                               typeof(Evsatro.Devices.DeviceData.DevicesBase.IPowerSupply).IsAssignableFrom(db.DeviceDataType) &&
                               !typeof(Evsatro.Devices.DeviceData.DevicesBase.ICpuDevice).IsAssignableFrom(db.DeviceDataType);
                    });

                    // For a CPU recognised by AP.NextoNX.Looks.Cpu.IsDevice, extra racks are
                    // linked with an NX4000 module. They get an NX8000 power supply when the
                    // wizard chose none.
                    if (AP.NextoNX.Looks.Cpu.IsDevice(cpuStub))
                    {
                        slotDevice = Devices.DeviceBuilder.DeviceList.OfType<NX4000>().FirstOrDefault();
                        if (powerSupplyWizardModule == null)
                        {
                            powerSupplyBase = Devices.DeviceBuilder.DeviceList.OfType<NX8000>().FirstOrDefault();
                        }
                    }
                    
                    if (powerSupplyWizardModule != null)
                    {
                        powerSupplyBase = Devices.DeviceBuilder.GetDeviceByName(powerSupplyWizardModule.DeviceDescription.DeviceInfo.Name) as Devices.ShapeControllers.DevicesBase.ModuleBase;
                        // A chosen power supply that is itself a bus expansion already links
                        // racks, so no separate bus expansion module is added to rack lists.
                        if (powerSupplyBase is Evsatro.Devices.DeviceData.DevicesBase.IBusExpansion)
                        {
                            slotDevice = null;
                        }
                    }
                  
                }

                var devicesPerRack = DistributeModulesIntoRacks(options.NewModules, rackCapacity, slotDevice, powerSupplyBase, options.IsPowerSupplyRedundancyEnabled);
                _qttOfModules = options.NewModules.Count;
                _qttOfRacks = 0;
                _qttOfIoModules = 0;
                var oscilloscopeGuid = Guid.Empty;

                // New racks are stacked downward from the rack model's shape position, 700 units
                // apart. For example, a model centred at (0, 0) gives racks at Y = 0, 700, 1400.
                var rackCenter = options.RackDeviceBase?.Shape.Center ?? new PointF();
                foreach (var listOfModules in devicesPerRack)
                {
                    Devices.ShapeControllers.DevicesBase.RackBase rackShape = null;
                    if (options.RackDeviceBase != null)
                    {
                        _qttOfRacks++;

                        // Each rack is a new device with a fresh Guid, cloned from the chosen rack
                        // model, and its shape is added before its modules are created.
                        rackShape = Devices.DeviceBuilder.CreateDeviceFromDeviceBase(options.RackDeviceBase, Guid.NewGuid(), editor.Configuration) as Devices.ShapeControllers.DevicesBase.RackBase;
                        rackShape.Shape.Center = rackCenter;
                        AddShape(editor, rackShape.GetShape());
                        rackCenter.Y += 700;
                    }                    

                    var guidOscilloscope = CreateModules(cpuStub, rackShape, listOfModules, options);
                    // Keeps the latest non-empty GUID returned by CreateModules, so a rack without
                    // that module does not clear a value found in an earlier rack.
                    oscilloscopeGuid = guidOscilloscope.Equals(Guid.Empty) ? oscilloscopeGuid : guidOscilloscope;

                    // After a rack is filled, every bus expansion module in it gets the wizard's
                    // expansion cable type written into parameter 0x61001001 of its connector, and
                    // its editor is saved even when no parameter was found.
                    foreach (var module in rackShape?.Data.GetModules() ?? Enumerable.Empty<Devices.DeviceData.DevicesBase.ModuleDataBase>())
                    {
                        if (module is Devices.DeviceData.DevicesBase.IBusExpansion)
                        {
                            var treeEditor = new Utilities.Editor(module.MetaObject);
                            var masterToolContDesc = ParameterHelper.GetMasterToolConnector(module.DeviceObject);
                            if (masterToolContDesc != null)
                            {
                                var param = ParameterHelper.GetConnectorParameter(0x61001001, masterToolContDesc);
                                if (param != null)
                                {
                                    ParameterHelper.SetParameter(options.ExpansionCableType, treeEditor, param, "Value");
                                }
                            }
                            treeEditor.Save(true);
                        }
                    }
                }

                // With a single rack, or without power redundancy, power supplies that are also
                // bus expansions in the CPU's rack get the same parameter set to "0" instead of
                // the cable type.
                if (_qttOfRacks == 1 || !options.IsPowerSupplyRedundancyEnabled)
                {
                    if (cpuStub != null)
                    {
                        var cpuData = Devices.DeviceData.Configuration.FindDevice(cpuStub) as Devices.DeviceData.DevicesBase.CpuDataBase;
                        if (cpuData != null)
                        {
                            foreach (var module in cpuData.Rack.GetModules())
                            {
                                if (module is Devices.DeviceData.DevicesBase.IPowerSupply && module is Devices.DeviceData.DevicesBase.IBusExpansion)
                                {
                                    var treeEditor = new Utilities.Editor(module.MetaObject);
                                    var masterToolContDesc = ParameterHelper.GetMasterToolConnector(module.DeviceObject);
                                    if (masterToolContDesc != null)
                                    {
                                        var param = ParameterHelper.GetConnectorParameter(0x61001001, masterToolContDesc);
                                        if (param != null)
                                        {
                                            ParameterHelper.SetParameter("0", treeEditor, param, "Value");
                                        }
                                    }
                                    treeEditor.Save(true);
                                }
                            }
                        }
                    }
                }
            }

            // Checks the diagram's total I/O modules against the limit after all racks are built,
            // as a second check beside the per-module check in CreateModules.
            if (editor.TotalOfIOModules() >= CoDeSysDeviceHelper.NumberLimitOfIOModules() && Evsatro.DiagramEditor.LibraryBrowserWrapper.InstanciaLib != null)
                Evsatro.DiagramEditor.LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(new int[] { 41200, 41100 }, true);
        }

        /// <summary>
        /// Splits the module list into per-rack lists by slot width. When more than one rack is
        /// needed, every full rack and the last rack end with a bus expansion module placed at the
        /// last slots, and each new rack starts with the power supply (twice if redundant).
        /// Example: capacity 10, expansion width 1, power width 1, seven modules of width 2. The
        /// first rack takes four modules (fill 8), since a fifth would pass the limit of 9, and
        /// gets the expansion at slot 9. The second rack holds the power supply, three modules and
        /// the expansion at slot 9.
        /// </summary>
        private List<List<WizardModule>> DistributeModulesIntoRacks(List<WizardModule> originalModules, int rackCapacity,
            Devices.ShapeControllers.DevicesBase.ModuleBase busExpansionModule,
            Devices.ShapeControllers.DevicesBase.ModuleBase powerSupplyModule, 
            bool isPowerRedundant)
        {
            var racks = new List<List<WizardModule>>();
            var moduleList = new List<WizardModule>();

            racks.Add(moduleList);

            int currentFill = 0;

            // A null bus expansion gives width 0, so the whole rack capacity stays usable.
            int busExpansionWidth = (int)(busExpansionModule?.Slots ?? 0);
            var busExpansionDesc = GetDeviceDescription(busExpansionModule);

            var powerSupplyDesc = GetDeviceDescription(powerSupplyModule);

            // Holds the width still to be placed; it drops by each module's width, so the
            // multi-rack test below sees only the modules not yet placed.
            int totalModulesWidth = originalModules.Sum(m => GetModuleWidth(m.DeviceDescription));
            foreach (var module in originalModules)
            {
                int moduleWidth = GetModuleWidth(module.DeviceDescription);
                // Space is kept for the bus expansion as soon as another rack exists or the
                // remaining modules cannot fit in this one, so the first rack keeps its full
                // capacity when everything fits.
                bool isMultiRack = racks.Count > 1 || currentFill + totalModulesWidth > rackCapacity;
                int limitForCurrentRack = (busExpansionModule != null) && isMultiRack ? rackCapacity - busExpansionWidth : rackCapacity;

                if (currentFill + moduleWidth > limitForCurrentRack)
                {
                    
                    // The closing bus expansion goes into the rack being left, at the slot right
                    // after the usable space.
                    if((busExpansionModule != null) && isMultiRack && busExpansionDesc != null)
                    {
                        int slot = rackCapacity - busExpansionWidth;
                        moduleList.Add(new WizardModule(busExpansionDesc, slot));
                    }

                    moduleList = new List<WizardModule>();
                    racks.Add(moduleList);
                    currentFill = 0;
                    // Add implicit power supply to new racks
                    if (powerSupplyDesc != null)
                    {
                        moduleList.Add(new WizardModule(powerSupplyDesc));
                        currentFill += (int)powerSupplyModule.Slots;
                        if (isPowerRedundant)
                        {
                            moduleList.Add(new WizardModule(powerSupplyDesc));
                            currentFill += (int)powerSupplyModule.Slots;
                        }
                    }
                }

                // A module wider than the limit is still added to the new rack; only the start of
                // a new rack is decided here.
                moduleList.Add(module);
                currentFill += moduleWidth;
                totalModulesWidth -= moduleWidth;
            }

            // The last rack gets a bus expansion as well, so it also has an expansion module when
            // several racks exist; a single rack gets none.
            if(racks.Count > 1 && busExpansionDesc != null)
            {
                int slot = rackCapacity - busExpansionWidth;
                moduleList.Add(new WizardModule(busExpansionDesc, slot));
            }

            return racks;
        }

        /// <summary>
        /// Returns the slot width of a module: 0 for a null description, the device's Slots for a
        /// known ModuleBase, and 1 for any other device.
        /// </summary>
        private int GetModuleWidth(IDeviceDescription deviceDesc)
        {
            if (deviceDesc == null)
            {
                return 0;
            }

            var deviceBase = Devices.DeviceBuilder.FindDeviceById(deviceDesc.DeviceIdentification.Id) as Devices.ShapeControllers.DevicesBase.ModuleBase;

            if (deviceBase != null)
            {
                return (int)deviceBase.Slots;
            }

            return 1;
        }

        /// <summary>
        /// Creates each module's project device, places it in the rack, and sets network,
        /// redundancy and address parameters. It returns the GUID of the last NX4010 module
        /// created, or Guid.Empty if there is none. usedSlots tracks the next free slot as modules
        /// are placed in list order.
        /// </summary>
        private Guid CreateModules(IMetaObjectStub cpuStub,
            Devices.ShapeControllers.DevicesBase.RackBase rackBase,
            IEnumerable<WizardModule> newModules,
            Devices.Wizard.HardwareOptions options)
        {
            var oscilloscopeGuid = Guid.Empty;
            var limitNumberOfIOModules = CoDeSysDeviceHelper.GetLimitOfIOModulesFrom(cpuStub);

            var rackData = rackBase?.Data;
            int usedSlots = 0;
            bool redundancy = false;
            int virtualPowerCounter = 0;

            foreach (var wizardModule in newModules)
            {
                var moduleDevice = wizardModule.DeviceDescription;
                var categoryPlc = moduleDevice.DeviceInfo.Categories;
                // Modules in category 0x1000 or 43000 count as virtual power; the first one is the
                // CPU device itself, and later ones are created next to the CPU under its parent.
                bool isVirtualPower = Devices.DeviceCategories.HasCategory(categoryPlc, 0x1000) || Devices.DeviceCategories.HasCategory(categoryPlc, 43000);

                var targetProjectHandle = cpuStub.ProjectHandle;
                IDeviceObject moduleDeviceObject = null;
                if (isVirtualPower && virtualPowerCounter == 0)
                {
                    moduleDeviceObject = cpuStub.To<IDeviceObject>();
                    virtualPowerCounter++;
                }
                else
                {
                    // Ordinary modules are created under the CPU object; only the second and later
                    // virtual power modules go under the CPU's parent.
                    Guid targetObjectGuid = (isVirtualPower && virtualPowerCounter > 0) ? cpuStub.ParentObjectGuid : cpuStub.ObjectGuid;
                    moduleDeviceObject = CoDeSysDeviceHelper.CreateAndAddDeviceToProject(
                        targetProjectHandle,
                        targetObjectGuid,
                        moduleDevice.DeviceIdentification,
                        wizardModule.DeviceName);
                }

                var moduleDeviceGuid = moduleDeviceObject.MetaObject.ObjectGuid;
                var firstModuleDataBase = Devices.DeviceData.Configuration.FindDevice(moduleDeviceObject.MetaObject) as
                    Devices.DeviceData.DevicesBase.ModuleDataBase;

                if (firstModuleDataBase != null)
                {
                    var moduleDevice2 = Devices.DeviceBuilder.FindDevice(firstModuleDataBase) as
                        Devices.ShapeControllers.DevicesBase.ModuleBase;

                    var moduleSlots = (int)moduleDevice2.Slots;

                    // A module that would pass the rack's slot count is still created and
                    // configured below, but not placed in the rack; without a rack no module is
                    // placed.
                    if (rackBase != null && usedSlots + moduleSlots <= rackBase.Slots)
                    {
                        if (firstModuleDataBase is Devices.DeviceData.DevicesBase.IPowerSupply)
                        {
                            int positionPreferedSlot = wizardModule.Slot;
                            // A power supply with no requested slot takes the next free slot. If
                            // the rack already has a power supply and this one is not a bus
                            // expansion, it goes to TotalSlots - 2 and leaves usedSlots unchanged.
                            // For example, a second supply in a 10-slot rack lands at slot 8.
                            if (wizardModule.Slot == -1)
                            {
                                positionPreferedSlot = usedSlots;
                                if (rackData.GetModuleCount(typeof(Devices.DeviceData.DevicesBase.IPowerSupply)) > 0 &&
                                    !(firstModuleDataBase is Devices.DeviceData.DevicesBase.IBusExpansion))
                                {
                                    positionPreferedSlot = rackData.TotalSlots - 2;
                                }
                                else
                                {
                                    usedSlots += moduleSlots;
                                }
                            }
                            else
                            {
                                usedSlots += moduleSlots;
                            }
                            rackData.AddDevice(firstModuleDataBase, positionPreferedSlot, moduleSlots);
                        }
                        else
                        {
                            // A requested slot moves the fill position there. For example, a bus
                            // expansion of width 1 at slot 9 leaves usedSlots at 10.
                            usedSlots = wizardModule.Slot == -1 ? usedSlots : wizardModule.Slot;
                            rackData.AddDevice(firstModuleDataBase, usedSlots, moduleSlots);
                            usedSlots += moduleSlots;

                            // Modules in category 41000 count toward the CPU's I/O limit; reaching
                            // the limit exactly blocks the library bands once.
                            if (Devices.DeviceCategories.IsDescendetCategory(firstModuleDataBase.DeviceObject.DeviceInfo.Categories, 41000))
                            {
                                _qttOfIoModules++;
                                if (_qttOfIoModules == limitNumberOfIOModules && Evsatro.DiagramEditor.LibraryBrowserWrapper.InstanciaLib != null)
                                    Evsatro.DiagramEditor.LibraryBrowserWrapper.InstanciaLib.BlockLibraryBands(new int[] { 41200, 41100 }, true);
                            }
                        }
                    }

                    if (moduleDevice2 is Evsatro.Devices.ShapeControllers.Modules.NX4010)
                    {
                        oscilloscopeGuid = moduleDeviceGuid;
                    }

                    // Each bus expansion created also gets its rack number set, whether or not it
                    // was placed in a rack.
                    if (firstModuleDataBase is Evsatro.Devices.DeviceData.DevicesBase.IBusExpansion iBusExpansion)
                    {
                        iBusExpansion.SetRackNumber();
                    }
                }

                // A single NX5000 network with failure enabled gets parameter 17 set to "TRUE"
                // (bool.TrueString upper-cased) on every explicit connector below the module.
                if (wizardModule.NetworkType.HasValue &&
                    wizardModule.NetworkType.Value.Equals(NetworkType.SingleFailureEnable) && 
                    DeviceIdCmp.Equals(moduleDevice.DeviceIdentification.Id, Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId))
                {
                    foreach (var subObjectGuid in moduleDeviceObject.MetaObject.SubObjectGuids)
                    {
                        var connectorMeta = Deps.ObjectMgr.GetObjectToRead(moduleDeviceObject.MetaObject.ProjectHandle, subObjectGuid);

                        if (typeof(IExplicitConnector).IsAssignableFrom(connectorMeta.Object.GetType()))
                        {
                            var explicitConnector = connectorMeta.Object as IExplicitConnector;
                            var connectorEditor = new Utilities.Editor(connectorMeta);
                            var param = ParameterHelper.GetConnectorParameter(17, explicitConnector);
                            if (param != null)
                            {
                                ParameterHelper.SetParameter(bool.TrueString.ToUpperInvariant(), connectorEditor, param);
                            }
                            connectorEditor.Save(true);
                        }
                    }
                }

                // The redundancy flag makes consecutive redundant modules alternate: the first is
                // configured and the next is skipped, because the flag is still true, which resets
                // it. For three redundant modules in a row, the first and third are configured.
                if (wizardModule.NetworkType.HasValue &&
                    (wizardModule.NetworkType.Value.Equals(NetworkType.Redundant)
                     || wizardModule.NetworkType.Value.Equals(NetworkType.RedundantFailureDisable)
                     || wizardModule.NetworkType.Value.Equals(NetworkType.RedundantFailureEnable)) && !redundancy)
                {
                    var treeEditor = new Utilities.Editor(moduleDeviceObject.MetaObject);
                    if (DeviceIdCmp.Equals(moduleDevice.DeviceIdentification.Id, Devices.ShapeControllers.Modules.NX5000.DeviceIdentificationId))
                    {
                        // For NX5000, the parameter read from the module's first connector is set
                        // to "1", then each explicit connector sub-object gets parameter 6 set,
                        // and parameter 17 too when failure is enabled.
                        var teamMode = ParameterHelper.GetConnectorParameter(2147483654L,
                         moduleDeviceObject.Connectors[0]);
                        if (teamMode != null)
                        {
                            ParameterHelper.SetParameter("1", treeEditor, teamMode);
                        }

                        foreach (var subObjectGuid in moduleDeviceObject.MetaObject.SubObjectGuids)
                        {
                            var connectorMeta = Deps.ObjectMgr.GetObjectToRead(moduleDeviceObject.MetaObject.ProjectHandle, subObjectGuid);

                            if (typeof(IExplicitConnector).IsAssignableFrom(connectorMeta.Object.GetType()))
                            {
                                var explicitConnector = connectorMeta.Object as IExplicitConnector;
                                var connectorEditor = new Utilities.Editor(connectorMeta);
                                var param = ParameterHelper.GetConnectorParameter(6,
                                    explicitConnector);
                                if (param != null)
                                {
                                    ParameterHelper.SetParameter(bool.TrueString.ToUpperInvariant(), connectorEditor, param);
                                }

                                if (wizardModule.NetworkType.Value.Equals(NetworkType.RedundantFailureEnable))
                                {
                                    var failureEnabled = ParameterHelper.GetConnectorParameter(17,
                                        explicitConnector);
                                    if (failureEnabled != null)
                                    {
                                        ParameterHelper.SetParameter(bool.TrueString.ToUpperInvariant(), connectorEditor, failureEnabled);
                                    }
                                }

                                connectorEditor.Save(true);
                            }
                        }
                    }
                    else if (DeviceIdCmp.Equals(moduleDevice.DeviceIdentification.Id, Devices.ShapeControllers.Modules.NX5001.DeviceIdentificationId))
                    {
                        // For NX5001, the same parameter is set on the connector found by
                        // ParameterHelper.GetConnector with 40065 instead of the first connector.
                        var profibusMasterMode = ParameterHelper.GetConnector(moduleDeviceObject, 40065);

                        var teamMode = ParameterHelper.GetConnectorParameter(2147483654L,
                         profibusMasterMode);
                        if (teamMode != null)
                        {
                            ParameterHelper.SetParameter("1", treeEditor, teamMode);
                        }
                    }

                    treeEditor.Save(true);

                    redundancy = true;
                }
                else
                {
                    redundancy = false;
                }

                // With cluster redundancy, every created module, network or not, gets its initial
                // station address set.
                if (options.IsClusterRedundancyEnable)
                {
                    DiagramEditor.ProfibusRedundancy.SetInitialStationAddress(moduleDeviceObject);
                }

                DiagramEditorWrapper.SetDisabledDevice(targetProjectHandle, moduleDeviceGuid, false);

                // Modules with no module data in the configuration skip the address update.
                firstModuleDataBase?.UpdateEthercatAddressAndSave();

                _qttOfModules -= 1;
            }

            // The CPU is marked primary after each rack's modules are created, so this runs once
            // per rack.
            Devices.Configurations.Helpers.RedundancyHelper.SetPrimaryCpu(cpuStub.ProjectHandle, cpuStub.ObjectGuid);

            return oscilloscopeGuid;
        }

        /// <summary>
        /// Draws the bus controller and a new CPU in the diagram of the bus's project, then builds
        /// the rest of the hardware below that CPU. A null options object does nothing.
        /// </summary>
        private void AddCPU(IMetaObjectStub nextoBusStub, Devices.Wizard.HardwareOptions options)
        {
            if (options == null)
            {
                return;
            }

            var editor = Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(nextoBusStub.ProjectHandle) as DiagramEditorWrapper;
            Devices.ShapeControllers.DevicesBase.DeviceBase busControllerDevice =
                Devices.DeviceBuilder.CreateDeviceFromId(nextoBusStub.GetDeviceIdentification().Id,
                    nextoBusStub.ObjectGuid, editor.Configuration);
            
            // The CPU id comes from the controller's PLC identification and depends on the cluster
            // redundancy setting.
            var cpuId = Evsatro.Devices.CoDeSysDeviceHelper.GetCpuIdByTargetId(Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceIdentificationFrom(nextoBusStub).Id, options.IsClusterRedundancyEnable);
            Devices.DeviceBuilder.ProtectFromDelete(busControllerDevice);

            // The bus device is protected even during undo or redo, but no CPU or hardware is
            // created then.
            if (editor.IsUndoingOrRedoing)
                return;
            
            Devices.ShapeControllers.DevicesBase.DeviceBase cpuDevice =
                Devices.DeviceBuilder.CreateDeviceFromId(cpuId,
                    Guid.NewGuid(), editor.Configuration);

            // The CPU shape is protected from deletion and added as a new shape; its stub then
            // becomes the parent for all modules in CreateHardware.
            Devices.DeviceBuilder.ProtectFromDelete(cpuDevice);
            AddShape(editor, cpuDevice.GetShape());

            var cpuStub = cpuDevice.Data.GetStub();

            if (options.IsClusterRedundancyEnable)
            {
                // Cluster redundancy needs the diagnostic addresses set from the Profibus network
                // count before the modules are created.
                RedundantDiagnosticsHelper.SetInitalRedundantDiagnosticAddresses(cpuStub, options.ProfibusNetworkCount);
            }
            
            CreateHardware(cpuStub, editor, options);
        }
        #endregion --- Private Methods --------------------------------------------------------

        /// <summary>
        /// Puts the CPU module and the hardware of the options (rack, power supply, modules) in the
        /// diagram of the controller whose bus device is given, as the target wizard does.
        /// </summary>
        public void InstallHardware(IMetaObjectStub nextoBusStub, Devices.Wizard.HardwareOptions options)
        {
            // As AddCPU, but the CPU module goes into the project below the bus device (as the
            // diagram puts it while a new project is created) and the open diagram shows it.
            var editor = Deps.DiagramEditorService.OpenDiagramEditorIfNeeded(nextoBusStub.ProjectHandle) as DiagramEditorWrapper;
            // The CPU module the wizard chose, else the controller's first one.
            var cpuIdentification = options.NewModules.Select(m => m.DeviceDescription).FirstOrDefault(d => Devices.DeviceCategories.HasCategory(d.DeviceInfo.Categories, 43000))?.DeviceIdentification
                ?? Evsatro.Devices.CoDeSysDeviceHelper.GetCpuIdentificationByPlc(Evsatro.Devices.NextoDeviceHelper.GetNextoPlcDeviceIdentificationFrom(nextoBusStub), options.IsClusterRedundancyEnable);
            // The CPU device is created under the bus object, so in CreateModules the bus is the
            // CPU's parent, where the second and later virtual power modules go.
            var cpu = Evsatro.Devices.CoDeSysDeviceHelper.CreateAndAddDeviceToProject(nextoBusStub.ProjectHandle, nextoBusStub.ObjectGuid, cpuIdentification);
            // CreateHardware works on a stub of the new CPU object, so it sees the device just
            // added to the project.
            CreateHardware(Deps.Stubber.ToStub(nextoBusStub.ProjectHandle, cpu.MetaObject.ObjectGuid), editor, options);
            // The new project keeps its diagram (devices and positions), which Configuration.SaveToStream(null) rewrites.
            editor.Save(true);
        }
    }
}
