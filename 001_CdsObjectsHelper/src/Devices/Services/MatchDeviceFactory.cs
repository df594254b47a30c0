using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core.Components;
using DeviceService;

namespace CdsObjectsHelper.Devices.Services
{
    /// <summary>
    /// A device matches by its type and id, and by its version when one is given.
    /// </summary>
    [TypeGuid("{5B0E2C71-9A43-4D6F-B8E1-3C7A9F2D4E60}")]
    internal class MatchDeviceFactory : IMatchDeviceFactory
    {
        public MatchDeviceCriteria Create(int type, string id, string version)
        {
            return identification => identification.Type == type && identification.Id == id
                && (string.IsNullOrEmpty(version) || identification.Version == version);
        }

        public MatchDeviceCriteria CreateAny(IEnumerable<MatchDeviceCriteria> matches)
        {
            var all = matches.ToArray();
            return identification => all.Any(match => match(identification));
        }
    }
}
