// Stand-in for the host platform: the identification of a module type.
using System;
using System.Collections.Generic;
using _3S.ElreVia.Core.Device;

namespace _3S.ElreVia.DeviceObject
{
    public class ModuleIdentification : DeviceIdentification, IModuleIdentification
    {
        public string ModuleId { get; set; }
    }
}
