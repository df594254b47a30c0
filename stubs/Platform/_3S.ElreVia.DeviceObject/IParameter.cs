// Stand-in for the host platform: a parameter of a device's parameter set.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameter : IDataElement
    {
        long Id { get; }

        ChannelType ChannelType { get; }

        IIoMapping IoMapping { get; }

        IParameterSection Section { get; }

        long GetBitSize();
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
}
