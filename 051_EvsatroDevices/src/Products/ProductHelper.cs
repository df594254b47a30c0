namespace Evsatro.Devices.Products
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;
    using Evsatro.Devices.DeviceData;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.DeviceData.Modules;
    using Evsatro.Devices.ShapeControllers.DevicesBase;

    /// <summary>
    /// This class is responsible for helping with several evaluation with the products.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1203:ConstantsMustAppearBeforeFields", Justification = "TODO: Fix and remove this when possible.")]
    public static class ProductHelper
    {
        /// <summary>
        /// The profibus ponto power supply code.
        /// </summary>
        private const string ProfibusPontoPowerSupplyCode = "PO8085";

        /// <summary>
        /// The profibus ponto power supply base code.
        /// </summary>
        private const string ProfibusPontoPowerSupplyBaseCode = "PO6800";

        /// <summary>
        /// The NX1001 device identification code.
        /// </summary>
        private const string ProfibusNX1001Code = "NX1001";

        /// <summary>
        /// The NJ1001 device identification code.
        /// </summary>
        private const string ProfibusNJ1001Code = "NJ1001";

        /// <summary>
        /// The NX1005 device identification code.
        /// </summary>
        private const string ProfibusNX1005Code = "NX1005";

        /// <summary>
        /// Gets the specific <see cref="Rack"/> from the specific module id.
        /// </summary>
        /// <param name="projectHandle">The project handle in context.</param>
        /// <param name="moduleIdentificationId">The module identification id.</param>
        /// <returns>Rack object.</returns>
        public static Rack GetRackFromModule(int projectHandle, Guid moduleIdentificationId)
        {
            // Only the first product is looked at. With ProductOptions.None no cables or
            // accessories are yielded, so that first product is the rack holding the module. If
            // the module is not among the active devices, nothing is yielded and null is returned.
            foreach (Product obj in GetProducts(projectHandle, moduleIdentificationId, ProductOptions.None))
            {
                return obj as Rack;
            }

            return null;
        }

        /// <summary>
        /// Gets the installed products from the Product Settings dialog.
        /// </summary>
        /// <param name="projectHandle">The project handle in context.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<Product> GetInstalledProducts(int projectHandle)
        {
            return GetInstalledProducts(projectHandle, ProductOptions.None);
        }

        /// <summary>
        /// Gets the installed products from the Product Settings dialog.
        /// </summary>
        /// <param name="projectHandle">The project handle in context.</param>
        /// <param name="options">The <see cref="ProductOptions"/> to indicate which information to return.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<Product> GetInstalledProducts(int projectHandle, ProductOptions options)
        {
            // Cables, accessories and fiber transceivers are always part of the installed list,
            // whatever the caller passed.
            options |= ProductOptions.IncludeCablesAndAccessories;
            options |= ProductOptions.IncludeFoTransceiver;

            foreach (var item in GetProducts(projectHandle, options))
            {
                var isFirstRack = false;
                var count = 0;
                // With IncludeRedundancy the body runs twice for rack 0. count++ == 0 is true only
                // on the first check (count goes from 0 to 1), so rack 0 and its modules are
                // listed twice. Every other item goes through once because isFirstRack stays
                // false, and that includes cables and accessories.
                do
                {
                    // Modules are listed before the rack that holds them.
                    if (item is Rack rack)
                    {
                        // Any Rack numbered 0 qualifies. A VirtualRack and the empty Rack returned
                        // when no CPU is found have no number, so they do not.
                        isFirstRack = rack.RackNumber == 0;
                        foreach (Module module in rack.Modules)
                        {
                            yield return module;
                        }
                    }

                    // The modules of a VirtualRack are listed, but the rack entry itself is not.
                    if (!(item is VirtualRack))
                    {
                        yield return item;
                    }
                }
                while (options.HasFlag(ProductOptions.IncludeRedundancy) && isFirstRack && count++ == 0);
            }

            // Profibus remote stations follow the controller's own products, and Profinet ones
            // come last. Only the cover and side rack end flags are passed on, so redundancy does
            // not apply to them.
            foreach (var item in GetProfibusProducts(projectHandle, options.HasFlag(ProductOptions.IncludeConnectorCover), options.HasFlag(ProductOptions.IncludeLeftRightSideRackEnds)))
            {
                yield return item;
            }

            foreach (var item in ProfinetHelper.GetProducts(projectHandle, options.HasFlag(ProductOptions.IncludeConnectorCover)))
            {
                yield return item;
            }
        }

        /// <summary>
        /// Gets the products from the specific project reference.
        /// </summary>
        /// <param name="projectHandle">The project handle in context.</param>
        /// <param name="options">The <see cref="ProductOptions"/> to indicate which information to return.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<Product> GetProducts(int projectHandle, ProductOptions options)
        {
            var activeApplication = CodeObject.Finder.GetActiveApplication(projectHandle);
            var cpuStub = AP.NextoSystem.GetCpuDeviceFrom(activeApplication);
            // A rackless CPU returns a single VirtualRack and ignores options. No cables,
            // accessories, covers or transceivers are added in that case.
            if (IsRacklessCpu(cpuStub))
            {
                return GetProductsForRacklessCpu(activeApplication);
            }

            // Without a CPU device the result is one empty Rack: no number, no slots and no
            // modules.
            return cpuStub == default(IMetaObjectStub)
                ? new List<Rack>
                {
                    new Rack()
                }
                : GetProducts(projectHandle, cpuStub.ObjectGuid, options);
        }

        /// <summary>
        /// Gets the products starting from a specific module.
        /// </summary>
        /// <param name="projectHandle">The device project handle in context.</param>
        /// <param name="startModuleGuid">The guid of the start module.</param>
        /// <param name="options">The <see cref="ProductOptions"/> to indicate which information to return.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        public static IEnumerable<Product> GetProducts(int projectHandle, Guid startModuleGuid, ProductOptions options)
        {
            var element = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, startModuleGuid);
            var configuration = Configuration.FindDevice(element).Configuration;

            var moduleData = configuration.GetDevice(element.ObjectGuid) as ModuleDataBase;

            // From the start module this walks the hardware graph. Each module brings in its rack,
            // and every module in that rack is placed there. Cables on placed modules bring in the
            // devices at their other ends, which are walked the same way. Each device is placed at
            // most once, because every step checks and shrinks the helper's not-processed list.
            var helper = new InternalProductHelper(projectHandle, configuration.ActiveDevices);

            helper.AddModule(moduleData);

            ModuleDataBase module;
            RackDataBase rack;
            AccessoryDataBase accessory;

            // Modules queued from cable ends keep this loop going. A module whose rack was already
            // started adds no rack, so the inner loop does not run for it.
            while ((module = helper.NextModule) != null)
            {
                helper.AddRack(module.Rack);

                while ((rack = helper.NextRack) != null)
                {
                    // A device in the rack's list is placed only while it is still not processed.
                    foreach (Guid guid in helper.StartNewRack(rack))
                    {
                        ModuleDataBase moduleData2 = configuration.GetDevice(guid) as ModuleDataBase;

                        helper.AddModuleToCurrentRack(moduleData2);
                    }

                    // Accessories reached through cables of this rack's modules are drained before
                    // the rack is yielded. Their products go to the shared accessory list, not
                    // into the rack.
                    while ((accessory = helper.NextAccessory) != null)
                    {
                        helper.AddAccessoryToCurrentRack(accessory);
                    }

                    // Racks are yielded lazily, so a caller that stops early leaves the remaining
                    // racks, cables and accessories unvisited.
                    yield return helper.GetCurrentRack(configuration, options);
                }
            }

            // Cables and accessories come only after every rack, because they are collected while
            // the racks are walked.
            if (options.HasFlag(ProductOptions.IncludeCablesAndAccessories))
            {
                foreach (var cable in helper.Cables)
                {
                    yield return cable;

                    // With IncludeRedundancy each cable named AL2317A is followed by one AL2317B
                    // cable.
                    if (options.HasFlag(ProductOptions.IncludeRedundancy) && cable.Name == Resources.Strings.AL2317A_Name)
                    {
                        yield return new Cable(Resources.Strings.AL2317B_Name, Resources.Strings.AL2317B_Description);
                    }
                }

                foreach (var accessory2 in helper.Accessories)
                {
                    yield return accessory2;
                }
            }
        }

        /// <summary>
        /// Gets the required connectors cover.
        /// </summary>
        /// <param name="rack">A <see cref="Rack"/> value.</param>
        /// <returns>An <see cref="IEnumerable{Module}"/> value.</returns>
        public static IEnumerable<Module> GetRequiredConnectorsCover(Rack rack)
        {
            // Free slots are the slots minus the slot size of every module already in the rack.
            // Example: 8 slots holding modules of size 1, 2 and 1 give 4 covers. An over-full rack
            // gives a negative count and no covers.
            var size = rack.Slots;
            foreach (Module module in rack.Modules)
            {
                size -= module.SlotSize;
            }

            // The count is finished before the first cover is yielded. A caller can therefore add
            // covers to this same rack while enumerating without changing the count.
            for (int i = 0; i < size; ++i)
            {
                yield return new Module(rack.ConnectorCoverName, rack.ConnectorCoverDescription);
            }
        }

        /// <summary>
        /// Gets the profibus products from the specific project reference.
        /// </summary>
        /// <param name="projectHandle">The project handle in context.</param>
        /// <param name="isIncludeConnectorCover">Indicates if the connector cover should be included.</param>
        /// <param name="isIncludeLeftRightSideRackEnds">Indicates if the Left/Right Side Rack Ends should be included.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        [Obsolete("MULTI-TARGET.")]
        public static IEnumerable<Product> GetProfibusProducts(int projectHandle, bool isIncludeConnectorCover, bool isIncludeLeftRightSideRackEnds)
        {
            // Each device in the Profibus category is walked through its direct sub-objects. Those
            // that are not devices, or that have no rack configuration, are skipped.
            var profibusSlaves = CoDeSysDeviceHelper.GetDevicesByCategory(projectHandle, DeviceCategory.Profibus);
            foreach (IDeviceObject profibusMasterObj in profibusSlaves)
            {
                foreach (var profibusSlaveGuid in profibusMasterObj.MetaObject.SubObjectGuids)
                {
                    var profibusSlaveObj = CoDeSysDeviceHelper.GetDevice(projectHandle, profibusSlaveGuid);
                    if (profibusSlaveObj == null)
                    {
                        continue;
                    }

                    var rack = ProfibusHelper.ProfibusSlaveRackConfiguration(profibusSlaveObj);
                    if (rack == null)
                    {
                        continue;
                    }

                    var isPontoHead = ProfibusHelper.IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id);

                    // A Ponto head yields only its modules, each followed by its base when one is
                    // found. Its rack, side rack ends and covers are not listed.
                    if (isPontoHead)
                    {
                        foreach (var module in rack.Modules)
                        {
                            // Only the first PO code in the name is checked, and a name without
                            // one is kept.
                            if (ProfibusPontoVirualModulesCodes.Contains(ProfibusPontoCode.Match(module.Name).Value.ToUpperInvariant()))
                            {
                                continue;
                            }

                            yield return module;

                            var profibusPontoBase = GetProfibusPontoBaseFromModule(module, profibusSlaveObj);

                            if (profibusPontoBase != null)
                            {
                                yield return profibusPontoBase;
                            }
                        }
                    }

                    if (!isPontoHead)
                    {
                        // For other heads the order is rack, modules, side rack ends, then covers.
                        yield return rack;

                        foreach (var module in rack.Modules)
                        {
                            // Skipped modules stay in rack.Modules, so they still count against
                            // free slots in GetRequiredConnectorsCover below.
                            if (ProfibusNextoVirualModulesCodes.Contains(ProfibusNextoCode.Match(module.Name).Value.ToUpperInvariant()))
                            {
                                continue;
                            }

                            // module2 starts as the module as found. A match on an order code
                            // below replaces it with the newest installed description for that
                            // device, and leaves it unchanged when none is found. If a name holds
                            // more than one code, the last matching check wins.
                            var module2 = module;

                            if (module.Name.ToUpperInvariant().Contains(ProfibusNX1001Code))
                            {
                                var nx1001DeviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(ShapeControllers.Modules.NX1001.DeviceIdentificationId, null);
                                if (nx1001DeviceDescription != default(IDeviceDescription))
                                {
                                    module2 = new Module(nx1001DeviceDescription.DeviceInfo.OrderNumber, nx1001DeviceDescription.DeviceInfo.Description);
                                }
                            }

                            if (module.Name.ToUpperInvariant().Contains(ProfibusNJ1001Code))
                            {
                                var nj1001DeviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(ShapeControllers.Modules.NJ1001.DeviceIdentificationId, null);
                                if (nj1001DeviceDescription != default(IDeviceDescription))
                                {
                                    module2 = new Module(nj1001DeviceDescription.DeviceInfo.OrderNumber, nj1001DeviceDescription.DeviceInfo.Description);
                                }
                            }

                            if (module.Name.ToUpperInvariant().Contains(ProfibusNX1005Code))
                            {
                                var nx1005DeviceDescription = CodeBase.DeviceHelper.GetNewestDeviceDescription(ShapeControllers.Modules.NX1005.DeviceIdentificationId, null);
                                if (nx1005DeviceDescription != default(IDeviceDescription))
                                {
                                    module2 = new Module(nx1005DeviceDescription.DeviceInfo.OrderNumber, nx1005DeviceDescription.DeviceInfo.Description);
                                }
                            }

                            yield return module2;
                        }

                        // Added whenever the flag is set, even if the name or description is
                        // empty.
                        if (isIncludeLeftRightSideRackEnds)
                        {
                            yield return new Module(rack.LeftRightSideRackEndsName, rack.LeftRightSideRackEndsDescription);
                        }

                        if (isIncludeConnectorCover)
                        {
                            foreach (var connectorCover in GetRequiredConnectorsCover(rack))
                            {
                                yield return connectorCover;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Profibus Base product from the <see cref="Module"/> reference.
        /// </summary>
        /// <param name="profibusDevice">A <see cref="Module"/> value.</param>
        /// <param name="profibusSlaveObj">A <see cref="IDeviceObject"/> value.</param>
        /// <returns>An <see cref="Product"/> value.</returns>
        public static Product GetProfibusPontoBaseFromModule(Module profibusDevice, IDeviceObject profibusSlaveObj)
        {
            // Only a Ponto head has bases. Any other slave, or none at all, gives null.
            if (profibusSlaveObj == null || !ProfibusHelper.IsProfibusPonto(profibusSlaveObj.DeviceIdentification.Id))
            {
                return null;
            }

            var pontoBaseOrderNumber = string.Empty;

            IParameter8 parameter;

            // The power supply has a fixed base. Other modules read their base from an enumeration
            // parameter.
            if (profibusDevice.Name.ToUpperInvariant().Contains(ProfibusPontoPowerSupplyCode))
            {
                pontoBaseOrderNumber = ProfibusPontoPowerSupplyBaseCode;
            }
            else if (profibusDevice.MetaObject != default(IMetaObjectStub))
            {
                IDataElement parameter2 = null;

                // The head module reads the parameter from the slave device itself, and other
                // modules read it from their own device object.
                if (profibusDevice.MetaObject.Object.Equals(profibusSlaveObj))
                {
                    parameter2 = Configurations.Helpers.ParameterHelper.GetParameter(0x85000084U, profibusSlaveObj, 33);
                }
                else if (profibusDevice.MetaObject != default(IMetaObjectStub))
                {
                    parameter2 = Configurations.Helpers.ParameterHelper.GetParameter(0x85000084U, profibusDevice.MetaObject.Object as IDeviceObject, 36);
                }

                // A missing parameter, or one with no enumeration value, leaves the order number
                // empty, and null is returned.
                if (parameter2 != null && parameter2.EnumerationValue != null)
                {
                    pontoBaseOrderNumber = parameter2.EnumerationValue.Identifier;
                }
            }

            // The order number is accepted only if it is one of this parameter's sub-elements on
            // the slave, and the description comes from that sub-element's visible name. Otherwise
            // the result is null.
            parameter = Configurations.Helpers.ParameterHelper.GetParameter(0x85000085U, profibusSlaveObj, 33);

            return parameter != null && parameter.HasSubElements && !string.IsNullOrEmpty(pontoBaseOrderNumber) && parameter.SubElements.Contains(pontoBaseOrderNumber)
                ? new Product(pontoBaseOrderNumber, parameter.SubElements[pontoBaseOrderNumber].VisibleName)
                : default(Product);
        }

        /// <summary>
        /// Gets a value indicating whether the cpu stub is a rackless device.
        /// </summary>
        /// <param name="cpuDeviceStub">A <see cref="IMetaObjectStub"/> value.</param>
        /// <returns>An <see cref="bool"/> value.</returns>
        private static bool IsRacklessCpu(IMetaObjectStub cpuDeviceStub)
        {
            // Rackless is decided by the NextoXF CPU check, not by the NextoSystem check used in
            // GetConsumptionParameterValue.
            return AP.NextoXF.Looks.Cpu.IsDevice(cpuDeviceStub);
        }

        /// <summary>
        /// Gets the products from a rackless cpu type of device.
        /// </summary>
        /// <param name="referenceStub">The stub of the application or a device in the application.</param>
        /// <returns>An <see cref="IEnumerable{IProduct}"/> value.</returns>
        private static IEnumerable<Product> GetProductsForRacklessCpu(IMetaObjectStub referenceStub)
        {
            // All modules go into one VirtualRack, which has zero slots, so no connector covers
            // are ever counted for it. With no modules the empty VirtualRack is still yielded.
            var modulesStub = AP.NextoSystem.GetModulesFrom(referenceStub);
            var virtualRack = new VirtualRack();
            var count = 0;
            foreach (var moduleStub in modulesStub)
            {
                var module = moduleStub.To<IDeviceObject>(false);
                var consumption = GetConsumptionParameterValue(module);
                // count is passed as text in enumeration order: "0" for the first module, "1" for
                // the next.
                virtualRack.Add(new Module(module.DeviceInfo.Name, module.DeviceInfo.Description, 0, $"{count}", 1, consumption, moduleStub.ObjectGuid, moduleStub.ProjectHandle));
                count++;
            }

            yield return virtualRack;
        }

        /// <summary>
        /// Retrieves the consumption parameter value from a device.
        /// </summary>
        /// <param name="device">The <see cref="IDeviceObject"/> device.</param>
        /// <returns>The device consumption parameter value.</returns>
        private static int GetConsumptionParameterValue(IDeviceObject device)
        {
            // A missing parameter, or a value that is not a whole number, counts as 0.
            var connector = Configurations.Helpers.ParameterHelper.GetMasterToolConnector(device);
            var parameter = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x85000000U, connector);
            if (parameter == null)
            {
                return 0;
            }

            var consumption = int.TryParse(parameter.Value, out var result) ? result : 0;
            // Non-CPU devices return the value negated while the CPU keeps its sign, so adding the
            // values nets the CPU against its modules. Example: CPU "500" and a module "120" give
            // 500 and -120, a total of 380.
            return !AP.NextoSystem.Looks.Cpu.IsDevice(device.DeviceIdentification) ? -consumption : consumption;
        }

        /// <summary>
        /// The ponto virtual modules that need to be ignored.
        /// </summary>
        private static readonly List<string> ProfibusPontoVirualModulesCodes = new List<string>() { "PO9999", "PO9098", "PO9097" };

        /// <summary>
        /// The ponto virtual modules regex code.
        /// </summary>
        private static readonly Regex ProfibusPontoCode = new Regex("PO[0-9]{4}", RegexOptions.IgnoreCase);

        /// <summary>
        /// The Nexto virtual modules that need to be ignored.
        /// </summary>
        private static readonly List<string> ProfibusNextoVirualModulesCodes = new List<string>() { "NX9999", "NJ9999" };

        /// <summary>
        /// The Nexto virtual modules regex code.
        /// </summary>
        private static readonly Regex ProfibusNextoCode = new Regex("N[XJ][0-9]{4}", RegexOptions.IgnoreCase);

        /// <summary>
        /// Internal class used to group all required business into single class.
        /// </summary>
        private class InternalProductHelper
        {
            /// <summary>
            /// The device not processed yet.
            /// </summary>
            private List<DeviceDataBase> _devicesNotProcessed;

            /// <summary>
            /// The modules to process.
            /// </summary>
            private List<ModuleDataBase> _modulesToProcess;

            /// <summary>
            /// The rack to process.
            /// </summary>
            private List<RackDataBase> _racksToProcess;

            /// <summary>
            /// The accessories to process.
            /// </summary>
            private List<AccessoryDataBase> _accessoriesToProcess;

            /// <summary>
            /// The cables in the project.
            /// </summary>
            private List<CableDataBase> _cablesReference;

            /// <summary>
            /// The cables filtered for the project.
            /// </summary>
            private List<Cable> _cables;

            /// <summary>
            /// The accessories in the project.
            /// </summary>
            private List<Accessory> _accessories;

            /// <summary>
            /// The cpu device in context.
            /// </summary>
            private IDeviceObject _cpuDevice;

            /// <summary>
            /// The application project handle in context.
            /// </summary>
            private int _projectHandle;

            /// <summary>
            /// The rack in process at the moment.
            /// </summary>
            private Rack _currentRack;

            /// <summary>
            /// Initializes a new instance of the <see cref="InternalProductHelper"/> class.
            /// </summary>
            /// <param name="projectHandle">The project handle in context.</param>
            /// <param name="devicesToProcess">The devices to process.</param>
            [Obsolete("MULTI-TARGET.")]
            public InternalProductHelper(int projectHandle, IEnumerable<DeviceDataBase> devicesToProcess)
            {
                _projectHandle = projectHandle;
                _cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
                // This list is the one record of what is still open. A device leaves it when
                // placed, and every Add method checks it first.
                _devicesNotProcessed = new List<DeviceDataBase>(devicesToProcess);
                // Cables are taken once from the active devices. FindCables scans only this list,
                // and recorded cables are removed from it.
                _cablesReference = new List<CableDataBase>(_devicesNotProcessed
                    .FindAll(device => device is CableDataBase)
                    .ConvertAll(device => device as CableDataBase));
                _modulesToProcess = new List<ModuleDataBase>();
                _racksToProcess = new List<RackDataBase>();
                _accessoriesToProcess = new List<AccessoryDataBase>();
                _cables = new List<Cable>();
                _accessories = new List<Accessory>();
            }

            /// <summary>
            /// Gets the next module to process.
            /// </summary>
            public ModuleDataBase NextModule
            {
                get
                {
                    // Entries are popped from the end, so the list works as a stack and modules
                    // found later are handled first. Null means the walk is done.
                    if (_modulesToProcess.Count > 0)
                    {
                        var index = _modulesToProcess.Count - 1;
                        ModuleDataBase module = _modulesToProcess[index];
                        _modulesToProcess.RemoveAt(index);
                        return module;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the next rack to process.
            /// </summary>
            public RackDataBase NextRack
            {
                get
                {
                    if (_racksToProcess.Count > 0)
                    {
                        var index = _racksToProcess.Count - 1;
                        RackDataBase rack = _racksToProcess[index];
                        _racksToProcess.RemoveAt(index);
                        return rack;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the next accessory to process.
            /// </summary>
            public AccessoryDataBase NextAccessory
            {
                get
                {
                    if (_accessoriesToProcess.Count > 0)
                    {
                        var index = _accessoriesToProcess.Count - 1;
                        AccessoryDataBase accessory = _accessoriesToProcess[index];
                        _accessoriesToProcess.RemoveAt(index);
                        return accessory;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets the accessories that were processed.
            /// </summary>
            public ReadOnlyCollection<Accessory> Accessories
            {
                get
                {
                    // A new wrapper over the live list is returned on each call. Items added after
                    // the call still show through it.
                    return new ReadOnlyCollection<Accessory>(_accessories);
                }
            }

            /// <summary>
            /// Gets the cables that were processed.
            /// </summary>
            public ReadOnlyCollection<Cable> Cables
            {
                get
                {
                    return new ReadOnlyCollection<Cable>(_cables);
                }
            }

            /// <summary>
            /// Start to process a new rack.
            /// </summary>
            /// <param name="rackData">The specific rack to process.</param>
            /// <returns>A colelction of guids to modules in the rack.</returns>
            public IEnumerable<Guid> StartNewRack(RackDataBase rackData)
            {
                var rackObj = DeviceBuilder.FindDevice(rackData) as RackBase;
                // The rack's device list is returned to the caller, which places each entry
                // through AddModuleToCurrentRack.
                var guids = rackData.GetDeviceList();
                _currentRack = new Rack(
                    rackData.Number,
                    rackObj.Name,
                    rackObj.Description,
                    rackData.CurrentConsumption,
                    (int)rackObj.Slots,
                    rackData.ConnectorCoverName,
                    rackData.ConnectorCoverDescription,
                    rackData.LeftRightSideRackEndsName,
                    rackData.LeftRightSideRackEndsDescription);

                // Once removed, AddRack ignores this rack, so a later module of the same rack does
                // not start it again. The second Remove drops the rack from the queue if it is
                // still there.
                _devicesNotProcessed.Remove(rackData);
                _racksToProcess.Remove(rackData);

                return guids;
            }

            /// <summary>
            /// Adds a module to the current opened rack.
            /// </summary>
            /// <param name="moduleData">The module reference.</param>
            public void AddModuleToCurrentRack(ModuleDataBase moduleData)
            {
                if (ContainDeviceToProcess(moduleData))
                {
                    _currentRack.Add(ConvertModule(moduleData));
                    // The module leaves both lists before its cables are followed, so a cable
                    // leading back to it cannot queue it again.
                    _devicesNotProcessed.Remove(moduleData);
                    _modulesToProcess.Remove(moduleData);
                    FindCables(moduleData);
                }
            }

            /// <summary>
            /// Adds a accessory to the current opened rack.
            /// </summary>
            /// <param name="accessoryData">The accessory reference.</param>
            public void AddAccessoryToCurrentRack(AccessoryDataBase accessoryData)
            {
                if (ContainDeviceToProcess(accessoryData))
                {
                    // Accessories go to the shared list that is yielded after all racks, not into
                    // the current rack.
                    _accessories.Add(ConvertAccessory(accessoryData));
                    _devicesNotProcessed.Remove(accessoryData);
                    _accessoriesToProcess.Remove(accessoryData);
                    FindCables(accessoryData);
                }
            }

            /// <summary>
            /// Adds a cable to the current opened rack.
            /// </summary>
            /// <param name="cableData">The cable reference.</param>
            public void AddCableToCurrentRack(CableDataBase cableData)
            {
                if (ContainDeviceToProcess(cableData))
                {
                    _cables.Add(ConvertCable(cableData));
                    _devicesNotProcessed.Remove(cableData);
                    // Removing the cable from the reference list keeps it from being recorded
                    // again when its other end is placed.
                    _cablesReference.Remove(cableData);
                }
            }

            /// <summary>
            /// Gets the current rack processed.
            /// </summary>
            /// <param name="configuration">The software used in CODESYS configuration.</param>
            /// <param name="options">The <see cref="ProductOptions"/> to indicate which information to return.</param>
            /// <returns>The processed rack.</returns>
            public Rack GetCurrentRack(Configuration configuration, ProductOptions options)
            {
                var backup = _currentRack;
                // The rack is detached from the helper before the extra items are added. Further
                // modules need a new StartNewRack.
                _currentRack = null;

                if (options.HasFlag(ProductOptions.IncludeConnectorCover))
                {
                    // Covers are counted before side rack ends and transceivers are added, so
                    // those entries take no part in the free-slot count.
                    foreach (var connectorCover in GetRequiredConnectorsCover(backup))
                    {
                        backup.Add(connectorCover);
                    }
                }

                // Side rack ends are added only when both name and description are filled.
                if (options.HasFlag(ProductOptions.IncludeLeftRightSideRackEnds) && !string.IsNullOrEmpty(backup.LeftRightSideRackEndsName) && !string.IsNullOrEmpty(backup.LeftRightSideRackEndsDescription))
                {
                    backup.Add(new Module(backup.LeftRightSideRackEndsName, backup.LeftRightSideRackEndsDescription));
                }

                // The check looks at the first optical fiber device of the whole configuration,
                // not at this rack. When it holds, every rack yielded gets the pair of
                // transceivers.
                if (configuration.GetDevicesByCategory(DeviceCategory.OpticalFiber).FirstOrDefault() is NX3035RData && options.HasFlag(ProductOptions.IncludeFoTransceiver))
                {
                    var orderNumber = string.Empty;
                    var description = string.Empty;

                    // Multimode is the default. Single-mode is used only when
                    // UseSingleModeTransceiver is set.
                    if (!options.HasFlag(ProductOptions.UseSingleModeTransceiver))
                    {
                        orderNumber = "NX9500";
                        description = "Gigabit SFP multimode fiber transceiver (550m)";
                    }
                    else
                    {
                        orderNumber = "NX9501";
                        description = "Gigabit SFP single-mode fiber transceiver (10Km)";
                    }

                    // Two identical entries are added per rack.
                    backup.Add(new Module(orderNumber, description));
                    backup.Add(new Module(orderNumber, description));
                }

                return backup;
            }

            /// <summary>
            /// Adds a module to list that needs to be processed.
            /// </summary>
            /// <param name="moduleData">The module data.</param>
            public void AddModule(ModuleDataBase moduleData)
            {
                // Only devices still not processed are queued. The check does not mark the module;
                // that happens when it is placed in a rack.
                if (ContainDeviceToProcess(moduleData))
                {
                    _modulesToProcess.Add(moduleData);
                }
            }

            /// <summary>
            /// Adds a rack to list that needs to be processed.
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
            /// Adds a accessory to list that needs to be processed.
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
            /// Converts data information into a Module.
            /// </summary>
            /// <param name="moduleData">The module data.</param>
            /// <returns>A Module.</returns>
            private static Module ConvertModule(ModuleDataBase moduleData)
            {
                // The product is built from the device object, read again from the object manager
                // by the module's project handle and guid.
                return new Module(AP.Deps.ObjectMgr.GetObjectToRead(moduleData.MetaObject.ProjectHandle, moduleData.MetaObject.ObjectGuid).Object as IDeviceObject);
            }

            /// <summary>
            /// Converts data information into a Accessory.
            /// </summary>
            /// <param name="accessoryData">The accessory data.</param>
            /// <returns>A Accessory.</returns>
            private static Accessory ConvertAccessory(AccessoryDataBase accessoryData)
            {
                var accessoryObj = DeviceBuilder.FindDevice(accessoryData) as AccessoryBase;
                return new Accessory(accessoryObj.Name, accessoryObj.Description);
            }

            /// <summary>
            /// Converts data information into a Cable.
            /// </summary>
            /// <param name="cableData">The cable data.</param>
            /// <returns>A Cable.</returns>
            private static Cable ConvertCable(CableDataBase cableData)
            {
                var cableObj = DeviceBuilder.FindDevice(cableData) as CableBase;
                return new Cable(cableObj.Name, cableObj.Description);
            }

            /// <summary>
            /// Finds the cables that are connected with the specific device.
            /// </summary>
            /// <param name="device">The data device.</param>
            private void FindCables(DeviceDataBase device)
            {
                // Matches are collected first and recorded after the loop, because
                // AddCableToCurrentRack removes from _cablesReference, and a foreach over that
                // list does not allow changes to it.
                var referencesToDelete = new List<CableDataBase>();
                foreach (CableDataBase cable in _cablesReference)
                {
                    DeviceDataBase otherDevice = null;
                    // Cables missing either end are ignored and stay in the reference list.
                    if (cable.FromDevice != default(DeviceDataBase) && cable.ToDevice != default(DeviceDataBase))
                    {
                        if (cable.FromDevice.Equals(device))
                        {
                            otherDevice = cable.ToDevice;
                        }
                        else if (cable.ToDevice.Equals(device))
                        {
                            otherDevice = cable.FromDevice;
                        }

                        if (otherDevice != null)
                        {
                            // The other end is queued if it is a module or an accessory. Any other
                            // device is not followed, but the cable is still recorded.
                            var moduleData = otherDevice as ModuleDataBase;
                            var accessoryData = otherDevice as AccessoryDataBase;
                            if (moduleData != default(ModuleDataBase))
                            {
                                AddModule(moduleData);
                            }
                            else if (accessoryData != default(AccessoryDataBase))
                            {
                                AddAccessory(accessoryData);
                            }

                            referencesToDelete.Add(cable);
                        }
                    }
                }

                foreach (CableDataBase cable in referencesToDelete)
                {
                    AddCableToCurrentRack(cable);
                }
            }

            /// <summary>
            /// Indicates if the information contains data that needs to be processed.
            /// </summary>
            /// <param name="device">The device information.</param>
            /// <returns>A bool value.</returns>
            private bool ContainDeviceToProcess(DeviceDataBase device)
            {
                return _devicesNotProcessed.Contains(device);
            }
        }
    }
}
