// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{2b37f7fb-81de-482f-aa59-01d60f8a179e}")]
    public class SafetyPlcDeviceCategory : HostDeviceCategory
    {
        public override int Category => 0x1002;

        public override string Name => "Safety controller";
    }
}
