// Stand-in for the host platform: a parameter of a device object and its I/O mapping.
namespace _3S.ElreVia.DeviceObject
{
    public interface IIoMapping
    {
        string IecAddress { get; set; }

        bool AutomaticIecAddress { get; set; }
    }

    public interface IParameter : IDataElement
    {
        long Id { get; }

        IIoMapping IoMapping { get; }

        long GetBitSize();

        ChannelType ChannelType { get; }

        IParameterSection Section { get; }
    }

    public interface IParameter2 : IParameter
    {
    }

    public interface IParameter3 : IParameter2
    {
    }

    public interface IParameter4 : IParameter3
    {
    }

    public interface IParameter5 : IParameter4
    {
    }

    public interface IParameter6 : IParameter5
    {
    }

    public interface IParameter7 : IParameter6
    {
    }
}
