// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{18d3c2db-0c47-4058-95f3-463b4b813259}")]
    public class ProfibusDeviceCategory : HostDeviceCategory
    {
        public override int Category => -2;

        public override string Name => "Profibus DP";

        public override Guid ParentDeviceCategory => new Guid("{8c798324-0957-4afd-8dd6-8d2d0752322d}");
    }
}
