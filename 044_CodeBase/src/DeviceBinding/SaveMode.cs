namespace CodeBase.DeviceBinding
{
    /// <summary>How <see cref="DeviceAdapter.SaveDevice(IDeviceBinding, SaveMode, DeviceEditorWrapper)"/> writes a binding.</summary>
    public enum SaveMode
    {
        /// <summary>The binding is written without marking the project as changed.</summary>
        DoNotModifyDirty,
    }
}
