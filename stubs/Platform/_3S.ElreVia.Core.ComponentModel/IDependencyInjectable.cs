// Stand-in for the host platform: a bag of providers that the component model fills.
namespace _3S.ElreVia.Core.ComponentModel
{
    public interface IDependencyInjectable
    {
        void InjectionComplete();
    }
}
