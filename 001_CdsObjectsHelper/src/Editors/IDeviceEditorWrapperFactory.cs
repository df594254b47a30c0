namespace CdsObjectsHelper.Editors
{
    /// <summary>Makes the wrappers through which the device bindings reach an opened device editor.</summary>
    public interface IDeviceEditorWrapperFactory
    {
    }
}
