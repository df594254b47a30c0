// Stand-in for the host platform: a device the device scan found, with the identity the device gave and
// the description(s) the scan plug-in matched to it.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceScan
{
    public class ScannedDevice : IScannedDevice
    {
        public List<DeviceScanAdditionalParameters> AdditionalParams { get; } = new List<DeviceScanAdditionalParameters>();

        public int DeviceType { get; set; }

        public string DeviceTypeName { get; set; }

        public string DeviceID { get; set; }

        public string DeviceName { get; set; }

        public bool DeviceError { get; set; }

        public int VendorId { get; set; }

        public int ProductID { get; set; }

        public int Revision { get; set; }

        public int Index { get; set; }

        public int ExplicitConnectorID { get; set; }

        public List<IDeviceDescription> DeviceDescriptions { get; } = new List<IDeviceDescription>();

        public List<IScannedDevice> SubDevices { get; } = new List<IScannedDevice>();

        /// <summary>The description of the matched ones whose id the device carries.</summary>
        public IDeviceDescription DevDesc
        {
            get { return DeviceDescriptions.LastOrDefault(d => d.DeviceIdentification.Id == DeviceID); }
        }

        public void AddMultiDevDesc(List<IDeviceDescription> descriptions)
        {
            DeviceDescriptions.AddRange(descriptions);
        }

        public void AddSubDevice(IScannedDevice device)
        {
            SubDevices.Add(device);
        }

        /// <summary>The name with every character that an IEC identifier can't hold made an underscore.</summary>
        public string BuildIecIdentifier(string name)
        {
            var identifier = new StringBuilder();
            foreach (char c in name)
                identifier.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
            if (identifier.Length > 0 && char.IsDigit(identifier[0]))
                identifier.Insert(0, '_');
            return identifier.ToString();
        }
    }
}
