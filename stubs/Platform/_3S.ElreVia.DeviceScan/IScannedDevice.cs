// Stand-in for the host platform: a device found by the device scan.
using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceScan
{
    public interface IScannedDevice
    {
        List<DeviceScanAdditionalParameters> AdditionalParams { get; }
        int DeviceType { get; set; }
        string DeviceTypeName { get; set; }
        string DeviceID { get; set; }
        string DeviceName { get; set; }
        bool DeviceError { get; set; }
        int VendorId { get; }
        int ProductID { get; }
        int Revision { get; }
        int Index { get; set; }
        int ExplicitConnectorID { get; set; }
        IDeviceDescription DevDesc { get; }
        void AddMultiDevDesc(List<IDeviceDescription> descriptions);
        void AddSubDevice(IScannedDevice device);
        string BuildIecIdentifier(string name);
    }
}
