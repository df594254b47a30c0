// Stand-in for the host platform: an adapter that holds up to MaxDevices modules.
using System;

namespace _3S.ElreVia.DeviceObject
{
    public class VarAdapter : IVarAdapter
    {
        public VarAdapter(int maxDevices, params Guid[] modules)
        {
            MaxDevices = maxDevices;
            Modules = modules;
        }

        public int MaxDevices { get; set; }

        public Guid[] Modules { get; set; }

        public int ModulesCount => Modules.Length;
    }
}
