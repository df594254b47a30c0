// Stand-in for the host platform: a system instance told once all system instances exist.
namespace PELTELOR.ElreVia.Core
{
    public interface ISystemInstanceRequiresInitialization
    {
        void OnAllSystemInstancesAvailable();
    }
}
