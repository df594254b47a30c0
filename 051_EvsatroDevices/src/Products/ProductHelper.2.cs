using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Devices.Products
{
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.ShapeControllers.DevicesBase;
    using Evsatro.Devices.ShapeControllers.Modules;
    using Evsatro.Resources;

    /// <summary>
    /// Helper for products or device object.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class ProductHelper
    {
        /// <summary>
        /// The Profibus Ponto Power Supply code.
        /// </summary>
        private const string ProfibusPontoPowerSupplyCode = "PO8085";

        /// <summary>
        /// The Profibus Ponto Power Supply base code.
        /// </summary>
        private const string ProfibusPontoPowerSupplyBaseCode = "PO6800";

        /// <summary>
        /// The NX1001 code.
        /// </summary>
        private const string ProfibusNX1001Code = "NX1001";

        /// <summary>
        /// The NJ1001 code.
        /// </summary>
        private const string ProfibusNJ1001Code = "NJ1001";

        /// <summary>
        /// The NX1005 code.
        /// </summary>
        private const string ProfibusNX1005Code = "NX1005";

        /// <summary>
        /// The list of Ponto codes of virtual modules.
        /// </summary>
        private static readonly List<string> ProfibusPontoVirualModulesCodes = new List<string>() { "PO9999", "PO9098", "PO9097" };

        /// <summary>
        /// The Ponto code regular expression.
        /// </summary>
        private static readonly Regex ProfibusPontoCode = new Regex("PO[0-9]{4}", RegexOptions.IgnoreCase);

        /// <summary>
        /// The list of Nexto codes of virtual modules.
        /// </summary>
        private static readonly List<string> ProfibusNextoVirualModulesCodes = new List<string>() { "NX9999", "NJ9999" };

        /// <summary>
        /// The Nexto code regular expression.
        /// </summary>
        private static readonly Regex ProfibusNextoCode = new Regex("N[XJ][0-9]{4}", RegexOptions.IgnoreCase);

        /// <summary>
        /// Gets the rack from module.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="moduleIdentificationId">The module identification id.</param>
        /// <returns>The rack data.</returns>
        public static Rack GetRackFromModule(int projectHandle, Guid moduleIdentificationId)
        {
            // Only the first product is looked at, and with all flags off the first yield is
            // always the rack that holds the start module, so this returns that rack or null when
            // nothing is yielded.
            foreach (Product product in GetProducts(projectHandle, moduleIdentificationId, false, false, false, false, false))
            {
                return product as Rack;
            }

            return null;
        }

        /// <summary>
        /// Gets the products installed in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>The top-level installed products.</returns>
        public static IEnumerable<Product> GetInstalledProducts(int projectHandle)
        {
            return GetInstalledProducts(projectHandle, false, false, false);
        }

        /// <summary>
        /// Gets the products installed in the project.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="isIncludeConnectorCover">Indicates if include connector cover.</param>
        /// <param name="isIncludeLeftRightSideRackEnds">Indicates if include left right side rack ends.</param>
        /// <param name="isIncludeRedundancy">Indicates if include redundancy.</param>
        /// <returns>
        /// The top-level installed products.
        /// </returns>
        public static IEnumerable<Product> GetInstalledProducts(int projectHandle, bool isIncludeConnectorCover, bool isIncludeLeftRightSideRackEnds, bool isIncludeRedundancy)
        {
            foreach (Product top in GetProducts(projectHandle, true, isIncludeConnectorCover, isIncludeLeftRightSideRackEnds, isIncludeRedundancy))
            {
                // The loop runs at most twice: the second pass repeats rack 0 and its modules, so
                // with redundancy on the first rack is listed twice, once per redundant half.
                for (int count = 0, max = 2; count < max; count++)
                {
                    bool isFirstRack = false;

                    // Modules are yielded before their rack so the flat list reads module by
                    // module and then the rack that carries them.
                    if (top is Rack rack)
                    {
                        isFirstRack = rack.RackNumber == 0;
                        foreach (Module module in rack.Modules)
                        {
                            yield return module;
                        }
                    }

                    yield return top;

                    // Any rack other than rack 0, any non-rack product, or redundancy turned off
                    // leaves after the first pass, so only rack 0 is ever doubled.
                    if (!isIncludeRedundancy || !isFirstRack)
                    {
                        break;
                    }
                }
            }

            // Get Profibus products
            foreach (Product product in GetProfibusProducts(projectHandle, isIncludeConnectorCover))
            {
                yield return product;
            }
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="isIncludeCablesAndAccessories">indicates if cables must be included.</param>
        /// <param name="isIncludeConnectorCover">Indicates if connector cover must be included.</param>
        /// <param name="isIncludeLeftRightSideRackEnds">Indicates if left and right side rack ends must be included.</param>
        /// <param name="isIncludeRedundancy">Indicates if redundancy must be included.</param>
        /// <returns>The products.</returns>
        public static IEnumerable<Product> GetProducts(int projectHandle, bool isIncludeCablesAndAccessories, bool isIncludeConnectorCover, bool isIncludeLeftRightSideRackEnds, bool isIncludeRedundancy)
        {
            IDeviceObject cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            // Without a CPU device a single empty rack is returned, numbered 0 with no slots and
            // no modules, so callers always get at least one product.
            if (cpuDevice == null)
            {
                return new Rack[] { new Rack() };
            }

            return GetProducts(
                projectHandle,
                cpuDevice.MetaObject.ObjectGuid,
                isIncludeCablesAndAccessories,
                isIncludeConnectorCover,
                isIncludeLeftRightSideRackEnds,
                isIncludeRedundancy,
                true);
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="startModuleGuid">From the module.</param>
        /// <param name="isIncludeCablesAndAccessories">Indicates if cables must be included.</param>
        /// <param name="isIncludeConnectorCover">Indicates if connector cover must be included.</param>
        /// <param name="isIncludeLeftRightSideRackEnds">Indicates if left and right side rack ends must be included.</param>
        /// <param name="isIncludeRedundancy">Indicates if redundancy must be included.</param>
        /// <param name="isIncludeAllRacks">Indicates if all racks must be included.</param>
        /// <returns>The products.</returns>
        public static IEnumerable<Product> GetProducts(int projectHandle, Guid startModuleGuid, bool isIncludeCablesAndAccessories, bool isIncludeConnectorCover, bool isIncludeLeftRightSideRackEnds, bool isIncludeRedundancy, bool isIncludeAllRacks)
        {
            // Racks are found by a walk that starts at this module: modules reached by cables
            // bring in their racks, and the racks bring in their modules in turn.
            var start = SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, startModuleGuid);
            Configuration configuration = Configuration.FindDevice(start).Configuration;

            ModuleDataBase startDevice = configuration.GetDevice(start.ObjectGuid) as ModuleDataBase;

            InternalProductHelper helper = new InternalProductHelper(projectHandle, configuration.ActiveDevices);
            helper.AddModule(startDevice);

            ModuleDataBase module = null;
            RackDataBase rack = null;
            AccessoryDataBase accessory = null;
            // Outer loop: each pending module adds its rack. Inner loop: each pending rack is
            // drained, and draining it can queue more modules through cables, which the outer loop
            // picks up next.
            while ((module = helper.NextModule) != null)
            {
                // AddRack skips a rack that was already handled, so a module found on an emitted
                // rack does not bring that rack back.
                helper.AddRack(module.Rack);

                while ((rack = helper.NextRack) != null)
                {
                    // Adding modules connected to the current rack
                    foreach (Guid guid in helper.StartNewRack(rack))
                    {
                        ModuleDataBase otherModule = configuration.GetDevice(guid) as ModuleDataBase;
                        helper.AddModuleToCurrentRack(otherModule);
                    }

                    // Adding accessories connected to the current rack
                    while ((accessory = helper.NextAccessory) != null)
                    {
                        helper.AddAccessoryToCurrentRack(accessory);
                    }

                    // Each rack is yielded once its modules and accessories are in, so callers get
                    // racks lazily while the walk is still going.
                    yield return helper.GetCurrentRack(isIncludeConnectorCover, isIncludeLeftRightSideRackEnds);
                }
            }

            // Cables and accessories are only complete after every rack has been walked, so they
            // come last.
            if (isIncludeCablesAndAccessories)
            {
                // Adding cables to the list
                foreach (Cable cable in helper.Cables)
                {
                    yield return cable;

                    // If redundancy must be included, adding of a second AL2317
                    if (isIncludeRedundancy && cable.Name == Strings.AL2317A_Name)
                    {
                        yield return new Cable(Strings.AL2317B_Name, Strings.AL2317B_Description);
                    }
                }

                // Adding accessories to the list
                foreach (Accessory accessoryProduct in helper.Accessories)
                {
                    yield return accessoryProduct;
                }
            }
        }

        /// <summary>
        /// Gets the profibus products.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="isIncludeConnectorCover">Indicates if must include connector cover.</param>
        /// <returns>The list of the profibus products.</returns>
        public static IEnumerable<Product> GetProfibusProducts(int projectHandle, bool isIncludeConnectorCover)
        {
            // Category 32 is the category passed to look up fieldbus master devices; each direct
            // child of a master is treated as a slave station.
            var devices = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, 32);

            foreach (IDeviceObject profibusObj in devices)
            {
                foreach (var profibusSlaveGuid in profibusObj.MetaObject.SubObjectGuids)
                {
                    IDeviceObject profibusSlaveObj = CoDeSysDeviceHelper.GetDevice(projectHandle, profibusSlaveGuid);
                    if (profibusSlaveObj != null)
                    {
                        Rack rack = ProfibusHelper.ProfibusSlaveRackConfiguration(profibusSlaveObj);
                        // Slaves whose rack layout cannot be built are skipped entirely.
                        if (rack != null)
                        {
                            // A Ponto head yields its modules, each followed by its base, and no
                            // rack; any other head yields the rack and then its modules.
                            bool isPontoHead = ProfibusHelper.IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id);
                            if (isPontoHead)
                            {
                                foreach (Module profibusDevice in rack.Modules)
                                {
                                    // A name with no code match gives an empty string, which is
                                    // not in the virtual list, so such modules are still yielded.
                                    if (!ProfibusPontoVirualModulesCodes.Contains(ProfibusPontoCode.Match(profibusDevice.Name).Value.ToUpperInvariant()))
                                    {
                                        yield return profibusDevice;

                                        Product profibusPontoBase = GetProfibusPontoBaseFromModule(profibusDevice, profibusSlaveObj);
                                        if (profibusPontoBase != null)
                                        {
                                            yield return profibusPontoBase;
                                        }
                                    }
                                }
                            }

                            // Send connected modules to profibus base
                            if (!isPontoHead)
                            {
                                yield return rack;

                                foreach (Module module in rack.Modules)
                                {
                                    if (!ProfibusNextoVirualModulesCodes.Contains(ProfibusNextoCode.Match(module.Name).Value.ToUpperInvariant()))
                                    {
                                        var moduleToSend = module;
                                        // These checks are separate ifs, not else-ifs, so a name
                                        // holding several codes ends with the last matching
                                        // replacement; when no description is found the module is
                                        // kept as it is.
                                        if (module.Name.ToUpperInvariant().Contains(ProfibusNX1001Code))
                                        {
                                            IDeviceDescription deviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(NX1001.DeviceIdentificationId, null);
                                            if (deviceDescription != null)
                                            {
                                                // The module is rebuilt from the newest installed
                                                // device description, so it shows that order number
                                                // and description.
                                                moduleToSend = new Module(deviceDescription.DeviceInfo.OrderNumber, deviceDescription.DeviceInfo.Description);
                                            }
                                        }

                                        if (module.Name.ToUpperInvariant().Contains(ProfibusNJ1001Code))
                                        {
                                            IDeviceDescription deviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(NJ1001.DeviceIdentificationId, null);
                                            if (deviceDescription != null)
                                            {
                                                moduleToSend = new Module(deviceDescription.DeviceInfo.OrderNumber, deviceDescription.DeviceInfo.Description);
                                            }
                                        }

                                        if (module.Name.ToUpperInvariant().Contains(ProfibusNX1005Code))
                                        {
                                            IDeviceDescription deviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(NX1005.DeviceIdentificationId, null);
                                            if (deviceDescription != null)
                                            {
                                                moduleToSend = new Module(deviceDescription.DeviceInfo.OrderNumber, deviceDescription.DeviceInfo.Description);
                                            }
                                        }

                                        yield return moduleToSend;
                                    }
                                }

                                if (isIncludeConnectorCover)
                                {
                                    // Free slots are the rack slots minus the slot size of each
                                    // module; for example 8 slots holding modules of size 2 and 1
                                    // give 5 covers. A negative result yields no covers.
                                    int slots = rack.Slots;
                                    foreach (Module module in rack.Modules)
                                    {
                                        slots -= module.SlotSize;
                                    }

                                    for (int i = 0; i < slots; i++)
                                    {
                                        yield return new Module(rack.ConnectorCoverName, rack.ConnectorCoverDescription);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the profibus ponto base from module.
        /// </summary>
        /// <param name="profibusDevice">The profibus device.</param>
        /// <param name="profibusSlaveObj">The profibus slave.</param>
        /// <returns>The module.</returns>
        public static Product GetProfibusPontoBaseFromModule(Module profibusDevice, IDeviceObject profibusSlaveObj)
        {
            // This method should not be called when device is not profibus
            if (profibusSlaveObj == null || !ProfibusHelper.IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id))
            {
                return null;
            }

            string baseCode = string.Empty;

            // The power supply module must be considered
            if (profibusDevice.Name.ToUpperInvariant().Contains(ProfibusPontoPowerSupplyCode))
            {
                baseCode = ProfibusPontoPowerSupplyBaseCode;
            }
            else if (profibusDevice.MetaObject != null)
            {
                // Accessing to the module's enumerationvalue
                IDataElement enumerationValueElement = null;
                // A module that is the slave object itself reads its base from parameter index 33;
                // any other module reads it from its own device at index 36.
                if (profibusDevice.MetaObject.Object.Equals(profibusSlaveObj))
                {
                    // Enum valueElement is 33
                    enumerationValueElement = ParameterHelper.GetParameter(2231369860L, profibusSlaveObj, 33);
                }
                else if (profibusDevice.MetaObject != null)
                {
                    // Enum valueElement is 36
                    enumerationValueElement = ParameterHelper.GetParameter(2231369860L, profibusDevice.MetaObject.Object as IDeviceObject, 36);
                }

                if (enumerationValueElement != null && enumerationValueElement.EnumerationValue != null)
                {
                    baseCode = enumerationValueElement.EnumerationValue.Identifier;
                }
            }

            // Obtaining the list of bases installed in the slave
            IDataElement bases = ParameterHelper.GetParameter(2231369861L, profibusSlaveObj, 33);
            if (bases != null && bases.HasSubElements && !string.IsNullOrEmpty(baseCode) && bases.SubElements.Contains(baseCode))
            {
                IDataElement profibusBase = bases.SubElements[baseCode];
                return new Product(baseCode, profibusBase.VisibleName);
            }

            return null;
        }

        /// <summary>
        /// Contains the state about building of racks and trees.
        /// </summary>
        private class InternalProductHelper
        {
            /// <summary>
            /// The devices not processed.
            /// </summary>
            private List<DeviceDataBase> _devicesNotProcessed;

            /// <summary>
            /// The modules to process.
            /// </summary>
            private List<ModuleDataBase> _modulesToProcess;

            /// <summary>
            /// The racks to process.
            /// </summary>
            private List<RackDataBase> _racksToProcess;

            /// <summary>
            /// The accessories to process.
            /// </summary>
            private List<AccessoryDataBase> _accessoriesToProcess;

            /// <summary>
            /// The cables reference.
            /// </summary>
            private List<CableDataBase> _cablesReference;

            /// <summary>
            /// The cables.
            /// </summary>
            private List<Cable> _cables;

            /// <summary>
            /// The accessories.
            /// </summary>
            private List<Accessory> _accessories;

            /// <summary>
            /// The CPU device.
            /// </summary>
            private IDeviceObject _cpuDevice;

            /// <summary>
            /// The project handle.
            /// </summary>
            private int _projectHandle;

            /// <summary>
            /// The current rack.
            /// </summary>
            private Rack _currentRack;

            /// <summary>
            /// Initializes a new instance of the <see cref="InternalProductHelper"/> class.
            /// </summary>
            /// <param name="projectHandle">The project handle.</param>
            /// <param name="devicesToProcess">Devices to process.</param>
            public InternalProductHelper(int projectHandle, IEnumerable<DeviceDataBase> devicesToProcess)
            {
                _projectHandle = projectHandle;
                _cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                _devicesNotProcessed = new List<DeviceDataBase>(devicesToProcess);
                // Cables are gathered once up front; FindCables then looks only at cables that
                // have not been added yet.
                _cablesReference = new List<CableDataBase>(_devicesNotProcessed.FindAll((DeviceDataBase device) => device is CableDataBase).ConvertAll((DeviceDataBase device) => device as CableDataBase));
                _modulesToProcess = new List<ModuleDataBase>();
                _racksToProcess = new List<RackDataBase>();
                _accessoriesToProcess = new List<AccessoryDataBase>();
                _cables = new List<Cable>();
                _accessories = new List<Accessory>();
            }

            /// <summary>
            /// Gets the next module in to process list.
            /// </summary>
            public ModuleDataBase NextModule
            {
                get
                {
                    // Modules are taken from the end of the list, so the walk is last in, first
                    // out.
                    int lastIndex = _modulesToProcess.Count - 1;

                    if (0 <= lastIndex)
                    {
                        ModuleDataBase module = _modulesToProcess[lastIndex];
                        _modulesToProcess.RemoveAt(lastIndex);

                        return module;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the next rack in to process list.
            /// </summary>
            public RackDataBase NextRack
            {
                get
                {
                    if (_racksToProcess.Count > 0)
                    {
                        int lastIndex = _racksToProcess.Count - 1;
                        RackDataBase rack = _racksToProcess[lastIndex];
                        _racksToProcess.RemoveAt(lastIndex);

                        return rack;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the next accessory in to process list.
            /// </summary>
            public AccessoryDataBase NextAccessory
            {
                get
                {
                    if (_accessoriesToProcess.Count > 0)
                    {
                        int lastIndex = _accessoriesToProcess.Count - 1;
                        AccessoryDataBase accessory = _accessoriesToProcess[lastIndex];
                        _accessoriesToProcess.RemoveAt(lastIndex);
                        return accessory;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the accessories.
            /// </summary>
            public ReadOnlyCollection<Accessory> Accessories
            {
                get
                {
                    return new ReadOnlyCollection<Accessory>(_accessories);
                }
            }

            /// <summary>
            /// Gets the cables.
            /// </summary>
            public ReadOnlyCollection<Cable> Cables
            {
                get
                {
                    return new ReadOnlyCollection<Cable>(_cables);
                }
            }

            /// <summary>
            /// Starts a new rack.
            /// </summary>
            /// <param name="rackData">The rack data.</param>
            /// <returns>The rack.</returns>
            public IEnumerable<Guid> StartNewRack(RackDataBase rackData)
            {
                // Assumes FindDevice gives back a RackBase; if it does not, rack is null and this
                // throws.
                RackBase rack = DeviceBuilder.FindDevice(rackData) as RackBase;
                Guid[] devices = rackData.GetDeviceList();
                _currentRack = new Rack(rackData.Number, rack.Name, rack.Description, rackData.CurrentConsumption, (int)rack.Slots, rackData.ConnectorCoverName, rackData.ConnectorCoverDescription, rackData.LeftRightSideRackEndsName, rackData.LeftRightSideRackEndsDescription);

                // The rack is marked processed here so modules found later on this rack cannot
                // queue it again.
                _devicesNotProcessed.Remove(rackData);
                _racksToProcess.Remove(rackData);
                return devices;
            }

            /// <summary>
            /// Adds a module to current rack.
            /// </summary>
            /// <param name="moduleData">The module data.</param>
            public void AddModuleToCurrentRack(ModuleDataBase moduleData)
            {
                if (ContainDeviceToProcess(moduleData))
                {
                    // Adding the module also removes it from the pending list, so the outer loop
                    // will not handle it a second time.
                    _currentRack.Add(ConvertModule(moduleData));

                    _devicesNotProcessed.Remove(moduleData);
                    _modulesToProcess.Remove(moduleData);

                    // Devices cabled to this module are queued, and the cables are recorded.
                    FindCables(moduleData);
                }
            }

            /// <summary>
            /// Adds an accessory to current rack.
            /// </summary>
            /// <param name="accessoryData">The accessory data.</param>
            public void AddAccessoryToCurrentRack(AccessoryDataBase accessoryData)
            {
                if (ContainDeviceToProcess(accessoryData))
                {
                    _accessories.Add(ConvertAccessory(accessoryData));

                    _devicesNotProcessed.Remove(accessoryData);
                    _accessoriesToProcess.Remove(accessoryData);

                    FindCables(accessoryData);
                }
            }

            /// <summary>
            /// Adds a cable to current rack.
            /// </summary>
            /// <param name="cableData">The cable data.</param>
            public void AddCableToCurrentRack(CableDataBase cableData)
            {
                if (ContainDeviceToProcess(cableData))
                {
                    _cables.Add(ConvertCable(cableData));

                    _devicesNotProcessed.Remove(cableData);
                    _cablesReference.Remove(cableData);
                }
            }

            /// <summary>
            /// Gets the current rack.
            /// </summary>
            /// <param name="isIncludeConnectorCover">Indicates if must include connector cover.</param>
            /// <param name="isIncludeLeftRightSideRackEnds">Indicates if must include left and right side rack ends.</param>
            /// <returns>The rack.</returns>
            public Rack GetCurrentRack(bool isIncludeConnectorCover, bool isIncludeLeftRightSideRackEnds)
            {
                Rack rack = _currentRack;
                // The current rack is handed over and cleared, so the next StartNewRack starts
                // fresh.
                _currentRack = null;

                if (isIncludeConnectorCover)
                {
                    int slots = rack.Slots;
                    foreach (Module module in rack.Modules)
                    {
                        slots -= module.SlotSize;
                    }

                    for (int i = 0; i < slots; i++)
                    {
                        rack.Add(new Module(rack.ConnectorCoverName, rack.ConnectorCoverDescription));
                    }
                }

                if (isIncludeLeftRightSideRackEnds)
                {
                    // A single rack end item is added, after the connector covers.
                    rack.Add(new Module(rack.LeftRightSideRackEndsName, rack.LeftRightSideRackEndsDescription));
                }

                return rack;
            }

            /// <summary>
            /// Adds a module.
            /// </summary>
            /// <param name="moduleData">The module data.</param>
            public void AddModule(ModuleDataBase moduleData)
            {
                if (ContainDeviceToProcess(moduleData))
                {
                    _modulesToProcess.Add(moduleData);
                }
            }

            /// <summary>
            /// Adds a rack.
            /// </summary>
            /// <param name="rackData">The rack data.</param>
            public void AddRack(RackDataBase rackData)
            {
                if (ContainDeviceToProcess(rackData))
                {
                    _racksToProcess.Add(rackData);
                }
            }

            /// <summary>
            /// Adds an accessory.
            /// </summary>
            /// <param name="accessoryData">The accessory data.</param>
            public void AddAccessory(AccessoryDataBase accessoryData)
            {
                if (ContainDeviceToProcess(accessoryData))
                {
                    _accessoriesToProcess.Add(accessoryData);
                }
            }

            /// <summary>
            /// Converts a module to product.
            /// </summary>
            /// <param name="moduleData">The module data.</param>
            /// <returns>The module.</returns>
            private static Module ConvertModule(ModuleDataBase moduleData)
            {
                return new Module(
                    SystemInstances.ObjectMgr.GetObjectToRead(
                        moduleData.MetaObject.ProjectHandle,
                        (Guid)moduleData.MetaObject.ObjectGuid).Object as IDeviceObject);
            }

            /// <summary>
            /// Converts an accessory to product.
            /// </summary>
            /// <param name="accessoryData">The accessory data.</param>
            /// <returns>The accessory.</returns>
            private static Accessory ConvertAccessory(AccessoryDataBase accessoryData)
            {
                AccessoryBase accessory = DeviceBuilder.FindDevice(accessoryData) as AccessoryBase;
                return new Accessory(accessory.Name, accessory.Description);
            }

            /// <summary>
            /// Converts a cable to product.
            /// </summary>
            /// <param name="cableData">The cable data.</param>
            /// <returns>The cable.</returns>
            private static Cable ConvertCable(CableDataBase cableData)
            {
                CableBase cable = DeviceBuilder.FindDevice(cableData) as CableBase;
                return new Cable(cable.Name, cable.Description);
            }

            /// <summary>
            /// Finds the cables.
            /// </summary>
            /// <param name="device">The device.</param>
            private void FindCables(DeviceDataBase device)
            {
                // Matching cables are gathered first and added after the loop, because
                // AddCableToCurrentRack removes from _cablesReference, which is being enumerated.
                List<CableDataBase> cablesToProcess = new List<CableDataBase>();
                foreach (CableDataBase cableData in _cablesReference)
                {
                    DeviceDataBase connectedDevice = null;

                    // Cables with only one end connected are ignored.
                    if (cableData.FromDevice != null && cableData.ToDevice != null)
                    {
                        if (cableData.FromDevice.Equals(device))
                        {
                            connectedDevice = cableData.ToDevice;
                        }
                        else if (cableData.ToDevice.Equals(device))
                        {
                            connectedDevice = cableData.FromDevice;
                        }

                        if (connectedDevice != null)
                        {
                            ModuleDataBase module = connectedDevice as ModuleDataBase;
                            AccessoryDataBase accessory = connectedDevice as AccessoryDataBase;

                            // Connected devices that are neither modules nor accessories are not
                            // followed, though the cable is still recorded.
                            if (module != null)
                            {
                                AddModule(module);
                            }
                            else if (accessory != null)
                            {
                                AddAccessory(accessory);
                            }

                            cablesToProcess.Add(cableData);
                        }
                    }
                }

                foreach (CableDataBase cable in cablesToProcess)
                {
                    AddCableToCurrentRack(cable);
                }
            }

            /// <summary>
            /// Determines whether list of devices to process contain a device.
            /// </summary>
            /// <param name="device">The device.</param>
            /// <returns>
            /// <c>true</c> if device is contained; otherwise, <c>false</c>.
            /// </returns>
            private bool ContainDeviceToProcess(DeviceDataBase device)
            {
                // This is a linear search, so each check costs time in proportion to the number of
                // devices left.
                return _devicesNotProcessed.Contains(device);
            }
        }
    }
}
