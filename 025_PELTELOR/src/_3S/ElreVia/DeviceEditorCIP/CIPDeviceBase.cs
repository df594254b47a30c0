using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditorCIP
{
    /// <summary>The fieldbus of a CIP device.</summary>
    public enum CIPEditorType
    {
        ETHERNETIP,
        DEVICENET
    }

    /// <summary>
    /// Base of the CIP device models: the connector whose parameters the model reads and writes,
    /// and the device's description file (EDS), read once on first use.
    /// </summary>
    public abstract class CIPDeviceBase
    {
        protected IConnector _con;
        protected CIPEditorType _deviceType;
        private CIPEDSFile _edsFile;

        protected CIPDeviceBase(IConnector con)
        {
            _con = con;
        }

        public IConnector Connector
        {
            get { return _con; }
        }

        public CIPEditorType DeviceType
        {
            get { return _deviceType; }
        }

        /// <summary>The device's EDS; null when the connector's device has no description.</summary>
        public CIPEDSFile EDSFile
        {
            get
            {
                if (_edsFile == null && _con != null)
                {
                    _edsFile = EDSHelper.LoadEDSFile(_con);
                }
                return _edsFile;
            }
        }

        /// <summary>A device without an EDS file is a generic device; its connections are generic ones.</summary>
        public bool IsGenericDevice
        {
            get { return EDSFile == null || !EDSFile.HasEDSFile; }
        }
    }
}
