// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{6014210f-7813-4674-9b89-f077c2348657}")]
    public class DPModuleDeviceCategory : HostDeviceCategory
    {
        public override int Category => 0x24;

        public override string Name => "DP module";

        public override Guid ParentDeviceCategory => new Guid("{18d3c2db-0c47-4058-95f3-463b4b813259}");
    }
}
