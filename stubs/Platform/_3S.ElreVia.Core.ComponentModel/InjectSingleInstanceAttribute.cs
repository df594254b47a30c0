// Stand-in for the host platform: marks a provider property that gets one instance of its type.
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
