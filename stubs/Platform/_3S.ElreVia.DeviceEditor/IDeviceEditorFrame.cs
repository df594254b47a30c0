// Stand-in for the host platform: the frame of the device editor that hands its pages the editor of
// the device object they show.
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditorFrame
    {
        IEditor Editor { get; }
    }

    public interface IConnectorEditorFrame : IDeviceEditorFrame
    {
    }
}
