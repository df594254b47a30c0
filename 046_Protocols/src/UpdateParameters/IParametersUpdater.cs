using _3S.ElreVia.Core.Objects;

namespace Protocols.UpdateParameters
{
    /// <summary>Updates the parameters of the devices of a PLC when the project is updated.</summary>
    public interface IParametersUpdater
    {
        void Update(IMetaObjectStub plcDeviceStub);
    }
}
