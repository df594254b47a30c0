// Stand-in for the host platform: a system instance told when all system instances exist.
namespace _3S.ElreVia.Core.Components
{
    public interface ISystemInstanceRequiresInitialization
    {
        void OnAllSystemInstancesAvailable();
    }
}
