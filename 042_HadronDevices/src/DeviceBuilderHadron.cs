using System;

using Evsatro.Devices;

namespace Hadron.Devices
{
    /// <summary>
    /// The Hadron line's devices: the family they belong to.
    /// </summary>
    public static class DeviceBuilderHadron
    {
        /// <summary>
        /// The Hadron family, the one the device categories know.
        /// </summary>
        public static readonly Guid HadronFamilyId = DeviceCategories.HadronFamilyId;
    }
}
