namespace NextoSystem.Services
{
    public interface IIsFromNextoSystemTarget
    {
        /// <summary>Whether the controller of the object is the target of a Nexto set.</summary>
        bool Execute(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub);
    }
}
