using System.Collections.Generic;
using DeviceService;

namespace CdsObjectsHelper.Devices
{
    public interface IMatchDeviceFactory
    {
        MatchDeviceCriteria Create(int type, string id, string version);

        /// <summary>
        /// Matches a device when any of the criteria matches it.
        /// </summary>
        MatchDeviceCriteria CreateAny(IEnumerable<MatchDeviceCriteria> matches);
    }
}
