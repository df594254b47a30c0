namespace CdsObjectsHelper.Devices.Values
{
    /// <summary>
    /// Reads the values of a device's parameters, converted to the type asked for.
    /// </summary>
    public interface IValueHandler
    {
        T GetValue<T>(uint parameterId);
    }
}
