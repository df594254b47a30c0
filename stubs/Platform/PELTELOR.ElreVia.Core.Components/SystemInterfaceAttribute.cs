// Stand-in for the host platform: names the system interface a class is the system instance of.
using System;

namespace PELTELOR.ElreVia.Core.Components
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SystemInterfaceAttribute : Attribute
    {
        public SystemInterfaceAttribute(string stInterfaceName)
        {
            InterfaceName = stInterfaceName;
        }

        public string InterfaceName { get; }
    }
}
