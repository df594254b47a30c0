// Stand-in for the host platform: the I/O channel a parameter is.
namespace _3S.ElreVia.DeviceObject
{
    public enum ChannelType
    {
        NoChannel = 0,
        Input = 1,
        Output = 2,
        InputOutput = 3
    }
}
