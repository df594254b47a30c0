using System.Collections.Generic;
using _3S.ElreVia.DeviceObject;

namespace CodeObject
{
    /// <summary>
    /// Compares device descriptions by their identification: type and id, and the version unless
    /// told to ignore it.
    /// </summary>
    public class DeviceDescriptionEqualityComparer : IEqualityComparer<IDeviceDescription>
    {
        private readonly DeviceIdentificationEqualityComparer comparer;

        public DeviceDescriptionEqualityComparer(bool ignoreVersion)
        {
            comparer = new DeviceIdentificationEqualityComparer(!ignoreVersion);
        }

        public bool Equals(IDeviceDescription x, IDeviceDescription y)
        {
            return ReferenceEquals(x, y) || (x != null && y != null && comparer.Equals(x.DeviceIdentification, y.DeviceIdentification));
        }

        public int GetHashCode(IDeviceDescription obj)
        {
            return obj == null ? 0 : comparer.GetHashCode(obj.DeviceIdentification);
        }
    }
}
