namespace CdsObjectsHelper.Editors
{
    /// <summary>Makes the wrappers through which the device bindings reach an opened device editor.</summary>
    public interface IDeviceEditorWrapperFactory
    {
        global::DeviceBinding.IDeviceEditorWrapper Create(_3S.ElreVia.Core.Objects.IMetaObject metaObject);

        global::DeviceBinding.IDeviceEditorWrapper Create(int projectHandle, System.Guid objectGuid);
    }
}
