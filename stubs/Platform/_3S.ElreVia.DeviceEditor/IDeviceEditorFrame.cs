// Stand-in for the host platform: the frame of the device editor that hands its pages the editor of
// the device object they show, and the device object being edited.
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IDeviceEditorFrame
    {
        IEditor Editor { get; }

        IDeviceObject GetDeviceObject(bool doModify);
    }

    public interface IConnectorEditorFrame : IDeviceEditorFrame
    {
        System.Windows.Forms.Control Control { get; }

        _3S.ElreVia.DeviceObject.IConnector GetConnector(int nConnectorId, bool bToModify);

        _3S.ElreVia.DeviceObject.IDeviceObject GetAssociatedDeviceObject(bool bToModify);

        event _3S.ElreVia.DeviceObject.ParameterChangedEventHandler ParameterChanged;

        /// <summary>Raised when the editor goes online or offline.</summary>
        event System.EventHandler OnlineStateChanged;
    }
}
