/*
 * Adds only constructors to NX5110Data; the Guid-and-configuration constructor passes through to
 * the base.
 */
using System;
using Evsatro.Devices.DeviceData.DevicesBase;

namespace Evsatro.Devices.DeviceData.Modules
{
    [Serializable]
    public class NX5110NJData : NX5110Data
    {
        public NX5110NJData()
        {
        }

        public NX5110NJData(Guid uniqueId, Configuration configuration) : base(uniqueId, configuration)
        {
        }
    }
}
