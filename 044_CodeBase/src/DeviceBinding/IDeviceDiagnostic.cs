namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding of a device that has a diagnostic variable.
    /// </summary>
    public interface IDeviceDiagnostic
    {
        string DiagnosticVariable { get; set; }
    }
}
