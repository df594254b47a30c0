namespace ChannelAddressAllocator
{
    public interface IRedundantDeviceConstraints
    {
    }
}
