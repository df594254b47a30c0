// Stand-in for the host platform: a parameter whose value is read and written as the type T.
namespace _3S.ElreVia.DeviceObject
{
    public interface IParameter<T> : IParameter
    {
        new T Value { get; set; }
    }
}
