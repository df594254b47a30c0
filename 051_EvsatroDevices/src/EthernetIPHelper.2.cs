namespace Evsatro.Devices
{
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.TaskConfig;
    using CodeBase.Extensions;
    using global::Evsatro.Devices.Configurations.Helpers;
    using global::Evsatro.Utilities.IecVar;
    using global::Evsatro.Utilities.Verification;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using static _3S.ElreVia.Core.SystemInstances;

    /// <summary>
    /// This class represents the EthernetIP helper.
    /// </summary>
    public static class EthernetIPHelper
    {
        /// <summary>
        /// The interface device id.
        /// </summary>
        public const string InterfaceDeviceId = "160E E001";

        /// <summary>
        /// The Scanner device id.
        /// </summary>
        public const string ScannerDeviceId = "0000 100B";

        /// <summary>
        /// The Scanner adapter device id.
        /// </summary>
        public const string ScannerAdapterDeviceId = "0000 2F58";

        /// <summary>
        /// The Scanner adapter generic device id.
        /// </summary>
        public const string ScannerAdapterGenericDeviceId = "0000 1001";

        /// <summary>
        /// The local adapter device id.
        /// </summary>
        public const string LocalAdapterDeviceId = "0000 1016";

        /// <summary>
        /// The local adapter device id.
        /// </summary>
        public const string LocalAdapterModuleDeviceId = "0000 1016";

        /// <summary>
        /// The service task name
        /// </summary>
        public const string ServiceTaskName = "ENIPServiceTask";

        /// <summary>
        /// The service cycle pou suffix.
        /// </summary>
        public const string ServiceCyclePouSuffix = ".ServiceCycle";

        /// <summary>
        /// The IO cycle pou suffix.
        /// </summary>
        public const string IOCyclePouSuffix = ".IOCycle";

        /// <summary>
        /// This class represents an address for a mapped Iec.
        /// </summary>
        private class IecAddressMapped
        {
            /// <summary>
            /// Gets or sets the current address
            /// </summary>
            public IecVariable Address { get; set; }
        }

        #region Device methods

        /// <summary>
        /// Exist EtherNetIP in the connector.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="ethernetConnector">The ethernet connector.</param>
        /// <returns>True if exists a EtherNetIP device in the ethernet</returns>
        public static bool ExistEthernetIpInConnector(int projectHandle, IMetaObject ethernetConnector)
        {
            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                // True on the first direct child of the connector whose type is EtherNetIP.
                // Scanners and adapters deeper in the tree are not inspected.
                if ((ObjectMgr.GetObjectToRead(projectHandle, module).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Count EtherNetIP's scanners in the connector.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="ethernetConnector">The ethernet connector.</param>
        /// <returns>
        /// The number of EtherNetIP's scanners in the connector.
        /// </returns>
        public static int CountScannersInConnector(int projectHandle, IMetaObject ethernetConnector)
        {
            var countScanners = 0;

            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                var metaObject = ObjectMgr.GetObjectToRead(projectHandle, module);
                if ((metaObject.Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    foreach (Guid subModule in metaObject.SubObjectGuids)
                    {
                        // Only scanners that sit directly under an EtherNetIP interface are
                        // counted.
                        if ((ObjectMgr.GetObjectToRead(projectHandle, subModule).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPScannerV2)
                        {
                            countScanners++;
                        }
                    }
                }
            }

            return countScanners;
        }

        /// <summary>
        /// Count EtherNetIP's adapters in the connector.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="ethernetConnector">The ethernet connector.</param>
        /// <returns>The number of EtherNetIP's adapters.</returns>
        public static int CountAdaptersInConnector(int projectHandle, IMetaObject ethernetConnector)
        {
            var countAdapters = 0;

            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                var metaObject = ObjectMgr.GetObjectToRead(projectHandle, module);
                if ((metaObject.Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    foreach (Guid subModule in metaObject.SubObjectGuids)
                    {
                        // Only local adapters that sit directly under an EtherNetIP interface are
                        // counted.
                        if ((ObjectMgr.GetObjectToRead(projectHandle, subModule).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterV2)
                        {
                            countAdapters++;
                        }
                    }
                }
            }

            return countAdapters;
        }

        /// <summary>
        /// Check wether the EtherNetIP's adapter is the first device on the interface.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="ethernetConnector">The ethernet connector.</param>
        /// <returns>A boolean indicating if it is the first device.</returns>
        public static bool AddapterIsFirstDeviceInInterface(int projectHandle, IMetaObject ethernetConnector)
        {
            // Stays false when the connector holds no interface, or only interfaces with no
            // children.
            var result = false;

            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                var metaObject = ObjectMgr.GetObjectToRead(projectHandle, module);
                if ((metaObject.Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    foreach (Guid subModule in metaObject.SubObjectGuids)
                    {
                        if ((ObjectMgr.GetObjectToRead(projectHandle, subModule).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterV2)
                        {
                            result = true;
                        }
                        else
                        {
                            result = false;
                        }

                        // Only the first child of each interface is inspected. The result reflects
                        // the last interface that has at least one child; an interface with no
                        // children leaves the earlier value unchanged.
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Count EtherNetIP's interfaces in the connector.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="ethernetConnector">The ethernet connector.</param>
        /// <returns>The number of EtherNetIP's interfaces.</returns>
        public static int CountInterfacesInConnector(int projectHandle, IMetaObject ethernetConnector)
        {
            var countInterfaces = 0;

            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                if ((ObjectMgr.GetObjectToRead(projectHandle, module).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    countInterfaces++;
                }
            }

            return countInterfaces;
        }

        /// <summary>
        /// Check wether the project contains a EtherNetIP device.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <returns>A boolean indicating if it has the EtherNetIP device.</returns>
        public static bool HasEtherNetIP(int projectHandle)
        {
            // Percorre todos os conectores
            foreach (IExplicitConnector ethernetConnector in projectHandle.GetCpuDevice().EthernetConnectors())
            {
                // Only the direct children of each CPU Ethernet connector are inspected.
                foreach (Guid module in ethernetConnector.MetaObject.SubObjectGuids)
                {
                    if ((ObjectMgr.GetObjectToRead(projectHandle, module).Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Yields each submodule before its scanner or adapter, and each scanner or adapter before
        /// its interface, so every child comes out ahead of its parent. Only scanner and local
        /// adapter children of an interface are visited, and only their scanner or adapter
        /// submodules are yielded.
        /// </summary>
        public static IEnumerable<IMetaObjectStub> GetEthernetIpDevicesInConnector(int projectHandle, IMetaObject ethernetConnector)
        {
            foreach (Guid module in ethernetConnector.SubObjectGuids)
            {
                var device = ObjectMgr.GetObjectToRead(projectHandle, module);

                if ((device.Object as IDeviceObject).DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP)
                {
                    foreach (Guid subModule in device.SubObjectGuids)
                    {
                        var scannerOrAdapter = ObjectMgr.GetObjectToRead(projectHandle, subModule);
                        var scannerOrAdapterType = (scannerOrAdapter.Object as IDeviceObject).DeviceIdentification.Type;

                        if (scannerOrAdapterType != (int)GenericDeviceType.EthernetIPScannerV2 && scannerOrAdapterType != (int)GenericDeviceType.EthernetIPLocalAdapterV2)
                        {
                            continue;
                        }

                        foreach (Guid subModuleId in scannerOrAdapter.SubObjectGuids)
                        {
                            var module2 = ObjectMgr.GetObjectToRead(projectHandle, subModuleId);
                            var module2Type = (module2.Object as IDeviceObject).DeviceIdentification.Type;

                            if (module2Type != (int)GenericDeviceType.EthernetIPScannerSubmodule && module2Type != (int)GenericDeviceType.EthernetIPLocalAdapterSubmodule)
                            {
                                continue;
                            }

                            // A submodule is yielded here, before the scanner or adapter that
                            // holds it.
                            yield return module2 as IMetaObjectStub;
                        }

                        // Yielded after all of its submodules.
                        yield return scannerOrAdapter as IMetaObjectStub;
                    }

                    // The interface is yielded last, after everything found below it.
                    yield return device as IMetaObjectStub;
                }
            }
        }

        /// <summary>
        /// Update the EtherNetIP's interface count of sub objects
        /// After creating the first device, when creating a new EtherNetIP's devices,
        /// the module already exists, so it is necessary count the sub objects of interface.
        /// </summary>
        /// <param name="projectHandle">The project handle.</param>
        /// <param name="subObjectsCount">The sub objects count.</param>
        /// <param name="subObjectsGuids">The sub objects guids.</param>
        /// <returns>An int indicating the updated value for sub objects count.</returns>
        public static int UpdateEthernetInterfaceSubObjectsCount(int projectHandle, int subObjectsCount, Guid[] subObjectsGuids)
        {
            // The incoming count treats each interface as one object. Each interface found is
            // swapped for the number of its sub-objects. For example, a count of 3 that includes
            // one interface with 4 children becomes 3 - 1 + 4 = 6.
            var subObjectsUpdated = subObjectsCount;

            // A null or empty array returns the count unchanged.
            if (subObjectsGuids != null && subObjectsGuids.Count() > 0)
            {
                foreach (var guid in subObjectsGuids)
                {
                    var metaObject = ObjectMgr.GetObjectToRead(projectHandle, guid);

                    // Only objects with the interface device id are expanded. Missing objects and
                    // other devices keep their single count.
                    if (metaObject != null && metaObject.Object is IDeviceObject deviceObject && deviceObject.DeviceIdentification.Id == EthernetIPHelper.InterfaceDeviceId)
                    {
                        subObjectsUpdated--;
                        subObjectsUpdated += deviceObject.MetaObject.SubObjectGuids.Length;
                    }
                }
            }

            return subObjectsUpdated;
        }

        /// <summary>
        /// Obtém os dispositivos EtherNetIP no projeto com uma ou mais categorias.
        /// </summary>
        /// <param name="projectHandle">O projeto.</param>
        /// <param name="categories">As categorias.</param>
        /// <returns>Os dispositivos EtherNetIP no projeto com uma ou mais categorias.</returns>
        public static IEnumerable<IMetaObjectStub> GetEthernetIpDevicesByCategory(int projectHandle, params int[] categories)
        {
            foreach (var projectObjectGuid in ObjectMgr.GetAllObjects(projectHandle))
            {
                var metaObject = ObjectMgr.GetObjectToRead(projectHandle, projectObjectGuid);

                // Interfaces themselves are never returned, even when they match a category.
                if (metaObject.Object is IDeviceObject device && IsEthernetIP(device) && device.DeviceIdentification.Id != EthernetIPHelper.InterfaceDeviceId)
                {
                    // A device is returned when it has at least one of the given categories. With
                    // no categories, nothing is returned.
                    var commonCategories = categories.Where(category => device.DeviceInfo.Categories.Contains(category));

                    if (commonCategories != null && commonCategories.Count() > 0)
                    {
                        yield return device.MetaObject as IMetaObjectStub;
                    }
                }
            }
        }

        /// <summary>
        /// Update all EtherNetIP devices to IP on a network according to it's Gateway.
        /// </summary>
        /// <param name="project">The project.</param>
        public static void GetInformationsOfNetworkToEthernetIP(IProject project)
        {
            const int EthernetIPConnectorId = 43511;

            // Percorre todos os conectores do CPU
            foreach (IExplicitConnector ethernetConnector in project.Handle.GetCpuDevice().EthernetConnectors())
            {
                // Percorre todos os adapters
                foreach (IAdapter adapter in ethernetConnector.Adapters)
                {
                    foreach (Guid module in adapter.Modules)
                    {
                        // pega todas as informações do EthernetIP
                        var device = (IDeviceObject)ObjectMgr.GetObjectToRead(Engine.Projects.PrimaryProject.Handle, module).Object;

                        // Objects that are already open for modification elsewhere are skipped, so
                        // this copy never collides with an open edit.
                        if (!IsEthernetIP(device) || device is null || device.MetaObject is null || ObjectMgr.IsObjectToModify(device.MetaObject) || device is null)
                        {
                            continue;
                        }

                        // Parameter indexes 0, 1, 2 and 12 on the device correspond to connector
                        // parameters 1, 2, 3 and 18, which are IP, mask, gateway and host name.
                        var ipDevice = ParameterHelper.GetParameter(0, device, EthernetIPConnectorId);
                        var ipMask = ParameterHelper.GetParameter(1, device, EthernetIPConnectorId);
                        var ipGateway = ParameterHelper.GetParameter(2, device, EthernetIPConnectorId);
                        var ethernetIPNetmask = ParameterHelper.GetParameter(12, device, EthernetIPConnectorId);

                        var ipProject = ParameterHelper.GetConnectorParameter(1, ethernetConnector);          // GeneralIPAddress
                        var mask = ParameterHelper.GetConnectorParameter(2, ethernetConnector);               // GeneralIPSubnetMask
                        var gateway = ParameterHelper.GetConnectorParameter(3, ethernetConnector);            // GeneralGatewayIdIPGateway
                        var projNetmask = ParameterHelper.GetConnectorParameter(18, ethernetConnector);       // GeneralHostName

                        // Each value is written in its own modify/save cycle and only when it
                        // differs. A missing parameter on either side leaves the device value as
                        // it is.
                        if (ipDevice != null && ipProject != null && ipDevice.Value != ipProject.Value)
                        {
                            var metaObject = ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            var obParam = ParameterHelper.GetParameter(0, deviceModify, EthernetIPConnectorId);

                            obParam.Value = ipProject.Value;
                            ObjectMgr.SetObject(metaObject, true);
                        }

                        if (ipMask != null && mask != null && ipMask.Value != mask.Value)
                        {
                            var metaObject = ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            var obParam = ParameterHelper.GetParameter(1, deviceModify, EthernetIPConnectorId);

                            obParam.Value = mask.Value;
                            ObjectMgr.SetObject(metaObject, true);
                        }

                        if (ipGateway != null && gateway != null && ipGateway.Value != gateway.Value)
                        {
                            var metaObject = ObjectMgr.GetObjectToModify(device.MetaObject);
                            var deviceModify = metaObject.Object as IDeviceObject;
                            var obParam = ParameterHelper.GetParameter(2, deviceModify, EthernetIPConnectorId);

                            obParam.Value = gateway.Value;
                            ObjectMgr.SetObject(metaObject, true);
                        }

                        if (ethernetIPNetmask != null && projNetmask != null)
                        {
                            // The connector's host name has single quotes stripped and is wrapped
                            // in double quotes before it is compared and stored. For example,
                            // 'PLC1' becomes "PLC1".
                            var ethernetHostName = "\"" + projNetmask.Value.Replace("'", string.Empty) + "\"";

                            if (ethernetIPNetmask.Value != ethernetHostName)
                            {
                                var metaObject = ObjectMgr.GetObjectToModify(device.MetaObject);
                                var deviceModify = metaObject.Object as IDeviceObject;
                                var obParam = ParameterHelper.GetParameter(12, deviceModify, EthernetIPConnectorId);

                                obParam.Value = ethernetHostName.ToString();
                                ObjectMgr.SetObject(metaObject, true);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the IEC Address for mapped parameters when using old mapping (by parameters).
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ObjectModifiedEventArgs"/> instance containing the event data.</param>
        public static void SetOldIoMappingIECAddress(object sender, ObjectModifiedEventArgs e)
        {
            const string NoIoGuid = "{7931727c-bdc1-4162-be62-6f7ea4839788}";

            // The save at the end of this handler passes NoIoGuid as its editor. When that save
            // raises this event again, this check returns early, so the handler does not loop on
            // its own change.
            if (NoIoGuid.Equals(e.Editor))
            {
                return;
            }

            // Only adapters and scanner submodules are processed, and never while a paste is in
            // progress.
            var device = AP.ObjectMgr.GetObjectToRead(e.ProjectHandle, e.ObjectGuid).Object as IDeviceObject;

            // only Ethernetip
            if (device != null && (IsEthernetIPAdapter(device.DeviceInfo.Categories) || IsEthernetIPScannerSubmodule(device.DeviceInfo.Categories)) && !CoDeSysDeviceHelper.IsPasting)
            {
                // Set to true as soon as any parameter is reassigned. With no matching parameters
                // the device is saved with false, which only releases the modify copy.
                var changed = false;

                // clone the device to modify its parameters
                var deviceModified = (IDeviceObject)device.MetaObject.GetModifyCopy().Object;

                // Inputs and outputs keep separate chains, so each area is numbered on its own.
                var lastIecAddressForInputs = new IecAddressMapped();
                var lastIecAddressForOutputs = new IecAddressMapped();

                // find all allowed parameters to be changed
                foreach (var parameter in from con in deviceModified.Connectors.Cast<IConnector>()
                                          from param in con.HostParameterSet.Cast<IParameter>()
                                          select new { con, param } into a
                                          where a.param.IoMapping.AutomaticIecAddress
                                          where a.param.ChannelType == ChannelType.Input || a.param.ChannelType == ChannelType.Output
                                          orderby a.param.Id
                                          select a.param)
                {
                    var isInput = parameter.ChannelType.Equals(ChannelType.Input);
                    var currentIecAddress = new IecVariable(parameter.IoMapping.IecAddress);
                    // This is the next free address of the same size, used to push the first
                    // parameter forward when its automatic address is already taken.
                    var nextIecAddress = new IecVariable(CoDeSysDeviceHelper.GetNextIECAddress(isInput, currentIecAddress.Size, Guid.Empty));

                    UpdateIecAddress(isInput ? lastIecAddressForInputs : lastIecAddressForOutputs, currentIecAddress, nextIecAddress, parameter);

                    // becase some parameters doesn't have 8 bits of the address' type, these parameter should 'skip' the unused address.
                    // e.g.: this address '%ID14.0' should be followed by: '%ID15.0'.
                    // when the IEC address is wrong we fix this. Remember that the check is the parameter id.
                    changed = true;
                }

                // save modification
                deviceModified.MetaObject.Save(changed, NoIoGuid);

                // --------------------------------------
                // -- local functions
                // --------------------------------------
                void UpdateIecAddress(IecAddressMapped lastIecAddress, IecVariable automaticIecAddress, IecVariable nextIecAddress, IParameter param)
                {
                    // After the first parameter of a direction, every later one is placed right
                    // after the previous address, whatever its own automatic address was.
                    if (lastIecAddress.Address is not null)
                    {
                        var newIecAddress = GetNewIecAddress(lastIecAddress, automaticIecAddress.Size, param.Id - 1);

                        param.IoMapping.IecAddress = newIecAddress.ToString();
                    }
                    else if (automaticIecAddress.Address < nextIecAddress.Address)
                    {
                        param.IoMapping.IecAddress = nextIecAddress.ToString();
                    }
                    else
                    {
                        param.IoMapping.IecAddress = automaticIecAddress.ToString();
                    }

                    // Clearing the automatic flag keeps the address from being recalculated, and
                    // the query above will skip this parameter on later events.
                    param.IoMapping.AutomaticIecAddress = false;
                    // This address becomes the base for the next parameter in the same direction.
                    lastIecAddress.Address = new(param.IoMapping.IecAddress);
                }

                // --------------------------------------
                IecVariable GetNewIecAddress(IecAddressMapped lastIecAddress, char currentSize, long priorParameterId)
                {
                    // Only reached once a prior address exists, so this throw guards a
                    // precondition.
                    var priorIecAddress = lastIecAddress.Address ?? throw new InvalidOperationException("There is not a prior address");

                    // Same size means consecutive slots. For example, a word address followed by
                    // another word address moves up by one word.
                    if (priorIecAddress.Size == currentSize)
                    {
                        // just adds to the address
                        return new IecVariable(priorIecAddress) + 1;
                    }

                    // A bit address followed by a wider one: the prior address is widened first
                    // and then moved up by one unit of the new size.
                    if (priorIecAddress.Size is 'X')
                    {
                        // the prior address is a boolean variable, so the new variable is a word variable.
#pragma warning disable IDE0017 // Simplificar a inicialização de objeto
                        IecVariable newAddress = new(priorIecAddress);
#pragma warning restore IDE0017 // Simplificar a inicialização de objeto
                        newAddress.ChangeSize(currentSize);

                        // sums
                        return newAddress + 1;
                    }

                    // the address is a word variable and the current variable is a boolean variable, so the new variable is a boolean variable.
                    var newAddressInputAddressBit = new IecVariable(priorIecAddress) + 1;
                    newAddressInputAddressBit.ChangeSize(currentSize);

                    return newAddressInputAddressBit;
                }
            }
        }

        /// <summary>
        /// Set the scanner with mac address.
        /// </summary>
        /// <param name="idoEthIPScanner">EtherNet/IP Scanner object.</param>
        /// <param name="macAddress">Last 8 digits of the serial number of device.</param>
        public static void SetScannerSerialNumber(IDeviceObject idoEthIPScanner, string macAddress)
        {
            const int EtherNetScannerMacAddressId = 2005;

            if (idoEthIPScanner != null && idoEthIPScanner.MetaObject != null)
            {
                // Only connectors whose parameter set holds the MAC address parameter are written.
                var connectors = idoEthIPScanner.GetConnectors((int)GenericDeviceType.EthernetIPScannerV2).ToArray();

                for (var countConector = 0; countConector < connectors.Count(); countConector++)
                {
                    if (connectors[countConector].HostParameterSet.GetParameter((int)EtherNetScannerMacAddressId) != null)
                    {
                        var metaObject = ObjectMgr.GetObjectToModify(idoEthIPScanner.MetaObject);

                        var scannerSN = (metaObject.Object as IDeviceObject).GetConnectors((int)GenericDeviceType.EthernetIPScannerV2).ToArray()[countConector].HostParameterSet.GetParameter((int)EtherNetScannerMacAddressId);

                        bool hasChanged = false;

                        // The first four characters are dropped and the remainder is read as hex,
                        // then stored in decimal. For example, "0012ABCD" gives "ABCD", which is
                        // stored as 43981. Input shorter than four characters, or input with
                        // non-hex characters, throws.
                        var newValue = long.Parse(macAddress.Substring(4).ToString(CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture), NumberStyles.HexNumber);

                        if (!(newValue.ToString(CultureInfo.InvariantCulture).Equals(scannerSN.Value)))
                        {
                            scannerSN.Value = newValue.ToString(CultureInfo.InvariantCulture);
                            hasChanged = true;
                        }

                        // Called even when nothing changed, with false, so the modify copy is
                        // always released.
                        ObjectMgr.SetObject(metaObject, hasChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Verify is EtherNetIP Scanner or EtherNetIP scanner submodule.
        /// </summary>
        /// <param name="device">The device object.</param>
        /// <returns>A boolean indicating if it is a Submodule.</returns>
        public static bool IsEthernetIP(IDeviceObject device)
        {
            return device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIP
                || device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPScannerV2
                || device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPScannerSubmodule
                || device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterV2
                || device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterSubmodule;
        }

        /// <summary>
        /// Verify if EtherNetIP Scanner submodule or EtherNetIP Local Adapter Submodule
        /// </summary>
        /// <param name="device">EtherNetIP device</param>
        /// <returns>Returns true if is EtherNetIP Scanner submodule or EtherNetIP Local Adapter Submodule</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IDeviceObject type is correct here")]
        public static bool IsEthernetIPSubmodule(IDeviceObject device)
        {
            // An object with no parent is never a submodule.
            if (device.MetaObject.ParentObjectGuid.Equals(Guid.Empty))
            {
                return false;
            }

            var parent = ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid).Object as IDeviceObject;

            return parent != null &&
                 (device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPScannerSubmodule ||
                 device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterSubmodule);
        }

        /// <summary>
        /// Verify if EtherNetIP meta object stub is Scanner submodule or EtherNetIP Adapter Submodule
        /// </summary>
        /// <param name="mos">EtherNetIP Meta object stub</param>
        /// <returns>Returns true if is EtherNetIP Scanner submodule or EtherNetIP Local Adapter Submodule</returns>
        public static bool IsEthernetIPSubmodule(IMetaObjectStub mos)
        {
            // An object with no parent is never a submodule.
            if (mos.ParentObjectGuid.Equals(Guid.Empty))
            {
                return false;
            }

            var parent = ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ParentObjectGuid).Object as IDeviceObject;
            var device = ObjectMgr.GetObjectToRead(mos.ProjectHandle, mos.ObjectGuid).Object as IDeviceObject;

            return parent != null && device != null &&
                 (device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPScannerSubmodule ||
                 device.DeviceIdentification.Type == (int)GenericDeviceType.EthernetIPLocalAdapterSubmodule);
        }

        /// <summary>
        /// Verify if is EtherNetIP device
        /// </summary>
        /// <param name="categories">Categories of device</param>
        /// <returns>Return true if is EtherNetIP device</returns>
        public static bool IsEthernetIPCategory(int[] categories)
        {
            // True if any of the scanner, scanner submodule, adapter or adapter submodule
            // categories is present.
            return IsEthernetIPScanner(categories) || IsEthernetIPScannerSubmodule(categories) || IsEthernetIPAdapter(categories) || IsEthernetIPAdapterSubmodule(categories);
        }

        /// <summary>
        /// Verify if EtherNetIP Scanner device
        /// </summary>
        /// <param name="categories">Categories of scanner device</param>
        /// <returns>Return true if is EtherNetIP Scanner device</returns>
        public static bool IsEthernetIPScanner(int[] categories)
        {
            // Category 100 marks a scanner. The same value is passed to the task update as an IO
            // cycle device.
            return Array.IndexOf(categories, 100) != -1;
        }

        /// <summary>
        /// Verify if EtherNetIP Scanner submodule device
        /// </summary>
        /// <param name="categories">Categories os EtherNetIP Scanner submodule device</param>
        /// <returns>Return true if is EtherNetIP Scanner submodule device</returns>
        public static bool IsEthernetIPScannerSubmodule(int[] categories)
        {
            return Array.IndexOf(categories, 101) != -1;
        }

        /// <summary>
        /// Verify if EtherNetIP Adaptter device
        /// </summary>
        /// <param name="categories">Categories of EtherNetIP Adapter device</param>
        /// <returns>Return true if is EtherNetIP Adapter device</returns>
        public static bool IsEthernetIPAdapter(int[] categories)
        {
            // Category 120 marks an adapter. It is the second category used for IO cycle devices.
            return Array.IndexOf(categories, 120) != -1;
        }

        /// <summary>
        /// Verify if EtherNetIP Adaptter submodule device
        /// </summary>
        /// <param name="categories">Categories of EtherNetIP Adapter submodule device</param>
        /// <returns>Return true if is EtherNetIP Adapter submodule device</returns>
        public static bool IsEthernetIPAdapterSubmodule(int[] categories)
        {
            return Array.IndexOf(categories, 102) != -1;
        }

        /// <summary>
        /// Verifies if there is an EtherNetIP task that must be removed or added.
        /// It also updates the POU's of the tasks, removing POU's without a corresponding meta object, 
        /// and adding POU's that don't exist.
        /// </summary>
        /// <param name="projectHandle">The first parameter.</param>
        /// <returns>
        /// A string with error rises, if errors.
        /// </returns>
        public static string VerifyAndUpdateEtherNetIPTasks(int projectHandle)
        {
            var cpu = projectHandle.GetCpuDevice();

            // Get all IO Cycle Pous
            var listIoCycleDevices = new List<IMetaObjectStub>(GetEthernetIpDevicesByCategory(projectHandle, 100, 120));
            var ioCycleEthIpPousNames = new List<string>();
            var serviceEthIpPousNames = new List<string>();

            if (listIoCycleDevices.Count != 0)
            {
                foreach (var device in listIoCycleDevices)
                {
                    // for each device, the names could exist
                    var ioCyclePou = $"{device.Name}{EthernetIPHelper.IOCyclePouSuffix}";
                    var serviceCyclePou = $"{device.Name}{EthernetIPHelper.ServiceCyclePouSuffix}";

                    // just create the list, the name pous will be removed inside the function, the Null case will be verified on UpdateTaskPous function
                    ioCycleEthIpPousNames.Add(ioCyclePou);
                    serviceEthIpPousNames.Add(serviceCyclePou);
                }
            }

            var cpuDevice = CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(projectHandle, cpu.MetaObject.ObjectGuid);
            // Without a target device or a task configuration, no task is touched and no error is
            // returned.
            if (cpuDevice == null)
            {
                return string.Empty;
            }

            var taskConfiguration = CoDeSysDeviceHelper.FindObjectInProject(projectHandle, cpuDevice.ObjectGuid, typeof(ITaskConfigObject));
            if (taskConfiguration == null)
            {
                return string.Empty;
            }

            var errorMessage = string.Empty;

            // for each Task on task config of target device Codesys
            foreach (var subObjectGuid in taskConfiguration.SubObjectGuids)
            {
                var mosTask = ObjectMgr.GetMetaObjectStub(projectHandle, subObjectGuid);
                var taskObject = (ObjectMgr.GetObjectToRead(mosTask.ProjectHandle, mosTask.ObjectGuid).Object as ITaskObject);

                // Only the task named "MainTask" receives IO cycle POUs, and only the service task
                // receives service cycle POUs. Other tasks are only checked for emptiness.
                if (mosTask.Name.Equals("MainTask"))
                {
                    // update Main task
                    UpdateTaskPous(mosTask, ioCycleEthIpPousNames, EthernetIPHelper.IOCyclePouSuffix);
                    taskObject = (ObjectMgr.GetObjectToRead(mosTask.ProjectHandle, mosTask.ObjectGuid).Object as ITaskObject);

                    // Only the first compatibility error is kept.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        errorMessage = EthernetIPHelper.VerifyEtherNetIPTasksIsCompatible(taskObject);
                    }
                }
                else if (mosTask.Name.Equals(EthernetIPHelper.ServiceTaskName))
                {
                    // update EtherNetIP service task
                    UpdateTaskPous(mosTask, serviceEthIpPousNames, EthernetIPHelper.ServiceCyclePouSuffix);
                    // UpdateTaskPous saved a modified copy, so the task is read again to see its
                    // POU count after the update.
                    taskObject = (ObjectMgr.GetObjectToRead(mosTask.ProjectHandle, mosTask.ObjectGuid).Object as ITaskObject);
                }

                // if the task doesn't have any pou, delete it
                if (taskObject != null && taskObject.POUs.Count <= 0 && ObjectMgr.ExistsObject(mosTask.ProjectHandle, mosTask.ObjectGuid))
                {
                    ObjectMgr.RemoveObject(mosTask.ProjectHandle, mosTask.ObjectGuid);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Verify if EtherNetIP Task its compatible.
        /// </summary>
        /// <param name="task">The task object.</param>
        /// <returns>
        /// A string with error rises, if errors.
        /// </returns>
        public static string VerifyEtherNetIPTasksIsCompatible(ITaskObject task)
        {
            // The tasks can't be Timer Task or External Event Task
            if (task.KindOf != KindOfTask.CyclicTask)
            {
                return Resources.Strings.ProjectConstraintsVerifier_EtherNetIpCompatibleTask;
            }

            return string.Empty;
        }

        /// <summary>
        /// Verify if IP Address is valid
        /// </summary>
        /// <param name="ethCon">Device configuration</param>
        /// <param name="projectHandle">The project handle</param>
        /// <param name="ipAddressNetmask">Subnet Mask</param>
        /// <param name="ipAddressGateway">Gateway</param>
        /// <param name="verifier">Verifier instance</param>
        /// <param name="countNets">Count of networks</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "The IParameter type is correct here")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "The exception is general")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1001:CommasMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1002:SemicolonsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1008:OpeningParenthesisMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1015:ClosingGenericBracketsMustBeSpacedCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public static void VerifyIsValidIPAddressAdapter(IExplicitConnector ethCon, int projectHandle, string ipAddressNetmask, string ipAddressGateway, IVerifier verifier, int countNets)
        {
            const long IpAddressParameterId = 256;

            // Holds every address seen so far, keyed by device, so that each new address can be
            // compared against all earlier ones.
            var keyValueIpId = new System.Collections.Generic.List<KeyValuePair<Guid, IPAddress>>();
            var keyValueRepeatedIps = new List<KeyValuePair<Guid, IPAddress>>();

            foreach (IAdapter adapter in ethCon.Adapters)
            {
                foreach (var eipInterface in adapter.Modules)
                {
                    foreach (var connectInterface in ((IDeviceObject)ObjectMgr.GetObjectToRead(Engine.Projects.PrimaryProject.Handle, eipInterface).Object).Connectors)
                    {
                        foreach (IAdapter adapterDevice in ((IConnector)connectInterface).Adapters)
                        {
                            foreach (var eipScanner in adapterDevice.Modules)
                            {
                                if (ObjectMgr.GetObjectToRead(projectHandle, eipScanner).Object is IDeviceObject deviceObject && EthernetIPHelper.IsEthernetIP(deviceObject))
                                {
                                    foreach (IConnector connector in deviceObject.Connectors)
                                    {
                                        foreach (IAdapter adaptDevice in connector.Adapters)
                                        {
                                            foreach (var module in adaptDevice.Modules)
                                            {
                                                var metaObjectScanner = ObjectMgr.GetObjectToRead(projectHandle, module);

                                                if (metaObjectScanner.Object is IDeviceObject scanner && EthernetIPHelper.IsEthernetIP(scanner))
                                                {
                                                    foreach (IConnector con in scanner.Connectors)
                                                    {
                                                        var ethIP = con.HostParameterSet.GetParameter(IpAddressParameterId);

                                                        if (ethIP != null)
                                                        {
                                                            try
                                                            {
                                                                // Hex values look like "[16#0A,16#00,16#00,16#01]"
                                                                // and are rebuilt in decimal as "[10, 0, 0, 1]". Any
                                                                // other format is passed on as it is.
                                                                var ip = ethIP.Value.Trim('[', ']');
                                                                var isHexa = ip.StartsWith("16#", StringComparison.Ordinal);
                                                                var unsignedHistanceIp = string.Empty;

                                                                if (isHexa)
                                                                {
                                                                    ip = ip.Replace("16#", string.Empty);
                                                                    var arrHexaToUnsignedHistance = ip.Split(',');

                                                                    for (var c = 0; c < arrHexaToUnsignedHistance.Length; c++)
                                                                    {
                                                                        arrHexaToUnsignedHistance[c] = FromHexString(arrHexaToUnsignedHistance[c]);
                                                                        unsignedHistanceIp = unsignedHistanceIp + arrHexaToUnsignedHistance[c] + ".";
                                                                    }

                                                                    unsignedHistanceIp = unsignedHistanceIp.Remove(unsignedHistanceIp.Length - 1, 1);
                                                                    unsignedHistanceIp = string.Format(CultureInfo.InvariantCulture, "[{0}]", unsignedHistanceIp.Replace(".", ", "));
                                                                }
                                                                else
                                                                {
                                                                    unsignedHistanceIp = ethIP.Value;
                                                                }

                                                                var ipAdress = CodeBase.Helper.NetworkHelper.GetIPAddress(unsignedHistanceIp);
                                                                var netmask = CodeBase.Helper.NetworkHelper.GetIPAddress(ipAddressNetmask);
                                                                var gateway = CodeBase.Helper.NetworkHelper.GetIPAddress(ipAddressGateway);

                                                                // Verify if there are IP Addresses equals.
                                                                foreach (var keyValueIpAdress in keyValueIpId)
                                                                {
                                                                    var guid = keyValueIpAdress.Key;
                                                                    IPAddress value = keyValueIpAdress.Value;

                                                                    // A device is not matched against its own earlier
                                                                    // entries. On a match, both devices are added once
                                                                    // each, the new one first, so the two entries sit
                                                                    // next to each other.
                                                                    if (!guid.Equals(metaObjectScanner.ObjectGuid) && value.Equals(ipAdress))
                                                                    {
                                                                        if (!keyValueRepeatedIps.Contains(new KeyValuePair<Guid, IPAddress>(metaObjectScanner.ObjectGuid, ipAdress)))
                                                                        {
                                                                            keyValueRepeatedIps.Add(new KeyValuePair<Guid, IPAddress>(metaObjectScanner.ObjectGuid, ipAdress));
                                                                        }

                                                                        if (!keyValueRepeatedIps.Contains(new KeyValuePair<Guid, IPAddress>(guid, value)))
                                                                        {
                                                                            keyValueRepeatedIps.Add(new KeyValuePair<Guid, IPAddress>(guid, value));
                                                                        }
                                                                    }
                                                                }

                                                                keyValueIpId.Add(new KeyValuePair<Guid, IPAddress>(metaObjectScanner.ObjectGuid, ipAdress));

                                                                CodeBase.Helper.ErrorMessage errorMessage = null;
                                                                // The subnet check runs for every address, but an
                                                                // error is reported only when more than one network
                                                                // is counted.
                                                                if (!CodeBase.Helper.NetworkHelper.CheckIPAdressInGatewaySubnet(ipAdress, ethIP.Description, netmask, gateway, out errorMessage) && countNets > 1)
                                                                {
                                                                    var errorText = string.Format(CultureInfo.InvariantCulture, errorMessage.FullMessage.ToString());
                                                                    verifier.NotifyError(scanner.MetaObject.ObjectGuid, errorText);
                                                                }
                                                            }
                                                            catch (Exception)
                                                            {
                                                                // ignored
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (keyValueRepeatedIps.Count > 0)
            {
                // Adjacent entries with the same address are reported on the second device of each
                // pair. The loop stops once the last pair has been checked.
                for (var c = 0; c < keyValueRepeatedIps.Count - 1; c++)
                {
                    if (keyValueRepeatedIps[c].Value.Equals(keyValueRepeatedIps[c + 1].Value))
                    {
                        var firstDevice = ObjectMgr.GetMetaObjectStub(projectHandle, keyValueRepeatedIps[c].Key);
                        var secondDevice = ObjectMgr.GetMetaObjectStub(projectHandle, keyValueRepeatedIps[c + 1].Key);
                        var message = string.Format(CultureInfo.InvariantCulture, CodeBase.Strings.EthernetHelper_SameIpAddress_FullMessage, firstDevice.Name, secondDevice.Name);

                        verifier.NotifyError(secondDevice.ObjectGuid, message);

                        if (c + 2 == keyValueRepeatedIps.Count)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Update the device Task and remove or adds EtherNetIP pous.
        /// </summary>
        /// <param name="ethernetIPPous">The EtherNetIP pous name.</param>
        /// <param name="pousSuffix">pousSuffix.</param>
        /// <param name="mosTask">The task meta object.</param>
        public static void UpdateTaskPous(IMetaObjectStub mosTask, System.Collections.Generic.IList<string> ethernetIPPous, string pousSuffix)
        {
            var pousName = new List<string>();
            var pousToRemove = new List<IPouObject>();
            // The task is taken for modification and always handed back through SetObject below,
            // with a change flag only when POUs were added or removed.
            var moTask = ObjectMgr.GetObjectToModify(mosTask.ProjectHandle, mosTask.ObjectGuid);
            var taskObject = moTask.Object as ITaskObject;
            var pousHasChanged = false;

            if (moTask != null)
            {
                // verify if there is Ether net scanOut and In Put pous
                foreach (IPouObject pou in taskObject.POUs)
                {
                    // A POU is removed when it has this suffix but is not in the wanted list. The
                    // suffix test ignores case, but the list lookup does not. POUs without the
                    // suffix are never removed.
                    if (pou.Name.EndsWith(pousSuffix, StringComparison.OrdinalIgnoreCase) && !ethernetIPPous.Contains(pou.Name))
                    {
                        pousToRemove.Add(pou);
                    }
                    else
                    {
                        pousName.Add(pou.Name);
                    }
                }

                // Remove all Ether net scanOut and In put pous
                foreach (var pou in pousToRemove)
                {
                    taskObject.POUs.Remove(pou);
                    pousHasChanged = true;
                }

                // Wanted POUs that the task does not already have are created. Names already
                // present are not added a second time.
                foreach (var ethIpPouName in ethernetIPPous)
                {
                    if (!pousName.Contains(ethIpPouName))
                    {
                        // Adds in the list the Ether net scanOut and In put pous
                        taskObject.POUs.Add(taskObject.CreatePOU(ethIpPouName));
                        pousHasChanged = true;
                    }
                }
            }

            ObjectMgr.SetObject(moTask, pousHasChanged);
        }

        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1121:UseBuiltInTypeAlias", Justification = "TODO: Fix and remove this when possible.")]
        public static string FromHexString(string hex)
        {
            // Reads one hex octet and returns it in decimal, so "0A" becomes "10". A value that is
            // not hex throws FormatException, which the caller catches.
            var dataReceive = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return dataReceive.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
