namespace ChannelAddressAllocator
{
    /// <summary>The addresses a redundancy link reserves (051's RedundancyLinkParameters).</summary>
    public interface IRedundantAreaAddress
    {
    }
}
