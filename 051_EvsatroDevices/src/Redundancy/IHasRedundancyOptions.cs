/*
 * Exposes a device's redundancy option devices as an enumerable sequence.
 */
using System.Collections.Generic;

namespace Evsatro.Devices.Redundancy
{
    public interface IHasRedundancyOptions
    {
        IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice { get; }
    }
}
