/*
 * Checks a project's hardware configuration and reports problems through NotifyError: configured
 * modules, racks, accessories and cables that are not installed, duplicate serial slave addresses,
 * I/O mappings that overlap diagnostic areas, and protocols that are not allowed on a redundant
 * CPU. It also rewrites serial connector parameters for Modbus serial devices.
 * VerifyNotConnectedModules gets the configured devices from GetAllModulesAndRacks and turns them
 * into Product objects with ConvertDeviceDataBaseInProduct. It then removes every installed
 * product from that list and reports what is left over. VerifyDuplicateSlaveAddress walks the
 * devices under each communication connector through GetChildrenDevices. VerifyNotConnectedModules
 * reads and sets the shared _redundancyError flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using CodeObject;
using Evsatro.DiagramEditor.Components;
using Evsatro.DiagramEditor.Components.Ethernet.Bindings.Verifiers;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.Products;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers;
using Evsatro.Devices.ShapeControllers.DevicesBase;
using Evsatro.Utilities;
using Evsatro.Utilities.IecVar;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor
{
    public partial class ProjectConstraintsVerifier : IVerifier, ISystemInstanceRequiresInitialization
    {
        /// <summary>
        /// Uses a subtraction approach: it starts from every configured module, rack, accessory and
        /// cable, removes each one that matches an installed product, and reports the remainder. It
        /// also runs a bus-expansion check and a power-node check. When the CPU's configuration has
        /// none of these four kinds of device, it returns before any check and reports nothing.
        /// </summary>
        static private void VerifyNotConnectedModules(int projectHandle)
        {
            IEnumerable<Product> products = ProductHelper.GetInstalledProducts(projectHandle);
            List<DeviceDataBase> modulesAndRacks = GetAllModulesAndRacks(projectHandle);

            if (modulesAndRacks.Count == 0) return;

            List<Product> remainingProducts = ConvertDeviceDataBaseInProduct(modulesAndRacks);

            ICpuDevice cpu = null;

            foreach (Product currentConnectedProduct in products)
            {
                if (currentConnectedProduct is Module module)
                {
                    // Modules match by ObjectGuid, and every entry with that guid is removed.
                    // Racks, accessories and cables below match by name only, and each installed
                    // product removes only the first matching entry. For example, with two
                    // configured accessories named X and one installed X, one X remains and is
                    // reported.
                    _ = remainingProducts.RemoveAll(prod => prod is Module && (prod as Module).ObjectGuid == module.ObjectGuid);
                }
                else if (currentConnectedProduct is Rack)
                {
                    Rack connectedRack = currentConnectedProduct as Rack;
                    Product remainingRack = remainingProducts.Find(prod => prod is Rack && prod.Name == connectedRack.Name);
                    if (null != remainingRack) remainingProducts.Remove(remainingRack);
                }
                else if (currentConnectedProduct is Accessory)
                {
                    Product remainingAccessory = remainingProducts.Find(prod => prod.Name == currentConnectedProduct.Name);
                    if (null != remainingAccessory) remainingProducts.Remove(remainingAccessory);
                }
                else if (currentConnectedProduct is Cable)
                {
                    Product cable = remainingProducts.Find(prod => prod.Name == currentConnectedProduct.Name);
                    if (null != cable) remainingProducts.Remove(cable);
                }
            }

            // This pass keeps the last CPU module it meets, for use by the accessory and cable
            // checks below. It also checks bus expansion modules that sit outside rack 0.
            foreach (DeviceDataBase modAndRack in modulesAndRacks)
            {
                if (modAndRack is ModuleDataBase)
                {
                    if (modAndRack is ICpuDevice)
                    {
                        cpu = (ICpuDevice)modAndRack;
                    }

                    Evsatro.Devices.DeviceData.DevicesBase.ModuleDataBase module = Configuration.FindDevice(modAndRack.MetaObject) as Evsatro.Devices.DeviceData.DevicesBase.ModuleDataBase;
                    IBusExpansion isBusModule = module as IBusExpansion;
                    if (null != module && 0 != module.RackNum && null != isBusModule)
                    {
                        // An error is raised only when this module's rack holds exactly two bus
                        // expansion modules and this module's connection type is Input. The error
                        // uses Guid.Empty, so it is not tied to the module object.
                        if (2 == module.Rack.GetModuleCount(typeof(IBusExpansion)) && isBusModule.ConnectionType == ConnectionType.Input)
                        {
                            NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedModule, module.MetaObject.Name);
                        }
                    }
                }
            }

            // Everything still in the list was configured but not matched to an installed product.
            // Modules are reported with their own guid; racks, accessories and cables are reported
            // with Guid.Empty.
            foreach (Product remPro in remainingProducts)
            {
                if (remPro is Module remProM)
                {
                    NotifyError(remProM.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedModule, remProM.MetaObject.Name);
                }
                else if (remPro is Rack)
                {
                    NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedRack, remPro.Name);
                }
                else if (remPro is Accessory)
                {
                    // If no CPU was found, every leftover accessory is reported. If a CPU was
                    // found and its connector parameter reads true, the redundancy message is
                    // reported once on the CPU instead. Otherwise only an accessory whose
                    // description equals one specific resource string is reported, and any other
                    // leftover accessory passes silently.
                    if (cpu != null)
                    {
                        IParameter connectorParameter = ParameterHelper.GetConnectorParameter(2147484932L, ParameterHelper.GetConnector(cpu.DeviceObject, cpu.CPUConnectorModuleType));
                        // bool.Parse throws FormatException unless Value is "True" or "False"
                        // (case-insensitive, surrounding whitespace allowed).
                        if (null != connectorParameter && bool.Parse(connectorParameter.Value))
                        {
                            // The flag means only the first leftover accessory or cable gives the
                            // redundancy message while _redundancyError stays true. Later ones in
                            // the same run report nothing.
                            if (!_redundancyError && (null != connectorParameter && bool.Parse(connectorParameter.Value)))
                            {
                                NotifyError(cpu.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612, new object());
                                _redundancyError = true;
                            }
                        }
                        else if (remPro.Description == Evsatro.Resources.Strings.PX2612_Description)
                        {
                            NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedAccessory, remPro.Name);
                        }
                    }
                    else
                    {
                        NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedAccessory, remPro.Name);
                    }
                }
                else if (remPro is Cable)
                {
                    // Cables follow the same scheme as accessories. The difference is that the
                    // fallback compares the cable's Name, not its Description, against a resource
                    // string.
                    if (cpu != null)
                    {
                        IParameter connectorParameter = ParameterHelper.GetConnectorParameter(2147484932L, ParameterHelper.GetConnector(cpu.DeviceObject, cpu.CPUConnectorModuleType));
                        if (null != connectorParameter && bool.Parse(connectorParameter.Value))
                        {
                            if (!_redundancyError && (null != connectorParameter && bool.Parse(connectorParameter.Value)))
                            {
                                NotifyError(cpu.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612, new object());
                                _redundancyError = true;
                            }
                        }
                        else if (remPro.Name == Evsatro.Resources.Strings.AL2317A_Name)
                        {
                            NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedCable, remPro.Name);
                        }
                    }
                    else
                    {
                        NotifyError(Guid.Empty, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedCable, remPro.Name);
                    }
                }
            }

            // Power-node check: in rack number 0, when the rack holds exactly two NX4000Data
            // modules, the slot at TotalSlots - 2 is inspected. For example, with TotalSlots 10
            // that is index 8 of the device list. An empty guid means the slot is empty, and the
            // slot is skipped.
            DeviceDataBase cpuBase = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject);

            foreach (RackDataBase rack in cpuBase.Configuration.GetDevicesByType(typeof(RackDataBase)))
            {
                if (rack.Number == 0 && rack.GetModuleCount(typeof(NX4000Data)) == 2)
                {
                    Guid[] devices = rack.GetDeviceList();
                    int pc = rack.TotalSlots - 2;
                    Guid powerNodeGuid = devices[pc];

                    if (Guid.Empty != powerNodeGuid)
                    {
                        NX4000Data modulePowerNode = rack.Configuration.GetDevice(powerNodeGuid) as NX4000Data;

                        IDeviceObject device = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, modulePowerNode.UniqueId).Object as IDeviceObject;
                        foreach (IConnector connector in device.Connectors)
                        {
                            IParameter connectorParameter = ParameterHelper.GetConnectorParameter(1627394050L, connector);

                            // Each connector whose parameter has a "Value" sub-element equal to
                            // "0" adds its own error. A node with several such connectors is
                            // therefore reported several times.
                            if (null != connectorParameter && connectorParameter.SubElements.Contains("Value") && connectorParameter.SubElements["Value"].Value == "0")
                            {
                                NotifyError(modulePowerNode.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_DisconnectedModule, modulePowerNode.DeviceName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one Product for each device of the four kinds and keeps the input order. Devices
        /// of any other type add nothing. Modules wrap the device object directly. Racks, cables
        /// and accessories take their name and description from the device that
        /// DeviceBuilder.FindDevice resolves. Racks also copy rack data such as number, slots and
        /// current consumption.
        /// </summary>
        private static List<Product> ConvertDeviceDataBaseInProduct(List<DeviceDataBase> devices)
        {
            List<Product> products = new List<Product>();

            foreach (DeviceDataBase device in devices)
            {
                if (device is ModuleDataBase)
                {
                    products.Add(new Module(device.DeviceObject));
                }

                if (device is RackDataBase deviceAsRack)
                {
                    RackBase rackDevice = DeviceBuilder.FindDevice(device) as RackBase;
                    products.Add(new Rack(deviceAsRack.Number, rackDevice.Name, rackDevice.Description, deviceAsRack.CurrentConsumption, deviceAsRack.TotalSlots, deviceAsRack.ConnectorCoverName, deviceAsRack.ConnectorCoverDescription, deviceAsRack.LeftRightSideRackEndsName, deviceAsRack.LeftRightSideRackEndsDescription));
                }
                else if (device is CableDataBase)
                {
                    CableBase cableDevice = DeviceBuilder.FindDevice(device) as CableBase;
                    products.Add(new Cable(cableDevice.Name, cableDevice.Description));
                }
                else if (device is AccessoryDataBase)
                {
                    AccessoryBase accDevice = DeviceBuilder.FindDevice(device) as AccessoryBase;
                    products.Add(new Accessory(accDevice.Name, accDevice.Description));
                }
            }

            return products;
        }

        /// <summary>
        /// Reads all devices in the CPU's configuration and keeps only racks, modules, accessories
        /// and cables. When no device data is found for the CPU it returns an empty list, which
        /// makes VerifyNotConnectedModules return at once.
        /// </summary>
        private static List<DeviceDataBase> GetAllModulesAndRacks(int projectHandle)
        {
            DeviceDataBase cpu = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject);
            if (null != cpu)
            {
                List<DeviceDataBase> modulesAndRacks = new List<DeviceDataBase>(cpu.Configuration.GetDevicesByType(typeof(Evsatro.Devices.DeviceData.DevicesBase.DeviceDataBase)));

                modulesAndRacks.RemoveAll(dev => !(dev is RackDataBase) && !(dev is ModuleDataBase) && !(dev is AccessoryDataBase) && !(dev is CableDataBase));

                return modulesAndRacks;
            }
            return new List<DeviceDataBase>();
        }

        /// <summary>
        /// Works per communication connector. It looks at every submodule connector under devices
        /// whose identification id equals one fixed string, and parses the parameter value as an
        /// invariant-culture integer; a non-integer value throws. The first time an address appears
        /// it is recorded. Each later repeat reports an error naming the address and the submodule.
        /// For example, addresses 1, 2, 1 give one error, for the second 1. The address list starts
        /// empty for each connector, so the same address on different connectors is not reported.
        /// </summary>
        [Obsolete("MULTI-TARGET.")]
        static private void VerifyDuplicateSlaveAddress(int projectHandle)
        {
            foreach (IExplicitConnector connector in ParameterHelper.GetComConnectors(projectHandle))
            {
                List<int> slaveAddressesSuported = new List<int>();
                List<IParameter> iparam = new List<IParameter>();

                foreach (IDeviceObject devObj in GetChildrenDevices(projectHandle, connector))
                {
                    foreach (IDeviceObject submodule in devObj.GetConnectedSubModules())
                    {
                        foreach (IConnector subConnector in submodule.Connectors)
                        {
                            IParameter item = ParameterHelper.GetConnectorParameter(0L, subConnector);
                            if (null != item && devObj.DeviceIdentification.Id == "1026 F004")
                            {

                                int slaveAddressCurrent = int.Parse(item.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                                if (slaveAddressesSuported.IndexOf(slaveAddressCurrent) >= 0)
                                {
                                    NotifyError(devObj.MetaObject.ObjectGuid, Evsatro.Resources.Strings.ProjectConstraintsVerifier_SlaveAddressError,
                                        slaveAddressCurrent, submodule.MetaObject.Name
                                    );
                                }
                                else
                                {
                                    slaveAddressesSuported.Add(slaveAddressCurrent);
                                    iparam.Add(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An iterator, so each object lookup happens only as the caller moves through the results.
        /// Modules are visited adapter by adapter. Children that cannot be read as an IDeviceObject
        /// are skipped.
        /// </summary>
        private static IEnumerable<IDeviceObject> GetChildrenDevices(int projectHandle, IConnector connector)
        {
            foreach (IAdapter adapter in connector.Adapters)
            {
                foreach (Guid childGuid in adapter.Modules)
                {
                    IDeviceObject childDeviceObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, childGuid).Object as IDeviceObject;
                    if (null != childDeviceObject)
                    {
                        yield return childDeviceObject;
                    }
                }
            }
        }

        /// <summary>
        /// Only acts on a device that reads as an IDeviceObject and whose identification id is in
        /// the Modbus serial id set. For such a device it opens the parent object for modification,
        /// writes fixed values into several host parameters of the parent serial connector, and
        /// then saves the parent with SetObject.
        /// </summary>
        private static void UpdateSerialConfiguration(int projectHandle, Guid objectGuid)
        {
            IMetaObject metaObject = AP.Deps.ObjectMgr.GetObjectToRead(projectHandle, objectGuid);
            IDeviceObject deviceObject = metaObject.Object as IDeviceObject;

            if (deviceObject != null && AP.Deps.OemFeatures.ModbusSerialIds.Contains(deviceObject.DeviceIdentification.Id))
            {
                Guid parentObjectGuid = metaObject.ParentObjectGuid;
                IMetaObject metaObjectParent = AP.Deps.ObjectMgr.GetObjectToModify(metaObject.ProjectHandle, parentObjectGuid);

                IConnector9 serialConnector = metaObjectParent.Object as IConnector9;
                if (serialConnector != null)
                {
                    serialConnector.HostParameterSet[4L.ToString(CultureInfo.InvariantCulture)].Value = "8";
                    serialConnector.HostParameterSet[7L.ToString(CultureInfo.InvariantCulture)].Value = "0";
                    serialConnector.HostParameterSet[10L.ToString(CultureInfo.InvariantCulture)].Value = "0";
                    serialConnector.HostParameterSet[12L.ToString(CultureInfo.InvariantCulture)].Value = "0";
                    serialConnector.HostParameterSet[13L.ToString(CultureInfo.InvariantCulture)].Value = "0";

                    // The value written to parameter 9 depends on the value in parameter 2. Below
                    // 9600 it is 1, above 38400 it is 8, and otherwise 4. For example, 4800 gives
                    // 1, 19200 gives 4 and 57600 gives 8; 9600 and 38400 themselves give 4. A
                    // value that is not an integer makes int.Parse throw.
                    int baudRate = int.Parse(serialConnector.HostParameterSet[2L.ToString(CultureInfo.InvariantCulture)].Value, CultureInfo.InvariantCulture);
                    int stopBits = 4;
                    if (baudRate < 9600)
                        stopBits = 1;
                    else if (baudRate > 38400)
                        stopBits = 8;

                    serialConnector.HostParameterSet[9L.ToString(CultureInfo.InvariantCulture)].Value = stopBits.ToString(CultureInfo.InvariantCulture);
                }
                AP.Deps.ObjectMgr.SetObject(metaObjectParent, true, null);
            }
        }

        /// <summary>
        /// Makes two passes over all device objects. The first collects the diagnostic range of
        /// every device that has DiagInfo and a DiagInfoSize greater than zero. The second collects
        /// each host parameter of a non-Modbus device that has an I/O mapping with an IEC address,
        /// stored as a range. Every I/O range is then compared with every diagnostic range. One
        /// error is reported for each intersecting pair whose I/O channel is an input or an output.
        /// </summary>
        private static void VerifyDiagVariableOverlap(int projectHandle)
        {
            //Diag all devices 
            List<Guid> diagId = new List<Guid>();
            // The diagnostic lists are filled together and read by the same index, so they must
            // stay the same length.
            List<string> diagName = new List<string>();
            List<IecVariableRange> diagIecRange = new List<IecVariableRange>();

            //All variables from i/o mapping
            List<string> deviceName = new List<string>();
            List<IecVariableRange> ioMappingIecRange = new List<IecVariableRange>();
            // The three I/O lists are likewise read in step by one index, so they must always be
            // added to together.
            List<ChannelType> ioChannelTypes = new List<ChannelType>();

            //Iterate through all devices
            foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle, null))
            {
                DeviceDataBase dataBase = Configuration.FindDevice(device.MetaObject);
                if (null != dataBase && null != dataBase.DiagInfo && dataBase.DiagInfoSize > 0)
                {
                    diagId.Add(device.MetaObject.ObjectGuid);
                    diagName.Add(dataBase.MetaObject.Name);
                    diagIecRange.Add(dataBase.DiagInfo);
                }
            }

            foreach (IDeviceObject device in ObjectMgrHelper.FindAllObjects<IDeviceObject>(projectHandle, null))
            {
                if (!Devices.ModbusHelper.IsModbus(device))
                {
                    //Connectors for Modules
                    foreach (IConnector connector in device.Connectors)
                    {
                        //Parameter in HostParamterSet
                        foreach (IParameter param in connector.HostParameterSet)
                        {
                            if (null != param.IoMapping && !string.IsNullOrEmpty(param.IoMapping.IecAddress))
                            {
                                IecVariable iecVariable = new IecVariable(param.IoMapping.IecAddress);
                                // The element count is the parameter's bit size divided by the
                                // element size of its address, with the cast cutting off any
                                // fraction. For example, a 32-bit parameter at an 8-bit address
                                // gives 4, while a 4-bit parameter at an 8-bit address gives 0.
                                IecVariableRange iecRange = new IecVariableRange(iecVariable, (int)(param.GetBitSize() / iecVariable.SizeInBits()));
                                // Ranges with no elements are never stored, so they cannot be
                                // reported as overlaps.
                                if (iecRange.Count > 0)
                                {
                                    deviceName.Add(device.MetaObject.Name);
                                    ioChannelTypes.Add(param.ChannelType);
                                    ioMappingIecRange.Add(iecRange);
                                }
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < deviceName.Count; ++i)
            {
                string iodname = deviceName[i];
                ChannelType ioChannelType = ioChannelTypes[i];
                IecVariableRange ioRange = ioMappingIecRange[i];
                for (int j = 0; j < diagId.Count; ++j)
                {
                    string diagdname = diagName[j];
                    IecVariableRange diagRange = diagIecRange[j];
                    if (null != diagRange
                        && ioRange.Intersect(diagRange)
                        && ((ioChannelType == ChannelType.Input) || (ioChannelType == ChannelType.Output))
                    )
                    {
                        NotifyError(Guid.Empty, Strings.ProjectConstraintVerifier_OverlapMapping, iodname, ioRange, diagdname);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless redundancy is enabled on the CPU. For each Ethernet connector it
        /// counts the protocols by name. It reports, with the connector's guid and the CPU name,
        /// each protocol name for which IsProDeviceVaribleTreeCheckerActive returns true given that
        /// name and its count.
        /// </summary>
        private void VerifyProtocolsOnRedundantPlcs()
        {
            IMetaObjectStub cpuStub = Context.GetNextoCpuDeviceStub();
            IDeviceObject cpu = cpuStub.To<IDeviceObject>(false);
            if (!RedundancyHelper.IsRedundantEnabled(cpu))
            {
                return;
            }

            var cpuName = cpu.DeviceInfo.Name;
            // foreach connector, look for forbidden protocols, report if found
            var ethernetConnectors = EthernetHelper.GetEthernetConnectors(cpuStub);
            foreach (var connector in ethernetConnectors)
            {
                // The tuple steps only pair each protocol name with its count before the filter.
                // The result is just the names that pass.
                foreach (var protocolName in EthernetPropertiesVerifierAttribute.CountProtocolsByName(connector)
                    .Select(pair => (pair, name: pair.Key))
                    .Select(a => (si: a, count: a.pair.Value))
                    .Where(a => IsProDeviceVaribleTreeCheckerActive(a.si.name, a.count))
                    .Select(a => a.si.name))
                {
                    NotifyError(connector.ObjectGuid, Strings.ProjectConstraintsVerifier_NotAllowedOnRedundantCpu, protocolName, cpuName);
                }
            }
        }
    }
#pragma warning restore 618
}
