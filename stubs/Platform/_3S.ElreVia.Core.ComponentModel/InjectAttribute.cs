// Stand-in for the host platform: what every Inject attribute of a provider property says.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    [AttributeUsage(AttributeTargets.Property)]
    public abstract class InjectAttribute : Attribute
    {
        public bool Shared { get; set; }

        public bool Optional { get; set; }
    }
}
