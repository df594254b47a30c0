// Stand-in for the host platform: asks for every class that implements the provider's type.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectMultipleInstancesAttribute : Attribute
    {
        public bool Shared { get; set; }

        public bool Optional { get; set; }
    }
}
