namespace ChannelAddressAllocator
{
    public interface IRedundantDeviceConstraints
    {
        /// <summary>Whether the device's diagnostics belong in the redundant area.</summary>
        bool ShouldAllocateInRedundantArea(_3S.ElreVia.Core.Objects.IMetaObjectStub deviceStub);
    }
}
