// Stand-in for the host platform: the providers the component model injects for one instance.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface ISingleInstanceProvider<T>
    {
        T Create();
    }

    public interface ISharedSingleInstanceProvider<T>
    {
        T Value { get; }
    }
}
