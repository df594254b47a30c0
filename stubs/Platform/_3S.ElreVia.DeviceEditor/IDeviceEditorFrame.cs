// Stand-in for the host platform: the editor frame of an opened device, which holds the device
// object being edited.
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditorFrame : IEditor
    {
        IDeviceObject GetDeviceObject(bool bToModify);
    }
}
