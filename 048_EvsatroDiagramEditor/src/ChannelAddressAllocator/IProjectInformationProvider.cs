namespace ChannelAddressAllocator
{
    public interface IProjectInformationProvider
    {
    }
}
