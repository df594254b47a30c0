using System.Linq;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace ChannelAddressAllocator
{
    /// <summary>
    /// The redundant areas of the redundancy link (NX3035R, NX4010) in the configuration of the object's controller.
    /// </summary>
    [TypeGuid("{7492EA45-CA1D-48C1-85C2-251D8AA5D66D}")]
    public class RedundantAreaAddressProvider : IRedundantAreaAddressProvider
    {
        /// <summary>Null when the controller has no redundancy link.</summary>
        public IRedundantAreaAddress GetRedundantAreaAddress(IMetaObjectStub referenceStub)
        {
            return Configuration.GetDevicesDataFrom<IRedundancyLinkData>(referenceStub).FirstOrDefault()?.RedundancyLinkParameters;
        }
    }
}
