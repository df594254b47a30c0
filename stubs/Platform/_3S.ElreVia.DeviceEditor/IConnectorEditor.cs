// Stand-in for the host platform: an editor for one connector of a device object, shown as pages in the editor frame.
namespace _3S.ElreVia.DeviceEditor
{
    public interface IConnectorEditor : IBaseDeviceEditor
    {
        IConnectorEditorFrame ConnectorEditorFrame { get; set; }

        int ConnectorId { get; set; }

        bool HideGenericEditor { get; }

        HideParameterDelegate GetParameterFilter();

        void Reload();

        void Save(bool bCommit);
    }
}
