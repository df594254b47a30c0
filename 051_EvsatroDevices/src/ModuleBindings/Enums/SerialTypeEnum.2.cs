namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Serial interface types: Rs485 at 0, the default, Rs422 at 1 and Rs232 at 2.
    /// </summary>
    public enum SerialTypeEnum
    {
        Rs485 = 0,
        Rs422 = 1,
        Rs232 = 2,
    }
}
