// Stand-in for the host platform: the identification of a module (a device plugged below another device).
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.Device
{
    public interface IModuleIdentification : IDeviceIdentification
    {
        string ModuleId { get; }
    }
}
