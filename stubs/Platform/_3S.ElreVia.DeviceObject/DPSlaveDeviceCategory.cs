// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{666926e3-c11c-460e-8e0a-69cd3c5b5db8}")]
    public class DPSlaveDeviceCategory : HostDeviceCategory
    {
        public override int Category => 0x21;

        public override string Name => "DP slave";

        public override Guid ParentDeviceCategory => new Guid("{18d3c2db-0c47-4058-95f3-463b4b813259}");
    }
}
