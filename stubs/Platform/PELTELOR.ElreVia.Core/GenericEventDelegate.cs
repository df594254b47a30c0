// Stand-in for the host platform: a listener of an event raised by name through the generic interface.
using System.Xml;

namespace PELTELOR.ElreVia.Core
{
    public delegate void GenericEventDelegate(string stEvent, XmlDocument eventData);
}
