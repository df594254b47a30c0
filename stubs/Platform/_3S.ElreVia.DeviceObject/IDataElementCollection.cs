// Stand-in for the host platform: the sub elements of a structured data element, by name.
using System;
using System.Collections.Generic;
using System.Collections;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElementCollection : IEnumerable
    {
        bool Contains(string identifier);

        IDataElement this[string identifier] { get; }
    }
}
