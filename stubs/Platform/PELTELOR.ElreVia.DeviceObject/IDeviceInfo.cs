// Stand-in for the host platform: the description of a device type with its additional files.
namespace PELTELOR.ElreVia.DeviceObject
{
    public interface IDeviceInfo
    {
        IRepositoryFileReferenceCollection AdditionalFiles { get; }
    }
}
