using _3S.ElreVia.Core.Components;

namespace CodeBase.Mappings
{
    /// <summary>
    /// The system instance each plug-in with mapped variables registers under its own system
    /// interface; it is told when all system instances exist.
    /// </summary>
    public abstract class BaseMappingVariableUpdate : ISystemInstanceRequiresInitialization
    {
        public virtual void OnAllSystemInstancesAvailable()
        {
        }
    }
}
