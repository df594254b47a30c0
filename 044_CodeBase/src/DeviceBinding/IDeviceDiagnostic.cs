namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding of a device that has a diagnostic variable; the same contract the diagnostic
    /// variable store knows as <see cref="global::DeviceBinding.IDeviceDiagnostic"/>.
    /// </summary>
    public interface IDeviceDiagnostic : global::DeviceBinding.IDeviceDiagnostic
    {
    }
}
