// Stand-in for the host platform: asks for the class registered under this type GUID.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectSpecificInstanceAttribute : InjectAttribute
    {
        public InjectSpecificInstanceAttribute(string typeGuid)
        {
            TypeGuid = new Guid(typeGuid);
        }

        public Guid TypeGuid { get; }
    }
}
