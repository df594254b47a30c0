/*
 * Decides when two device identifications count as the same device: the type must match, the id
 * must match ignoring case, and the version must match the same way unless the constructor turns
 * version checks off.
 */
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace CodeObject
{
    /// <summary>
    /// Compares device identifications by type, id and (unless told not to) version; ids and
    /// versions compare without regard to case.
    /// </summary>
    public class DeviceIdentificationEqualityComparer : IEqualityComparer<IDeviceIdentification>
    {
        public static readonly StringComparer StrCmp = StringComparer.OrdinalIgnoreCase;

        private readonly bool compareVersion;

        public DeviceIdentificationEqualityComparer(bool compareVersion = true)
        {
            this.compareVersion = compareVersion;
        }

        public bool Equals(IDeviceIdentification x, IDeviceIdentification y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (x == null || y == null)
                return false;
            // For example, ids "Abc" and "ABC" of one type with versions "1.0" and "1.1" are equal
            // only when compareVersion is false.
            return x.Type == y.Type && StrCmp.Equals(x.Id, y.Id) && (!compareVersion || StrCmp.Equals(x.Version, y.Version));
        }

        public int GetHashCode(IDeviceIdentification obj)
        {
            // The version is left out of the hash, so equal identifications hash alike in either
            // mode; a null id hashes as an empty one.
            return obj == null ? 0 : (obj.Type, StrCmp.GetHashCode(obj.Id ?? string.Empty)).GetHashCode();
        }
    }
}
