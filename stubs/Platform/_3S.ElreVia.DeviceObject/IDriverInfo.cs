// Stand-in for the host platform: the driver settings of a PLC device.
namespace _3S.ElreVia.DeviceObject
{
    public interface IDriverInfo
    {
    }

    public interface IDriverInfo8 : IDriverInfo
    {
        bool EnableDiagnosis { get; set; }
    }

    public interface IDriverInfo2 : IDriverInfo
    {
        /// <summary>The application that holds the I/O of the device's bus.</summary>
        System.Guid IoApplication { get; }
    }
}
