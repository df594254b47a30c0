// Stand-in for the host platform: a device object's attributes, a value by name; enumerating gives the names.
using System.Collections;
using System.Collections.Specialized;

namespace _3S.ElreVia.DeviceObject
{
    public interface IDeviceAttributesCollection : IEnumerable
    {
        string this[string name] { get; set; }
    }

    public class DeviceAttributesCollection : NameValueCollection, IDeviceAttributesCollection
    {
    }
}
