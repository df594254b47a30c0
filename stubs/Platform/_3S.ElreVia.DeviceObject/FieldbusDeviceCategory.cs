// Stand-in for the host platform: one of the host's own device categories, registered under the type GUID the host gives it.
using System;
using _3S.ElreVia.Core.Components;

namespace _3S.ElreVia.DeviceObject
{
    [TypeGuid("{8c798324-0957-4afd-8dd6-8d2d0752322d}")]
    public class FieldbusDeviceCategory : HostDeviceCategory
    {
        public override int Category => -1;

        public override string Name => "Fieldbus";
    }
}
