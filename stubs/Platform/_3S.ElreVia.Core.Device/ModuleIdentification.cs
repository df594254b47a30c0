// Stand-in for the host platform: the identification of a module type.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Device
{
    public class ModuleIdentification : DeviceIdentification, IModuleIdentification
    {
        public ModuleIdentification(int type, string id)
            : base(type, id)
        {
        }
    }
}
