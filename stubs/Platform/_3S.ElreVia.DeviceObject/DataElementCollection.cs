// Stand-in for the host platform: the components of a structured parameter, in their order.
using System;
using System.Collections.Generic;
using System.Linq;

namespace _3S.ElreVia.DeviceObject
{
    public class DataElementCollection : List<IDataElement>, IDataElementCollection
    {
        public IDataElement this[string stIdentifier] => this.FirstOrDefault(e => e.Identifier == stIdentifier);

        public bool Contains(string stIdentifier) => this.Any(e => e.Identifier == stIdentifier);
    }
}
