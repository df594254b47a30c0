namespace NextoSystem.CpuConnectors.Services
{
    public interface IGetNextoCpuConnectorFrom
    {
        /// <summary>Gets the connector of the Nexto CPU that holds the given object.</summary>
        _3S.ElreVia.DeviceObject.IConnector Execute(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub);
    }
}
