// Stand-in for the host platform: a data element of a device parameter: its value and type.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElement
    {
        string Value { get; set; }

        string BaseType { get; }

        bool IsEnumeration { get; }

        string DefaultValue { get; }

        IDataElementCollection SubElements { get; }
    }
}
