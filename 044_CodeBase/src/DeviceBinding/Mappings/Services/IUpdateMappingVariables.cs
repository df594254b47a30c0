namespace DeviceBinding.Mappings.Services
{
    public interface IUpdateMappingVariables
    {
        /// <summary>Brings the mapping variables of an application in step with its devices.</summary>
        void Execute(IDeviceAdapterFactory deviceAdapterFactory, _3S.ElreVia.Core.Objects.IMetaObjectStub applicationStub);
    }
}
