// Stand-in for the host platform: asks for the one class that implements the provider's type.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class InjectSingleInstanceAttribute : Attribute
    {
        public bool Shared { get; set; }

        public bool Optional { get; set; }
    }
}
