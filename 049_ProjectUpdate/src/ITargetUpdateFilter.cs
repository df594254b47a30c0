using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace ProjectUpdate
{
    public interface ITargetUpdateFilter
    {
        /// <summary>
        /// The installed controllers a project of the current controller can be updated to.
        /// </summary>
        IEnumerable<IDeviceIdentification> FilterTargets(IDeviceIdentification currentPlc, bool isRedundant);
    }
}
