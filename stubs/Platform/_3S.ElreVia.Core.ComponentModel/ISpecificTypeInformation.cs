// Stand-in for the host platform: the type registered under a type GUID, without an instance.
using System;

namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISpecificTypeInformation
    {
        Guid TypeGuid { get; }

        Type Type { get; }
    }
}
