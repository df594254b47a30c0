// Stand-in for the host platform: the base of the generic interface an object hands its events to. It holds the
// listeners by event name and tells them when the event is raised; it offers no functions of its own. The editors
// have it made by its type GUID.
using System;
using System.Collections.Generic;
using System.Xml;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.Core
{
    [TypeGuid("{bb638ad5-b61d-4e5e-af2a-c68e0100bfeb}")]
    public class GenericInterfaceExtensionProviderImpl : IGenericInterfaceExtensionProvider
    {
        private readonly Dictionary<string, GenericEventDelegate> _listeners = new Dictionary<string, GenericEventDelegate>();

        public void AttachToEvent(string stEvent, GenericEventDelegate callback)
        {
            _listeners.TryGetValue(stEvent, out GenericEventDelegate listeners);
            _listeners[stEvent] = listeners + callback;
        }

        public void DetachFromEvent(string stEvent, GenericEventDelegate callback)
        {
            if (_listeners.TryGetValue(stEvent, out GenericEventDelegate listeners))
                _listeners[stEvent] = listeners - callback;
        }

        public void RaiseEvent(string stEvent, XmlDocument eventData)
        {
            if (_listeners.TryGetValue(stEvent, out GenericEventDelegate listeners))
                listeners?.Invoke(stEvent, eventData);
        }

        public bool IsFunctionAvailable(string stFunction) => false;

        public XmlDocument CallFunction(string stFunction, XmlDocument functionData)
        {
            throw new NotSupportedException(stFunction);
        }
    }
}
