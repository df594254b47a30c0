using System;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.Redundancy
{
    /// <summary>
    /// The fields hold information for those redundancy link related devices
    /// whose address is specified by the REDUNDANCY_MODULE option block.
    /// </summary>
    public class RedundancyOptionsDevice
    {
        private string _redundancySubnet;
        private string _redundancyDeviceName;
        private Guid _redundancyDeviceId;
        /// <summary>
        /// No property has a setter, so all four values stay as passed to the constructor.
        /// </summary>
        private IExplicitConnector _redundancyChildConnector;

        /// <summary>
        /// Constructor to populate fields
        /// </summary>
        /// <param name="redundancySubnet">RedundancyObject subnet</param>
        /// <param name="redundancyDeviceName">RedundancyObject device name</param>
        /// <param name="redundancyDeviceId">RedundancyObject device id</param>
        /// <param name="childConnector">RedundancyObject child connector</param>
        public RedundancyOptionsDevice(string redundancySubnet, string redundancyDeviceName, Guid redundancyDeviceId, IExplicitConnector childConnector)
        {
            // Arguments are stored as given. Any null string or connector passed in is returned
            // unchanged by the properties.
            _redundancySubnet = redundancySubnet;
            _redundancyDeviceName = redundancyDeviceName;
            _redundancyDeviceId = redundancyDeviceId;
            _redundancyChildConnector = childConnector;
        }

        public string RedundancySubnet { get { return _redundancySubnet; } }

        public string RedundancyDeviceName { get { return _redundancyDeviceName; } }

        public Guid RedundancyDeviceId { get { return _redundancyDeviceId; } }

        public IExplicitConnector RedundancyChildConn { get { return _redundancyChildConnector; } }
    }
}
