/*
 * Two plain data holders for redundancy settings. RedundancyOptionsDevice receives a subnet,
 * device name, Guid and child connector in its constructor and exposes them only through getters,
 * so nothing in its public surface can replace them later. RedundantAreaObject fixes Id at
 * construction but leaves Id, Size and Start publicly settable.
 */
using System;
using _3S.ElreVia.DeviceObject;

namespace Evsatro.Devices.Redundancy
{
    public class RedundancyOptionsDevice
    {
        private string _redundancySubnet;
        private string _redundancyDeviceName;
        private Guid _redundancyDeviceId;
        private IExplicitConnector _redundancyChildConnector;

        /// <summary>
        /// Stores all four arguments as given, with no null or empty checks, so a null name or
        /// connector comes back unchanged from the getters.
        /// </summary>
        public RedundancyOptionsDevice(string redundancySubnet, string redundancyDeviceName, Guid redundancyDeviceId, IExplicitConnector childConnector)
        {
            _redundancySubnet = redundancySubnet;
            _redundancyDeviceName = redundancyDeviceName;
            _redundancyDeviceId = redundancyDeviceId;
            _redundancyChildConnector = childConnector;
        }

        public string RedundancySubnet
        {
            get { return _redundancySubnet; }
        }

        public string RedundancyDeviceName
        {
            get { return _redundancyDeviceName; }
        }

        public Guid RedundancyDeviceId
        {
            get { return _redundancyDeviceId; }
        }

        public IExplicitConnector RedundancyChildConn
        {
            get { return _redundancyChildConnector; }
        }
    }

    public class RedundantAreaObject
    {
        public RedundantAreaObject(long id)
        {
            Id = id;
        }

        public long Id { get; set; }
        public long Size { get; set; }
        public string Start { get; set; }
    }

}
