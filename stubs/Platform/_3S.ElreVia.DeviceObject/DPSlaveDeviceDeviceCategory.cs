// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{4d6d4453-37cf-46a2-8de7-ac7048ac2215}")]
    public class DPSlaveDeviceDeviceCategory : HostDeviceCategory
    {
        public override int Category => 0x22;

        public override string Name => "DP slave device";

        public override Guid ParentDeviceCategory => new Guid("{666926e3-c11c-460e-8e0a-69cd3c5b5db8}");
    }
}
