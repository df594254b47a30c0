namespace Evsatro.Devices.ShapeControllers.Modules
{
    /// <summary>
    /// What a module's shape controller tells of the module: the identification id of its device
    /// (the bindings name this member in their DeviceBind).
    /// </summary>
    public interface IModuleMetaData
    {
        string DeviceIdentificationId { get; }
    }
}
