// Stand-in for the host platform: functions an object offers by name and events it raises by name, both with XML.
using System.Xml;

namespace PELTELOR.ElreVia.Core
{
    public interface IGenericInterfaceExtensionProvider
    {
        void AttachToEvent(string stEvent, GenericEventDelegate callback);

        void DetachFromEvent(string stEvent, GenericEventDelegate callback);

        void RaiseEvent(string stEvent, XmlDocument eventData);

        bool IsFunctionAvailable(string stFunction);

        XmlDocument CallFunction(string stFunction, XmlDocument functionData);
    }
}
