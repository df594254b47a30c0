// Stand-in for the host platform: the frame of a device editor that hosts the connector editors and their pages.
using System.Windows.Forms;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditorFrame
    {
        /// <summary>The editor of the device object the frame shows.</summary>
        IEditor Editor { get; }

        Control Control { get; }

        IConnector GetConnector(int nConnectorId, bool bToModify);

        IDeviceObject GetAssociatedDeviceObject(bool bToModify);

        event ParameterChangedEventHandler ParameterChanged;
    }

    public interface IParameterSetEditorFrame : IConnectorEditorFrame
    {
    }

    public interface IParameterSetEditorFrame2 : IParameterSetEditorFrame
    {
        /// <summary>Asks the editor for its pages again and shows them.</summary>
        void UpdatePages(IConnectorEditor editor);
    }
}
