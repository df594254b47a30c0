// Stand-in for the host platform: a value element of a parameter (a parameter or one of its sub-elements).
namespace _3S.ElreVia.DeviceObject
{
    public interface IDataElement
    {
    }
}
