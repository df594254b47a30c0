namespace CodeBase.DeviceBinding
{
    /// <summary>
    /// A binding that stands for one I/O mapping entry of a device (see the modules' mapping
    /// bindings).
    /// </summary>
    public interface IIOMappingData
    {
    }
}
