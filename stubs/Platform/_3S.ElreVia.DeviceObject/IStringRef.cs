// Stand-in for the host platform: a reference into a parameter set's string table.
namespace _3S.ElreVia.DeviceObject
{
    public interface IStringRef
    {
        string Identifier { get; }

        string Default { get; }
    }
}
