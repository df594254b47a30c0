// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{2d99e4ad-d0bf-453d-9a33-11b845daccf1}")]
    public class DPMasterDeviceCategory : HostDeviceCategory
    {
        public override int Category => 0x20;

        public override string Name => "DP master";

        public override Guid ParentDeviceCategory => new Guid("{18d3c2db-0c47-4058-95f3-463b4b813259}");
    }
}
