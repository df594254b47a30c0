namespace ChannelAddressAllocator
{
    public interface IProjectInformationProvider
    {
        /// <summary>Whether the controller of the object is a high-performance PLC.</summary>
        bool IsHighPerformancePlc(_3S.ElreVia.Core.Objects.IMetaObjectStub referenceStub);
    }
}
