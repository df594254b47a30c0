// Stand-in for the host platform: decides, for the connectors it matches, which parameters a device update merges, adds and removes.
namespace _3S.ElreVia.DeviceObject
{
    public interface IUpdateDeviceParametersFactory2
    {
        bool GetMatch(IDeviceObject deviceObject, IConnector con);

        void StartUpdateParameters(IDeviceObject deviceObject, IConnector connector);

        bool MergeParameter(IParameterSet paramset, IParameter oldparam, IParameter newparam);

        bool AddParameter(IParameterSet paramset, IParameter newparam);

        bool RemoveParameter(IParameterSet paramset, IParameter newparam);

        void EndUpdateParameters(IDeviceObject deviceObject, IConnector connector);
    }
}
