// Stand-in for the host platform: a data element whose type is an enumeration.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.DeviceObject
{
    public interface IEnumerationDataElement : IDataElement
    {
        IEnumerationValue[] EnumerationValues { get; }

        string GetValueForEnumeration(IEnumerationValue enumerationValue);
    }
}
