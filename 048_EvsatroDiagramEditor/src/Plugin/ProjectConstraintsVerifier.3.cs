using _3S.ElreVia.Core.LanguageModel;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.POUObject;
using Key;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.Modules;
using Evsatro.Devices.Products;
using Evsatro.Devices.Products.DevicesBase;
using Evsatro.Resources;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using _3S.ElreVia.Core.SystemInstances;

namespace Evsatro.DiagramEditor.Plugin
{
    /// <summary>
    /// Implements verification methods for any constraint associated with the project architecture design.
    /// </summary>
    public partial class ProjectConstraintsVerifier : IVerifier
    {
        /// <summary>
        /// Verifies the number of DP modules in the project does not exceed its limit.
        /// </summary>
        /// <param name="projectHandle">Project associated with the host connector</param>
        static void VerifyNumberOfDpModules(int projectHandle)
        {
            int maxModules = ProfibusHelper.GetMaximumDpModulesInProject(projectHandle);
            int currentModules = Evsatro.Devices.ProfibusHelper.GetNumberOfDpModulesInProject(projectHandle);

            // Equal to the maximum is still accepted; only going over it is an error.
            if (currentModules > maxModules)
            {
                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_VerifyNumberOfDpModules, maxModules, currentModules);
            }
        }

        /// <summary>
        /// Verifies relative and constant dependencies in a project.
        /// </summary>
        /// <param name="projectHandle">Project associated with the host connector</param>
        static void VerifyDependencies(int projectHandle)
        {
            var connectedSubModules = CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject.SubObjectGuids;

            foreach (Guid connectedSubModuleGuid in connectedSubModules)
            {
                IDeviceObject device = CoDeSysDeviceHelper.GetDevice(projectHandle, connectedSubModuleGuid);
                if (device != null)
                {
                    foreach (IConnector connector in device.Connectors)
                    {
                        foreach (IParameter param in connector.HostParameterSet)
                        {
                            if (param != null)
                            {
                                foreach (ICustomItem customParameter in param.CustomItems)
                                {
                                    // Only dependency tags are checked, and only on the host
                                    // parameters of direct sub objects of the CPU. Tags that are
                                    // neither relative nor constant are ignored.
                                    if (CustomTagUtil.IsDependencyTag(customParameter))
                                    {
                                        if (CustomTagUtil.IsRelativeComparison(customParameter))
                                        {
                                            CompareRelativeValues(device, param, customParameter);
                                        }
                                        else if (CustomTagUtil.IsConstantComparison(customParameter))
                                        {
                                            CompareConstantValues(device, param, customParameter);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Verifies given specified relation between values.
        /// </summary>
        /// <param name="cmd">Command key.</param>
        /// <param name="parameterValue">Main parameter value.</param>
        /// <param name="dependencyValue">Compare parameter value.</param>
        /// <param name="relation">Output relation value.</param>
        /// <returns>True if the values do not meet the relation.</returns>
        static bool VerifyRelations(string cmd, int parameterValue, int dependencyValue, out string relation)
        {
            // Returns true only when the values break a known relation. An unknown command returns
            // false with an empty relation, so it is never reported.
            switch (cmd)
            {
                case "EQUAL":
                    relation = Strings.EqualThan;
                    if (parameterValue == dependencyValue)
                    {
                        return false;
                    }
                    break;
                case "NE":
                    relation = Strings.NotEqualThan;
                    if (parameterValue != dependencyValue)
                    {
                        return false;
                    }
                    break;
                case "LT":
                    relation = Strings.LowerThan;
                    if (parameterValue < dependencyValue)
                    {
                        return false;
                    }
                    break;
                case "LE":
                    relation = Strings.LowerOrEqualThan;
                    if (parameterValue <= dependencyValue)
                    {
                        return false;
                    }
                    break;
                case "GT":
                    relation = Strings.GreaterThan;
                    if (parameterValue > dependencyValue)
                    {
                        return false;
                    }
                    break;
                case "GE":
                    relation = Strings.GreaterOrEqualThan;
                    if (parameterValue >= dependencyValue)
                    {
                        return false;
                    }
                    break;
                default:
                    relation = string.Empty;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Verifies those controller modules or devices disconnected from the project.
        /// </summary>
        /// <param name="projectHandle">Project associated with the host connector</param>
        static void VerifyNotConnectedModules(int projectHandle)
        {
            // Retrieve installed modules from MasterTool, the ones wired to the property grid
            var installedProducts = ProductHelper.GetInstalledProducts(projectHandle);

            // Retrieve all modules by evsatro dll, the ones in Evsatro.Devices.DeviceData.Configuration
            var allDevices = GetAllModulesAndRacks(projectHandle);

            // With no CPU device data there is nothing to compare, so no disconnected items are
            // reported.
            if (allDevices.Count == 0)
            {
                return;
            }

            // Convert all devices in products in order to simplify comparisons and enable equal comparisons
            List<Product> allProducts = ConvertDeviceDataBaseInProduct(allDevices);

            // in DEVICEEDIT-8180, we need to check NX3030 ether, and there is no module function related
            DeviceDataBase cpuData = null;

            foreach (var currentConnectedProduct in installedProducts)
            {
                Module module = currentConnectedProduct as Module;

                // Remove all connected modules, the ones in the project
                if (module != null)
                {
                    // Modules are matched by object guid, so every project copy with that guid is
                    // removed. Racks, accessories and cables below are matched by name, and only
                    // the first match is removed. For example, two identical cables in the
                    // configuration against one installed cable leave one cable to be reported.
                    allProducts.RemoveAll(prod => { return prod is Module && ((prod as Module).ObjectGuid == module.ObjectGuid); });
                    continue;
                }

                // Remove all connected racks
                if (currentConnectedProduct is Rack)
                {
                    Rack rack = currentConnectedProduct as Rack;
                    Product connectedRack = allProducts.Find(prod => { return prod is Rack && prod.Name == rack.Name; });

                    if (connectedRack != null)
                    {
                        allProducts.Remove(connectedRack);
                    }

                    continue;
                }

                // Remove all connected accessories
                if (currentConnectedProduct is Accessory)
                {
                    // Matching is on name alone without checking the product type, so an accessory
                    // can remove a rack or a cable that shares its name.
                    Product connectedAccessory = allProducts.Find(prod => { return prod.Name == currentConnectedProduct.Name; });

                    if (connectedAccessory != null)
                    {
                        allProducts.Remove(connectedAccessory);
                    }
                    continue;
                }

                if (currentConnectedProduct is Cable)
                {
                    Product connectedCable = allProducts.Find(prod => { return prod.Name == currentConnectedProduct.Name; });

                    if (connectedCable != null)
                    {
                        allProducts.Remove(connectedCable);
                    }
                    continue;
                }
            }

            // Those modules that were not checked have an invalid connection
            foreach (var deviceData in allDevices)
            {
                if (deviceData is ModuleDataBase)
                {
                    // The last CPU-type module found in the list is kept for the NX3030 accessory
                    // and cable rules below.
                    if (deviceData is ICpuDevice)
                    {
                        cpuData = deviceData;
                    }

                    ModuleDataBase module = Configuration.FindDevice(deviceData.MetaObject) as ModuleDataBase;
                    IBusExpansion busExpansion = module as IBusExpansion;

                    if (module != null && module.RackNum != 0 && busExpansion != null)
                    {
                        // A direct-connected bus expansion in a rack other than rack 0 is reported
                        // as disconnected when its rack holds exactly two bus expansion modules.
                        // This runs independently of the installed-products comparison above.
                        if (module.Rack.GetModuleCount(typeof(IBusExpansion)) == 2 && busExpansion.ConnectionType == SlotConnectionType.Direct)
                        {
                            NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedModule, ((DeviceDataBase)module).MetaObject.Name);
                        }
                    }
                }
            }

            // NX3030Data
            NX3030Data nx3030Data = cpuData as NX3030Data;

            // All those products still in the list are not connected to the project
            foreach (var product in allProducts)
            {
                Module module = product as Module;

                if (module != null)
                {
                    NotifyError(module.ObjectGuid, Strings.ProjectConstraintsVerifier_DisconnectedModule, module.MetaObject.Name);
                    continue;
                }

                if (product is Rack)
                {
                    NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedRack, product.Name);
                    continue;
                }

                // In DEVCEEDIT-6737, we will check PX2612 ether by special rule
                if (product is Accessory)
                {
                    // Add ether PX2612 NX3030 rule for NX3030 and PX2612, and no need to report by the first rule.
                    if (nx3030Data != null)
                    {
                        // Parameter 2147484932 on the NX3030 CPU connector is parsed as a boolean
                        // that switches between the two rules. When it is missing or false, a
                        // leftover PX2612 is reported as disconnected. When it is true, the
                        // redundancy error is raised instead. bool.Parse throws if the value is
                        // not "True" or "False".
                        IParameter pNx3030 = ParameterHelper.GetConnectorParameter(2147484932L,
                                                ParameterHelper.GetConnector(nx3030Data.DeviceObject, nx3030Data.CPUConnectorModuleType));

                        // if NX3030, but PX2612 is not connected, then need to report PX2612 is not connected.
                        if (pNx3030 == null || !(bool.Parse(pNx3030.Value)))
                        {
                            // Under an NX3030 with the parameter off, only the PX2612 accessory is
                            // reported. Other leftover accessories are silently ignored in that
                            // case.
                            if (product.Description == Strings.PX2612_Description)
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedAccessory, product.Name);
                            }
                        }
                        else if (!_redundancyError && pNx3030 != null && (bool.Parse(pNx3030.Value)))
                        {
                            NotifyError(nx3030Data.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612, new object());
                            _redundancyError = true;
                        }
                    }
                    // if not NX3030, and PX2612 is not connected, then need to report it.
                    else
                    {
                        NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedAccessory, product.Name);
                    }

                    continue;
                }

                // In DEVCEEDIT-6737, plan to check AL2317A ether by special rule
                if (product is Cable)
                {
                    // NX3030 rule, if connect AL2317A and in redundancy mode, then build error out
                    if (nx3030Data != null)
                    {
                        IParameter pNx3030 = ParameterHelper.GetConnectorParameter(2147484932L,
                                                  ParameterHelper.GetConnector(nx3030Data.DeviceObject, nx3030Data.CPUConnectorModuleType));

                        if (pNx3030 == null || !(bool.Parse(pNx3030.Value)))
                        {
                            // Under an NX3030 with the parameter off, only the AL2317A cable is
                            // reported. Other leftover cables are ignored in that case.
                            if (product.Name == Strings.AL2317A_Name)
                            {
                                NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedCable, product.Name);
                            }
                        }
                        else if (!_redundancyError && pNx3030 != null && (bool.Parse(pNx3030.Value)))
                        {
                            NotifyError(nx3030Data.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_VerifyRedundancyLinkDevice_FoundPX2612, new object());
                            _redundancyError = true;
                        }
                    }
                    // other CPU can check without nx3030 to check AL2317A
                    else
                    {
                        NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_DisconnectedCable, product.Name);
                    }
                }
            }

            IDeviceObject cpu = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            DeviceDataBase cpuDeviceData = Configuration.FindDevice(cpu.MetaObject);

            var racks = cpuDeviceData.Configuration.GetDevicesByType(typeof(RackDataBase));

            foreach (RackDataBase rack in racks)
            {
                // This rule applies only to the first rack and only when it contains two NX4000
                // modules. Any other rack layout is skipped.
                if (rack.Number == 0 && rack.GetModuleCount(typeof(NX4000Data)) == 2)
                {
                    Guid[] guids = rack.GetDeviceList();
                    // The second slot from the end of rack 0 is read as the first NX4000 position.
                    // This only runs when rack 0 holds exactly two NX4000 modules. An empty slot
                    // holds Guid.Empty and is skipped.
                    int ip1Slot = rack.TotalSlots - 2;

                    Guid ip1Guid = guids[ip1Slot];
                    if (ip1Guid != Guid.Empty)
                    {
                        ModuleDataBase nx4000 = rack.Configuration.GetDevice(ip1Guid) as NX4000Data;
                        IDeviceObject dev = _3S.ElreVia.Core.SystemInstances.ObjectMgr.GetObjectToRead(projectHandle, nx4000.UniqueId).Object as IDeviceObject;
                        foreach (IConnector c in dev.Connectors)
                        {
                            _3S.ElreVia.DeviceObject.IParameter6 p = ParameterHelper.GetConnectorParameter(1627394050L, c);
                            // A connector whose parameter 1627394050 has the sub element "Value"
                            // set to "0" reports the NX4000 as disconnected. This is checked once
                            // per connector, so several matching connectors raise the error
                            // several times.
                            if (p != null && p.SubElements.Contains("Value") && p.SubElements["Value"].Value == "0")
                            {
                                NotifyError(nx4000.MetaObject.ObjectGuid, Strings.ProjectConstraintsVerifier_DisconnectedModule, nx4000.DeviceName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts the data module or rack device in any type of product to simplify comparisons.
        /// </summary>
        /// <param name="devices">Devices in the project</param>
        /// <returns>Converted products</returns>
        static List<Product> ConvertDeviceDataBaseInProduct(List<DeviceDataBase> devices)
        {
            List<Product> products = new List<Product>();
            foreach (var device in devices)
            {
                // Product Module
                if (device is ModuleDataBase)
                {
                    // Modules do not continue here, but a ModuleDataBase is never also a rack,
                    // cable or accessory data type, so only one product is added per device.
                    products.Add(new Module(device.DeviceObject));
                }

                RackDataBase rackDevice = device as RackDataBase;

                // Product Rack
                if (rackDevice != null)
                {
                    Evsatro.Devices.ShapeControllers.DevicesBase.RackBase rack = DeviceBuilder.FindDevice(device) as Evsatro.Devices.ShapeControllers.DevicesBase.RackBase;
                    // Rack name and description come from the shape found by DeviceBuilder. This
                    // is what allows the name comparison against installed racks.
                    products.Add(new Rack(rackDevice.Number, rack.Name, rack.Description, rackDevice.CurrentConsumption, rackDevice.TotalSlots,
                                          rackDevice.ConnectorCoverName, rackDevice.ConnectorCoverDescription, rackDevice.LeftRightSideRackEndsName,
                                          rackDevice.LeftRightSideRackEndsDescription));
                    continue;
                }

                // Product Cable
                if (device is CableDataBase)
                {
                    Evsatro.Devices.ShapeControllers.DevicesBase.CableBase cable = DeviceBuilder.FindDevice(device) as Evsatro.Devices.ShapeControllers.DevicesBase.CableBase;
                    products.Add(new Cable(cable.Name, cable.Description));
                    continue;
                }

                // Product Accessory
                if (device is AccessoryDataBase)
                {
                    Evsatro.Devices.ShapeControllers.DevicesBase.AccessoryBase accessory = DeviceBuilder.FindDevice(device) as Evsatro.Devices.ShapeControllers.DevicesBase.AccessoryBase;
                    products.Add(new Accessory(accessory.Name, accessory.Description));
                }
            }
            return products;
        }

        /// <summary>
        /// Retrieves all modules and racks in the project.
        /// </summary>
        /// <param name="projectHandle">Active project Handle</param>
        /// <returns>A list containing all Modules and racks DeviceDataBases in the project.</returns>
        static List<DeviceDataBase> GetAllModulesAndRacks(int projectHandle)
        {
            DeviceDataBase device = Configuration.FindDevice(CoDeSysDeviceHelper.GetCpuDevice(projectHandle).MetaObject);

            if (device == null)
            {
                return new List<DeviceDataBase>();
            }

            List<DeviceDataBase> allDevices = new List<DeviceDataBase>(device.Configuration.GetDevicesByType(typeof(DeviceDataBase)));
            // Keeps only racks, modules, accessories and cables. Every other device type in the
            // configuration is dropped before the comparison.
            allDevices.RemoveAll(dev => { return !(dev is RackDataBase) && !(dev is ModuleDataBase) && !(dev is AccessoryDataBase) && !(dev is CableDataBase); });
            return allDevices;
        }

        /// <summary>
        /// Verifies the limit in the number of variables used in POUs (code in Program Organization Units)
        /// </summary>
        /// <param name="projectHandle">Project associated with the POUs</param>
        static void VerifyVariablesInPOUs(int projectHandle)
        {
            // Get all objects in the project to look for POUs (function, function block or program)
            var allObjects = ObjectMgr.GetAllObjects(projectHandle);

            foreach (var objGuid in allObjects)
            {
                IMetaObject metaObject = ObjectMgr.GetObjectToRead(projectHandle, objGuid);
                IPOUObject pou = metaObject.Object as IPOUObject;
                if (pou != null)
                {
                    long position = -1;

                    // If maximum variables quantity are defined, we should verify the number of variables used in the POU code and report error if exceeded the limit
                    if (CountVariablesPOU(pou, out position) > MasterToolOEMCustomization.Options.MaximumVariablesInPou)
                    {
                        NotifyError(objGuid, position, Strings.ProjectConstraintsVerifier_LimitVariablesInPOU, metaObject.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Counts the number of variables declared in the POU implementation code.
        /// </summary>
        /// <param name="pouObject">POU (Program Organization Unit) associated with the code.</param>
        /// <param name="position">Return an output parameter the position where the number of variables exceeded the limit (-1 if not exceeded).</param>
        /// <returns>Number of variables found in the code.</returns>
        static int CountVariablesPOU(IPOUObject pouObject, out long position)
        {
            position = -1;

            // Get the code associated with the POU
            if (pouObject != null)
            {
                string snippet = pouObject.Implementation.GetImplementationSnippet();
                IScanner scanner = LanguageModelMgr.CreateScanner(snippet, false, false, false, false);
                int variableCount = 0;
                IToken token = null;

                // Scan all tokens in the POU code looking for variables. It counts the variables found but also is the exact token on the variable found which exceeds the limit.
                while (TokenType.EndOfLine != scanner.GetNext(ref token))
                {
                    // Count the variables based on its token type (Variable)
                    if (token.Type == TokenType.Identifier)
                    {
                        variableCount++;
                    }

                    // Further, catch the position of the token when exceeded the limit in the number of variables
                    if ((position == -1) && (variableCount > OEMCustomization.Options.MaximumVariablesInPou))
                    {
                        position = scanner.CurrentToken.Position;
                    }
                }

                return variableCount;
            }

            return 0;
        }

        /// <summary>
        /// Report an error if any two devices use the same TCP port number.
        /// </summary>
        /// <param name="projectHandle">Project under verification.</param>
        static void VerifyDuplicateTcpPort(int projectHandle)
        {
            foreach (IExplicitConnector connector in ParameterHelper.GetEthConnectors(projectHandle))
            {
                // Port lists are kept per Ethernet connector, so the same port on devices under
                // different connectors is not reported. After the first occurrence, each further
                // occurrence reports against that first device.
                List<int> listPorts = new List<int>();
                List<IParameter8> listParameters = new List<IParameter8>();
                foreach (IDeviceObject childDevice in GetChildrenDevices(projectHandle, connector))
                {
                    foreach (IConnector childConnector in childDevice.Connectors)
                    {
                        IParameter8 parameter = FindCustomItemInConnector(childConnector);
                        if (parameter != null)
                        {
                            // int.Parse throws on a non-numeric port value, which aborts the whole
                            // check.
                            int port = int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                            int duplicateIndex = listPorts.IndexOf(port);
                            if (duplicateIndex >= 0)
                            {
                                IParameter8 duplicateParameter = listParameters[duplicateIndex];
                                Guid id = childDevice.MetaObject.ObjectGuid;
                                NotifyError(id, Strings.ProjectConstraintsVerifier_EqualPorts, port, duplicateParameter.GetAssociatedDeviceObject.MetaObject.Name);
                            }
                            else
                            {
                                listPorts.Add(port);
                                listParameters.Add(parameter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Report an error if any two serial slaves use the same slave address.
        /// </summary>
        /// <param name="projectHandle">Project under verification.</param>
        static void VerifyDuplicateSlaveAddress(int projectHandle)
        {
            foreach (IExplicitConnector connector in ParameterHelper.GetComConnectors(projectHandle))
            {
                // Addresses are unique per serial connector. The first owner of an address is kept
                // and every later duplicate is reported on its parent device.
                List<int> listPorts = new List<int>();
                List<IParameter> listParameters = new List<IParameter>();
                foreach (IDeviceObject childDevice in GetChildrenDevices(projectHandle, connector))
                {
                    foreach (IDeviceObject subModule in CoDeSysDeviceHelper.GetConnectedSubModules(childDevice))
                    {
                        foreach (IConnector childConnector in subModule.Connectors)
                        {
                            // RS485 slave address
                            IParameter parameter = ParameterHelper.GetConnectorParameter(0L, childConnector);
                            // Only children with identification id "1026 F004" take part.
                            // Parameter 0 of each of their submodule connectors is read as the
                            // RS485 slave address.
                            if (parameter != null && childDevice.DeviceIdentification.Id == "1026 F004")
                            {
                                int port = int.Parse(parameter.Value, NumberStyles.Integer, CultureInfo.InvariantCulture);
                                int duplicateIndex = listPorts.IndexOf(port);
                                if (duplicateIndex >= 0)
                                {
                                    Guid id = childDevice.MetaObject.ObjectGuid;
                                    NotifyError(id, Strings.ProjectConstraintsVerifier_SlaveAddressError, port, subModule.MetaObject.Name);
                                }
                                else
                                {
                                    listPorts.Add(port);
                                    listParameters.Add(parameter);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the children devices of a parent device.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        /// <param name="connector">Parent device.</param>
        static IEnumerable<IDeviceObject> GetChildrenDevices(int projectHandle, IConnector connector)
        {
            foreach (IAdapter adapter in connector.Adapters)
            {
                foreach (Guid guid in adapter.Modules)
                {
                    IDeviceObject mainDevice = ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;
                    if (mainDevice != null)
                    {
                        yield return mainDevice;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the custom item in connector.
        /// </summary>
        /// <param name="connector">The connector to search in.</param>
        /// <returns>Param in connector; null if param is not present in connector.</returns>
        static IParameter8 FindCustomItemInConnector(IConnector connector)
        {
            foreach (ICustomItem customItem in connector.CustomItems)
            {
                // Only the first TCP_PortsParameters item that yields an existing parameter is
                // used. The parameter id is taken from the first group of ParameterIdRegex, and an
                // item whose id cannot be parsed is skipped.
                if (customItem.Name.Equals("TCP_PortsParameters", StringComparison.Ordinal))
                {
                    int paramId;
                    Match match = ParameterIdRegex.Match(customItem.Data);
                    if (match.Success && int.TryParse(match.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out paramId))
                    {
                        IParameter8 param = ParameterHelper.GetConnectorParameter(paramId, connector);
                        if (param != null)
                        {
                            return param;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the CPU device for license.
        /// </summary>
        static void CheckCpuForLicense()
        {
            // Uses the primary project rather than a passed handle.
            var deviceObject = CoDeSysDeviceHelper.GetCpuDevice(_3S.ElreVia.Core.SystemInstances.Engine.Projects.PrimaryProject.Handle);

            if (deviceObject != null)
            {
                //Check HW/FW license
                bool isHwSwValid = CoDeSysDeviceHelper.IsDeviceCompatibleToLicense(deviceObject);

                if (!isHwSwValid)
                {
                    NotifyError(Guid.Empty, Strings.ProjectConstraintsVerifier_IncompatibleModuleForLincese, deviceObject.DeviceInfo.Name, SoftwareInformation.Instance.License.ProductCode.Name);
                }
            }
        }

        /// <summary>
        /// Updates the serial configuration of devider by id.
        /// </summary>
        /// <param name="projectHandle">Project handle.</param>
        /// <param name="objectGuid">Serial connector guid.</param>
        static void UpdateSerialConfiguration(int projectHandle, Guid objectGuid)
        {
            var connector = ObjectMgr.GetObjectToRead(projectHandle, objectGuid);
            IDeviceObject deviceObject = connector.Object as IDeviceObject;
            if (deviceObject != null)
            {
                // Only devices whose identification id appears in the Modbus serial id list get
                // their line settings overwritten. Any other device leaves the parent connector
                // untouched.
                bool isDevice = OEMCustomization.ModbusSerialId.Exists(id => { return id == deviceObject.DeviceIdentification.Id; });
                if (isDevice)
                {
                    Guid guid = connector.ParentObjectGuid;
                    // The serial defaults live on the parent connector, not on the slave device,
                    // so the parent is opened for modification while the device itself is only
                    // read.
                    var editableParent = ObjectMgr.GetObjectToModify(connector.ProjectHandle, guid);
                    IConnector9 parent = editableParent.Object as IConnector9;

                    if (parent != null)
                    {
                        // DataBits
                        parent.HostParameterSet[4L.ToString(CultureInfo.InvariantCulture)].Value = "8";

                        // Partity
                        parent.HostParameterSet[7L.ToString(CultureInfo.InvariantCulture)].Value = "0";

                        // Handshake
                        parent.HostParameterSet[10L.ToString(CultureInfo.InvariantCulture)].Value = "0";

                        // Duplex
                        parent.HostParameterSet[12L.ToString(CultureInfo.InvariantCulture)].Value = "0";

                        // Transmission mode
                        parent.HostParameterSet[13L.ToString(CultureInfo.InvariantCulture)].Value = "0";

                        // StopBits
                        int baudRate = int.Parse(parent.HostParameterSet[2L.ToString(CultureInfo.InvariantCulture)].Value, CultureInfo.InvariantCulture);
                        // Default stop-bits code for baud rates from 9600 to 38400 inclusive.
                        // Below 9600 it becomes 1 and above 38400 it becomes 8, so 4800 gives 1,
                        // 19200 keeps 4 and 57600 gives 8. The values are codes written to
                        // parameter 9, not a count of stop bits.
                        int stopBits = 4;
                        if (baudRate < 9600)
                        {
                            stopBits = 1;
                        }
                        else if (baudRate > 38400)
                        {
                            stopBits = 8;
                        }

                        parent.HostParameterSet[9L.ToString(CultureInfo.InvariantCulture)].Value = stopBits.ToString(CultureInfo.InvariantCulture);
                    }

                    // The parent is written back even when it is not an IConnector9 and nothing
                    // was changed on it. Every parameter write above goes through this modify
                    // handle, so the writes take effect only once SetObject commits it.
                    ObjectMgr.SetObject(editableParent, true, null);
                }
            }
        }

        /// <summary>
        /// Verifies the CP (NX3030 module) supports EtherCAT.
        /// </summary>
        /// <param name="projectHandle">Project to verify.</param>
        /// <returns>True if NX3030 has EtherCAT or in case there is no EtherCAT configured as well.</returns>
        static bool VerifyCPSupportsEthecat(int projectHandle)
        {
            var cpuDevice = CoDeSysDeviceHelper.GetCpuDevice(projectHandle);
            int etheCatInterfaces = 0;
            IParameter supportEthercatParameter = null;

            // Searching EtherCAT in EtherNet Interface
            foreach (IExplicitConnector connector in EthernetHelper.EthernetConnectors(cpuDevice))
            {
                // Counts connectors that have EtherCAT configured. The support flag keeps only the
                // value of parameter 19 from the last Ethernet connector visited.
                etheCatInterfaces += Convert.ToInt32(EthercatHelper.VerifyEthercatExistsInConnector(connector.MetaObject));
                supportEthercatParameter = connector.HostParameterSet.GetParameter(19L);
            }

            // A missing parameter counts as no hardware support. False is returned only when
            // EtherCAT is configured on hardware without support; no EtherCAT at all passes.
            bool hwSupportsEthercat = supportEthercatParameter == null ? false : Convert.ToBoolean(supportEthercatParameter.Value, CultureInfo.InvariantCulture);
            if (!hwSupportsEthercat && etheCatInterfaces != 0)
            {
                return false;
            }

            return true;
        }
    }
}
