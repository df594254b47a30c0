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
}
