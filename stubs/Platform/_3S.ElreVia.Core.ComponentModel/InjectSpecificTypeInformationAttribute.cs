// Stand-in for the host platform: asks for the type registered under this type GUID, without an instance.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    public sealed class InjectSpecificTypeInformationAttribute : InjectAttribute
    {
        public InjectSpecificTypeInformationAttribute(string typeGuid)
        {
            TypeGuid = new Guid(typeGuid);
        }

        public Guid TypeGuid { get; }
    }
}
