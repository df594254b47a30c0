using System;
using System.Linq;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP.EtherNetIP
{
    /// <summary>
    /// Finds the EtherNet/IP connectors of a device and its scanner, and converts IP addresses.
    /// A scanner holds its remote devices as sub-objects; a remote device's connector to the
    /// scanner is a child connector of module type EtherNetIP_Device.
    /// </summary>
    public static class EtherNetIPHelper
    {
        /// <summary>Whether the stub is a device of that device type.</summary>
        public static bool IsDeviceTypeOf(IMetaObjectStub metaObjStub, int iDeviceType)
        {
            if (metaObjStub == null || !typeof(IDeviceObject).IsAssignableFrom(metaObjStub.ObjectType))
            {
                return false;
            }
            IDeviceObject device = CIPHelper.GetDeviceObject(APEnvironment.ObjectMgr.GetObjectToRead(metaObjStub.ProjectHandle, metaObjStub.ObjectGuid));
            return device != null && device.DeviceIdentification != null && device.DeviceIdentification.Type == iDeviceType;
        }

        public static IConnector GetLocalAdapterConnector(IDeviceObject device)
        {
            return FindConnector(device, (int)SupportedProtocol.EtherNetIP_Adapter, ConnectorRole.Parent);
        }

        public static IConnector GetLocalModuleConnector(IDeviceObject device)
        {
            return FindConnector(device, (int)SupportedProtocol.Local_IO, null);
        }

        public static IConnector GetScannerConnector(IDeviceObject device)
        {
            return FindConnector(device, (int)SupportedProtocol.EtherNetIP_Scanner, ConnectorRole.Parent);
        }

        /// <summary>A connector is used when it is the child connector by which a remote device hangs below a scanner.</summary>
        public static bool CheckChildConnectorUsed(IConnector connector)
        {
            return connector != null && connector.ConnectorRole == ConnectorRole.Child && connector.ModuleType == (int)SupportedProtocol.EtherNetIP_Device
                && GetParentConnector(connector) != null;
        }

        /// <summary>The scanner connector of the device the given device is plugged below; null when there is none.</summary>
        public static IConnector GetAssignedScanner(IDeviceObject device)
        {
            if (device == null || device.MetaObject == null || device.MetaObject.ParentObjectGuid == Guid.Empty)
            {
                return null;
            }
            IMetaObject parent = APEnvironment.ObjectMgr.GetObjectToRead(device.MetaObject.ProjectHandle, device.MetaObject.ParentObjectGuid);
            return GetScannerConnector(CIPHelper.GetDeviceObject(parent));
        }

        public static IConnector GetParentConnector(IConnector connector)
        {
            return connector == null ? null : GetAssignedScanner(connector.GetDeviceObject());
        }

        /// <summary>Whether the scanner is the controller's own EtherNet/IP scanner (the runtime's, not a card's).</summary>
        public static bool IsELREVIAScanner(IConnector scanner)
        {
            IDeviceObject device = scanner == null ? null : scanner.GetDeviceObject();
            return device != null && device.DeviceIdentification != null && device.DeviceIdentification.Id == CIPConstants.ETHERNETIP_CDS_SCANNER_DEVICE_ID;
        }

        /// <summary>"192.168.0.1" to its four bytes; a malformed address gives 0.0.0.0.</summary>
        public static byte[] ConvertIPToByteArray(string stIP)
        {
            byte[] address = new byte[4];
            string[] parts = (stIP ?? string.Empty).Trim().Split('.');
            if (parts.Length == 4)
            {
                for (int i = 0; i < 4; i++)
                {
                    if (!byte.TryParse(parts[i], out address[i]))
                    {
                        return new byte[4];
                    }
                }
            }
            return address;
        }

        /// <summary>The dotted address of four bytes; anything else gives an empty string.</summary>
        public static string CreateIP(byte[] address)
        {
            return address != null && address.Length == 4 ? string.Join(".", address.Select(b => b.ToString())) : string.Empty;
        }

        private static IConnector FindConnector(IDeviceObject device, int iModuleType, ConnectorRole? role)
        {
            if (device == null)
            {
                return null;
            }
            return device.Connectors.Cast<IConnector>().FirstOrDefault(c => c.ModuleType == iModuleType && (role == null || c.ConnectorRole == role));
        }
    }
}
