// Stand-in for the host platform: one value of an enumeration type.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IEnumerationValue
    {
        string Identifier { get; }

        string VisibleName { get; }

        string Description { get; }
    }
}
