// Stand-in for the host platform: one value of an enumeration type.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public class EnumerationValue : IEnumerationValue
    {
        public string Identifier { get; set; }

        public string VisibleName { get; set; }

        public string Description { get; set; }

        public object Value { get; set; }
    }
}
