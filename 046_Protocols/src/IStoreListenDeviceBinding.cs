namespace Protocols
{
    public interface IStoreListenDeviceBinding
    {
    }
}
