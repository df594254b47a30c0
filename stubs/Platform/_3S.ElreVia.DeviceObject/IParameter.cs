// Stand-in for the host platform: a parameter of a device object and its I/O mapping.
namespace _3S.ElreVia.DeviceObject
{
    public interface IIoMapping
    {
        string IecAddress { get; }
    }

    public interface IParameter
    {
        long Id { get; }

        string Value { get; set; }

        IIoMapping IoMapping { get; }

        long GetBitSize();
    }

    public interface IParameter7 : IParameter
    {
    }
}
