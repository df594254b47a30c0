namespace ChannelAddressAllocator
{
    public interface IRedundantAreaAddressProvider
    {
        /// <summary>The redundant areas of the redundancy link of the object's controller.</summary>
        IRedundantAreaAddress GetRedundantAreaAddress(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub);
    }
}
