namespace DevicesShapeControllers.DevicesBase
{
    /// <summary>
    /// A rack: a device whose slots hold the modules.
    /// </summary>
    public interface IRackBase : IDeviceBase
    {
        uint Slots { get; }
    }
}
