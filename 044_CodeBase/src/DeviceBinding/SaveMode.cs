namespace CodeBase.DeviceBinding
{
    /// <summary>How <see cref="DeviceAdapter.SaveDevice(IDeviceBinding, SaveMode, DeviceEditorWrapper)"/> writes a binding.</summary>
    public enum SaveMode
    {
        /// <summary>The binding is written without marking the project as changed.</summary>
        DoNotModifyDirty,

        /// <summary>Only the binding's own parameters are written.</summary>
        Binding,

        /// <summary>The binding is written as a download of its device needs it.</summary>
        Download,

        /// <summary>The binding is written as it is (051's project update names it; number chosen, the next free one).</summary>
        Default,

        /// <summary>The bindings are written, their entries made where the device lacks them (053's integrated-I/O GVL names it; number chosen, the next free one).</summary>
        CreateNewIfMissing,

        /// <summary>The bindings are written in place of all the entries generated before (048's I/O mapping update names it; number chosen, the next free one).</summary>
        DeleteAllGeneratedVariables,
    }
}
