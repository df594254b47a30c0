// Stand-in for the host platform: the IEC address mapping of an I/O channel parameter.
namespace _3S.ElreVia.DeviceObject
{
    public interface IIoMapping
    {
        string IecAddress { get; set; }

        bool AutomaticIecAddress { get; set; }
    }
}
