// Stand-in for the host platform: hands out the one shared instance.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }
}
