/*
 * Turns a flat list of scanned EtherCAT devices into a tree for the device scanner.
 * ScanDevicesToTree first matches each scanned device against the repository's device
 * descriptions, renaming matched devices and flagging unmatched ones as errors. It then reads each
 * device's port status and attaches module-type devices to the preceding non-module device.
 * Finally it hands the list to AddScanDevice, which consumes it from the front and nests devices
 * recursively under the ports of earlier ones. The remaining interface members mostly give fixed
 * answers and leave conversion to the defaults.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Online;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.DeviceScan;
using System.Collections.Generic;
using System.Windows.Forms;
using Evsatro.CYTATRO;

namespace _3S.ElreVia.Ethercat
{
    [TypeGuid("{71fecf42-365a-4cab-a32d-f344341ed56c}")]
    public class EthercatScanFactory : IDeviceScannerFactory2, IDeviceScannerFactory, IDeviceScannerTree
    {
        public string GetImportName(ScannerDeviceItem scannerDeviceItem)
        {
            return null;
        }

        public bool CheckInput(DeviceScanAdditionalParameters Additionalparams, string stData)
        {
            return true;
        }

        /// <summary>
        /// Both converter hooks set the ref flag to true and return null, so they supply no
        /// converted value of their own.
        /// </summary>
        public byte[] ConvertParameterToData(int iDeviceType, DeviceScanAdditionalParameters param, ref bool bUseDefaultConverter)
        {
            bUseDefaultConverter = true;
            return null;
        }

        public string ConvertStringFromParameter(int iDeviceType, long lParameterID, IServiceTagReader str, ref bool bUseDefaultConverter)
        {
            bUseDefaultConverter = true;
            return null;
        }

        public void DeviceSelectChanged(List<DeviceScanAdditionalParameters> paramlist)
        {
        }

        /// <summary>
        /// bMatch is true for 40064 and 40065, but the result is true only for 40064. For example,
        /// 40065 gives bMatch true and a false result.
        /// </summary>
        public bool Enabled(int iDeviceType, out bool bMatch)
        {
            bMatch = GetMatch(iDeviceType);

            if (iDeviceType == 40064)
                return true;
            else
                return false;
        }

        public bool FilterData(List<DeviceScanAdditionalParameters> paramlist)
        {
            return true;
        }

        public List<Control> GetAdditionalControls(int iDeviceType)
        {
            return null;
        }

        public List<DeviceScanAdditionalParameters> GetAdditionalParameters(int iDeviceType)
        {
            return null;
        }

        public IDeviceDescriptionConverterFactory GetConverter()
        {
            return null;
        }

        /// <summary>
        /// Only paramlist is read; the vendor, product and revision arguments are ignored, and an
        /// empty list makes paramlist[0] throw ArgumentOutOfRangeException.
        /// </summary>
        public string GetDeviceType(int iDeviceType, int iVendorID, int iProductID, int iRevision, List<DeviceScanAdditionalParameters> paramlist)
        {
            MessageBox.Show("OK");

            // The format takes the first additional parameter only.
            return string.Format("{0}", paramlist[0]);
        }

        public bool GetMatch(int iDeviceType)
        {
            if (iDeviceType == 40064 || iDeviceType == 40065)
                return true;
            else
                return false;
        }

        public bool IdentifyButtonAvailable(int iDeviceType)
        {
            return true;
        }

        public bool IdentifyButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc)
        {
            return false;
        }

        public bool NominateButtonAvailable(int iDeviceType)
        {
            return true;
        }

        public bool NominateButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc)
        {
            return true;
        }

        public bool SaveData(List<DeviceScanAdditionalParameters> paramlist, IDeviceObject device, IDeviceObject rootdevice)
        {
            return true;
        }

        public void UploadButtonClicked(List<DeviceScanAdditionalParameters> paramlist, IDeviceDescription devdesc)
        {
        }

        public bool UploadDeviceDescriptionAvailable(int iDeviceType)
        {
            return true;
        }

        /// <summary>
        /// True when deviceType equals one of the four listed ETCConstants type codes.
        /// ScanDevicesToTree applies it to both the scanned type and the described type to decide
        /// whether the space-suffix comparison is used.
        /// </summary>
        public bool VerifyTypeIsVeltebex(int deviceType)
        {
            int[] devices = new int[]
            {
                ETCConstants.PROFIBUS_TYPE,
                ETCConstants.SLAVE_PROFIBUS_TYPE,
                ETCConstants.MASTER_TYPE,
                ETCConstants.SLAVE_TYPE
            };

            foreach (int dev in devices)
            {
                if (deviceType == dev)
                    return true;
            }
            
            return false;
        }

        /// <summary>
        /// Returns null when no device repository is registered. Otherwise it returns only the
        /// top-level entries; the other devices are reached through AddSubDevice on their parents.
        /// </summary>
        public List<IScannedDevice> ScanDevicesToTree(List<IScannedDevice> scannedDevices)
        {
            IDeviceRepository repository;

            repository = ComponentManager.Singleton.InstanceFactory.GetSystemInstance<IDeviceRepository>();

            if (repository == null)
            {
                return null;
            }
            var allDevices = repository.GetAllDevices();

            List<EthercatDevice> allEtcDevices = new List<EthercatDevice>();
            // Each scanned device is wrapped so that port flags and counters can be kept beside
            // it. The wrappers keep the scan order, and AddScanDevice later consumes them in that
            // order.
            foreach (IScannedDevice device in scannedDevices)
            {
                EthercatDevice etcDevice = new EthercatDevice();
                etcDevice.device = device;
                allEtcDevices.Add(etcDevice);
            }

            List<EthercatDevice> deviceTree = new List<EthercatDevice>();
            foreach (EthercatDevice device in allEtcDevices)
            {
                // Every matching description is collected for AddMultiDevDesc. The loop does not
                // stop at a match, so found ends up as the last matching description in repository
                // order.
                var availableDescriptions = new List<IDeviceDescription>();
                bool foundDescription = false;
                IDeviceDescription found = null;

                // Set the Station Alias bEditable to true
                foreach(DeviceScanAdditionalParameters parameter in device.device.AdditionalParams)
                {
                    if (parameter.lParameterID == ETCConstants.ETC_STATIONALIAS)
                        parameter.bEditable = true;
                }

                foreach (IDeviceDescription devDesc in allDevices)
                {
                    // The suffix comparison applies only when both types pass VerifyTypeIsVeltebex
                    // and both Ids contain a space. Its type check is membership in that set, not
                    // equality.
                    if (VerifyTypeIsVeltebex(device.device.DeviceType) && VerifyTypeIsVeltebex(devDesc.DeviceIdentification.Type) && devDesc.DeviceIdentification.Id.Contains(" ") && device.device.DeviceTypeName.Contains(" "))
                    {
                        // Where both Ids contain a space, the parts after it are compared; Ids with
                        // none (the ESI converter's) are compared whole below. Example: for Ids
                        // "X ABC1" and "Y ABC", ABC1 starts with ABC, so it matches.
                        if (devDesc.DeviceIdentification.Id.ToUpperInvariant().Split(' ')[1].StartsWith(device.device.DeviceTypeName.ToUpperInvariant().Split(' ')[1]))
                        {
                            found = devDesc;
                            availableDescriptions.Add(devDesc);
                            foundDescription = true;
                        }
                    }
                    else if (devDesc.DeviceIdentification.Id.ToUpperInvariant().StartsWith(device.device.DeviceTypeName.ToUpperInvariant()) && devDesc.DeviceIdentification.Type == device.device.DeviceType)
                    {
                        found = devDesc;
                        availableDescriptions.Add(devDesc);
                        foundDescription = true;
                    }
                }

                if (foundDescription)
                {
                    if (found != null)
                    {
                        // The scanned entry takes over the chosen description's name, Id and type.
                        device.device.DeviceTypeName = found.DeviceInfo.Name;
                        device.device.DeviceID = found.DeviceIdentification.Id;
                        device.device.DeviceType = found.DeviceIdentification.Type;
                        device.device.AddMultiDevDesc(availableDescriptions);
                        // The default name is the IEC identifier built from the description's
                        // name. It is replaced by one built from DefaultInstanceName when the info
                        // implements IDeviceInfo2 and that name is not empty.
                        string deviceName = device.device.BuildIecIdentifier(found.DeviceInfo.Name);

                        if (found.DeviceInfo is IDeviceInfo2)
                        {
                            string instanceName = ((found.DeviceInfo as IDeviceInfo2).DefaultInstanceName);
                            if (!string.IsNullOrEmpty(instanceName))
                            {
                                deviceName = device.device.BuildIecIdentifier(instanceName);
                            }
                        }

                        device.device.DeviceName = deviceName;
                    }
                }
                else
                {
                    // The identity is shown in uppercase hex without padding. For example, vendor
                    // 2, product 4660 and revision 1 give "Vendorcode: 0x2, Productcode: 0x1234,
                    // Revision: 0x1". The device is flagged as an error and added to the result
                    // right away, ahead of any device that AddScanDevice places later.
                    device.device.DeviceTypeName = string.Format("Vendorcode: 0x{0}, Productcode: 0x{1}, Revision: 0x{2}", device.device.VendorId.ToString("X"), device.device.ProductID.ToString("X"), device.device.Revision.ToString("X"));
                    device.device.DeviceName = Strings.DeviceAttention;
                    device.device.DeviceError = true;
                    device.device.DeviceType = device.device.DeviceType;
                    deviceTree.Add(device);
                }
            }

            // parentDevice and subindex carry over between iterations. Modules attach to the most
            // recent non-module device and are numbered 0, 1, 2 from it.
            EthercatDevice parentDevice = null;
            int subindex = 0;
            foreach (EthercatDevice device in allEtcDevices)
            {
                foreach (DeviceScanAdditionalParameters parameter in device.device.AdditionalParams)
                {
                    // get portstatus in order to build the tree
                    if (parameter.lParameterID == ETCConstants.ETC_PORTSTATUS)
                    {
                        // A missing port status leaves 0 and an unparsable one sets 0, so no port
                        // flag is set in either case.
                        uint.TryParse(parameter.stValue, out device.uiPortStatus);
                    }
                }
                // Each two-bit field counts as a port only when its value is binary 10. For
                // example, 0x0A00 sets bPort1 (0x0A00 & 0x0300 = 0x0200) and bPort2 (0x0A00 &
                // 0x0C00 = 0x0800), giving uiMaxPorts 2.
                if ((device.uiPortStatus & 0x0300u) == 0x0200u)
                {
                    device.uiMaxPorts++;
                    device.bPort1 = true;
                }
                if ((device.uiPortStatus & 0x0C00u) == 0x0800u)
                {
                    device.uiMaxPorts++;
                    device.bPort2 = true;
                }
                if ((device.uiPortStatus & 0x3000u) == 0x2000u)
                {
                    device.uiMaxPorts++;
                    device.bPort3 = true;
                }
                if ((device.uiPortStatus & 0xC000u) == 0x8000u)
                {
                    device.uiMaxPorts++;
                    device.bPort4 = true;
                }

                // Module-type devices (MODULE_TYPE, 162 and 163) are attached here, and
                // AddScanDevice skips them later. Any other device becomes the new parent and
                // restarts the numbering.
                if (device.device.DeviceType == ETCConstants.MODULE_TYPE)
                {
                    device.device.Index = subindex++;
                    parentDevice.device.AddSubDevice(device.device);
                }
                else if (device.device.DeviceType == 162 || device.device.DeviceType == 163)
                {
                    device.device.Index = subindex++;
                    parentDevice.device.AddSubDevice(device.device);
                }
                else
                {
                    subindex = 0;
                    parentDevice = device;
                }
            }

            // AddScanDevice returns early once a device has used up its ports, so it is called
            // again until every wrapper is consumed. Each new call places devices at the top level
            // of deviceTree.
            while (allEtcDevices.Count > 0)
            {
                AddScanDevice(deviceTree, allEtcDevices, null);
            }

            List<IScannedDevice> scanResults = new List<IScannedDevice>();
            foreach (EthercatDevice device in deviceTree)
            {
                scanResults.Add(device.device);
            }
            return scanResults;
        }

        /// <summary>
        /// Removes devices from the front of liEtcDevices and places each under parentdevice, which
        /// is either the top-level list or an EthercatDevice reached through connector parentCon.
        /// After placing a device it recurses into that device's ports 4, 2 and 3, in that order,
        /// and each recursive call consumes the following devices from the same list. Devices
        /// without a description, or of a module type, are removed without being placed.
        /// </summary>
        internal void AddScanDevice(object parentdevice, List<EthercatDevice> liEtcDevices, IConnector parentCon)
        {
            while (liEtcDevices.Count > 0)
            {
                var tmpDevice = liEtcDevices[0];

                liEtcDevices.Remove(tmpDevice);
                if (tmpDevice.device.DevDesc != null &&
                    tmpDevice.device.DeviceType != ETCConstants.MODULE_TYPE &&
                    tmpDevice.device.DeviceType != 162 &&
                    tmpDevice.device.DeviceType != 163)
                {
                    if (parentdevice is EthercatDevice)
                    {
                        (parentdevice as EthercatDevice).device.AddSubDevice(tmpDevice.device);
                        // An explicit parent connector passes its connector id on to the child.
                        if (parentCon != null)
                        {
                            if (parentCon.IsExplicit)
                            {
                                tmpDevice.device.ExplicitConnectorID = parentCon.ConnectorId;
                            }
                        }
                        bool fixed_adapter = false;
                        // When any adapter of the parent connector is an IFixedAdapter, the
                        // child's index is the number of non-vertical explicit connectors on the
                        // parent's description instead of a running count.
                        foreach (object adapter in parentCon.Adapters)
                        {
                            if (adapter is IFixedAdapter)
                            {
                                int nr = 0;
                                foreach (IConnector connector in (parentdevice as EthercatDevice).device.DevDesc.Connectors)
                                {
                                    if (connector.ConnectorRole != ConnectorRole.Vertical && connector.IsExplicit)
                                    {
                                        nr++;
                                    }
                                }
                                tmpDevice.device.Index = nr;
                                fixed_adapter = true;
                            }
                        }
                        if (!fixed_adapter)
                        {
                            // Post-increment, so the children of one parent get 0, 1, 2 in
                            // placement order.
                            tmpDevice.device.Index = (int)(parentdevice as EthercatDevice).uiSubDeviceCount++;
                        }
                    }
                    if (parentdevice is List<EthercatDevice>)
                    {
                        List<EthercatDevice> treeList = parentdevice as List<EthercatDevice>;
                        // The top-level index equals the position the device takes in the list.
                        tmpDevice.device.Index = treeList.Count;
                        treeList.Add(tmpDevice);
                    }
                    // fill connector with all connectos of ETC Device as they match the number of ports
                    Dictionary<int, IConnector> allPorts = new Dictionary<int, IConnector>();
                    foreach (IConnector connector in tmpDevice.device.DevDesc.Connectors)
                    {
                        // Keys are port numbers, and later connectors overwrite earlier ones with
                        // the same key. A port parameter that fails to parse stores the connector
                        // under key 0.
                        if (connector.ConnectorRole != ConnectorRole.Vertical)
                        {
                            // if Port is Combined Drive with only one connector
                            if (connector.ModuleType == ETCConstants.SLAVE_TYPE)
                            {
                                allPorts[2] = connector;
                            }
                            // find out connectors having port parameter in HostParameterSet
                            if (connector.HostParameterSet.Contains(ETCConstants.ETC_PORTNUMBER))
                            {
                                int portNumber;
                                string stPortValue = connector.HostParameterSet.GetParameter(ETCConstants.ETC_PORTNUMBER).Value;
                                if (!string.IsNullOrEmpty(stPortValue))
                                {
                                    int.TryParse(stPortValue, out portNumber);
                                    allPorts[portNumber] = connector;
                                }
                            }
                            else if (connector.ModuleType == ETCConstants.MODULE_TYPE_PARENT && connector.ConnectorId == 100)
                            {
                                 allPorts[3] = connector;
                            }
                        }
                    }
                    // From here start the recursion
                    // actual port of scan device
                    tmpDevice.uiActualPort = 1;

                    if (tmpDevice.bPort4 && allPorts.ContainsKey(4))
                    {
                        tmpDevice.uiActualPort++;
                        AddScanDevice(tmpDevice, liEtcDevices, allPorts[4]);
                    }
                    if (tmpDevice.bPort2 && allPorts.ContainsKey(2))
                    {
                        tmpDevice.uiActualPort++;
                        AddScanDevice(tmpDevice, liEtcDevices, allPorts[2]);
                    }
                    if (tmpDevice.bPort3 && allPorts.ContainsKey(3))
                    {
                        tmpDevice.uiActualPort++;
                        AddScanDevice(tmpDevice, liEtcDevices, allPorts[3]);
                    }

                    // Once as many ports are used as the status reported, control returns to the
                    // caller, so the remaining devices go to the parent's next port. For example,
                    // a device with ports 1 and 2 reaches 2 after following port 2 and then
                    // returns. If a flagged port has no connector, the count stays lower and the
                    // next device is placed under the same parent as this one.
                    if (tmpDevice.uiActualPort >= tmpDevice.uiMaxPorts)
                        break;
                }
            }
        }
    }

    /// <summary>
    /// compose of information needed to build the tree
    /// </summary>
    public class EthercatDevice
    {
        /// <summary>
        /// Raw port status parsed from the ETC_PORTSTATUS parameter; 0 when the parameter is
        /// missing or not numeric.
        /// </summary>
        public uint uiPortStatus;
        /// <summary>
        /// Number of two-bit fields in uiPortStatus whose value is binary 10, so at most 4.
        /// </summary>
        public uint uiMaxPorts;
        /// <summary>
        /// Counter used while AddScanDevice follows this device's ports, compared with uiMaxPorts
        /// to decide when to return.
        /// </summary>
        public uint uiActualPort;

        /// <summary>
        /// Set from the port status. bPort1 only adds to uiMaxPorts, while bPort2 to bPort4 decide
        /// which ports AddScanDevice follows.
        /// </summary>
        public bool bPort1;
        public bool bPort2;
        public bool bPort3;
        public bool bPort4;

        /// <summary>
        /// Running index for children placed under this device when no fixed adapter applies.
        /// </summary>
        public uint uiSubDeviceCount;
        public IScannedDevice device;
    }
}
