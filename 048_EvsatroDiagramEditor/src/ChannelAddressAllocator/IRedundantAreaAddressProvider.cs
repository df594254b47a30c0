namespace ChannelAddressAllocator
{
    public interface IRedundantAreaAddressProvider
    {
    }
}
