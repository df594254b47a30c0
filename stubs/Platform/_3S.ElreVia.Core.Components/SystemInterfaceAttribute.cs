// Stand-in for the host platform: marks a class whose one instance the host creates at start and hands out by this name.
using System;

namespace _3S.ElreVia.Core.Components
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class SystemInterfaceAttribute : Attribute
    {
        public SystemInterfaceAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
