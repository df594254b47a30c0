namespace NextoSystem.CpuConnectors.Services
{
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;
    using Evsatro.DiagramEditor;

    /// <summary>
    /// The connector of the Nexto CPU of the object's controller, as the CPU connector resolver of
    /// a scope of the object finds it; null when the controller has no CPU or no such connector.
    /// </summary>
    [TypeGuid("{c8eeeeb8-a036-4e74-aa5d-815cb4e49839}")]
    internal class GetNextoCpuConnectorFrom : IGetNextoCpuConnectorFrom
    {
        public IConnector Execute(IMetaObjectStub referenceStub)
        {
            return AP.Deps.RunReferencedScope.Execute(ObjectRef.ToObjectRef(referenceStub), services =>
                services.GetService<INextoCpuConnectorResolver>().GetConnectorEditor()?.GetConnector(false));
        }
    }
}
