// Stand-in for the host platform: the localized string table of a parameter set.
namespace _3S.ElreVia.DeviceObject
{
    public interface IStringTable
    {
        IStringRef CreateStringRef(string stNamespace, string stIdentifier, string stDefault);
    }
}
