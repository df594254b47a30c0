namespace PELTELOR.ElreVia.VisualObject
{
    public interface ITargetVisuLight
    {
        /// <summary>Reads the reduced-target settings of the device above the object (or of the project's visualisation manager).</summary>
        void Initialize(int nProjectHandle, System.Guid objectGuid);

        /// <summary>Whether the target has a reduced set of visualisation features.</summary>
        bool IsTargetVisuLight();
    }
}
