// Stand-in for the host platform: functions an object offers by name, called with XML.
using System.Xml;

namespace _3S.ElreVia.DeviceObject
{
    public interface IGenericInterfaceExtensionProvider
    {
        bool IsFunctionAvailable(string stFunctionName);

        XmlDocument CallFunction(string stFunctionName, XmlDocument input);
    }
}
