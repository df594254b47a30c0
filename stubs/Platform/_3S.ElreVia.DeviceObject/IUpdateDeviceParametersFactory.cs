// Stand-in for the host platform: decides, during "update device", which values of the old
// parameters a device's new description keeps and which new parameters are added.
namespace _3S.ElreVia.DeviceObject
{
    public interface IUpdateDeviceParametersFactory
    {
        bool GetMatch(IDeviceObject deviceObject, IConnector connector);

        void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector);

        void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector);

        bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam);

        bool AddParameter(IParameterSet paramset, IParameter newparam);
    }
}
