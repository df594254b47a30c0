// Stand-in for the host platform: one additional parameter that the device scan reads for a scanned device.
namespace _3S.ElreVia.DeviceScan
{
    public class DeviceScanAdditionalParameters
    {
        public long lParameterID;
        public string stName;
        public string stValue;
        public bool bEditable;
    }
}
