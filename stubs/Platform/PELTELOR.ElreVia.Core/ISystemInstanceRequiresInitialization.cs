// Stand-in for the host platform: a system instance told once all system instances exist. The host is one
// platform under two namespaces: this is the same request as the _3S one, so either component manager tells it.
namespace PELTELOR.ElreVia.Core
{
    public interface ISystemInstanceRequiresInitialization : _3S.ElreVia.Core.Components.ISystemInstanceRequiresInitialization
    {
        void OnAllSystemInstancesAvailable();
    }
}
