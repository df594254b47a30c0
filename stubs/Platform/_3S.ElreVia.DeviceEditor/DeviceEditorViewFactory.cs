// Stand-in for the host platform: the device editor's view factory, the default editor view of device
// objects and of their explicit connectors (the view is the device editor's frame, which shows the pages of the
// device's editor, or of the connector's editors).
using System;
using System.Drawing;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Views;

namespace _3S.ElreVia.DeviceEditor
{
    [TypeGuid("{02867743-ec58-47a2-ae84-4eeaa6617bb0}")]
    public class DeviceEditorViewFactory : IModelessEditorViewFactory
    {
        public string Name => "Device editor";

        public string Description => "Edits a device's parameters";

        public Icon SmallIcon => null;

        public Icon LargeIcon => null;

        public IEditorView Create() => new DeviceEditorFrame(0, Guid.Empty);

        public bool AcceptsObjectType(Type objectType, Type[] embeddedObjectTypes) => typeof(DeviceObject.IDeviceObject).IsAssignableFrom(objectType) || typeof(DeviceObject.IExplicitConnector).IsAssignableFrom(objectType);
    }
}
