// Stand-in for the host platform: whether a parameter is an I/O channel, and which direction.
namespace _3S.ElreVia.DeviceObject
{
    public enum ChannelType
    {
        None,
        NoChannel = None,
        Input,
        Output,
        Value,
        Read,
        Write,
        Undefined = None,
        ChannelRead = Read,
        ChannelWrite = Write,
        Standard,
        InputChannel = Input,
        OutputChannel = Output
    }
}
