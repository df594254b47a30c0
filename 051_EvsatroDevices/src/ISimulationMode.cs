namespace Evsatro.Devices
{
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.DeviceObject;
    using CodeObject;

    /// <summary>
    /// Whether the controller of the scope's object runs in simulation.
    /// </summary>
    public interface ISimulationMode
    {
        bool IsActivated();
    }

    /// <summary>
    /// Reads the simulation mode of the controller that holds the scope's object.
    /// </summary>
    internal class SimulationMode : ISimulationMode
    {
        private readonly ObjectRef reference;

        public SimulationMode(ObjectRef reference)
        {
            this.reference = reference;
        }

        /// <summary>
        /// False for an object outside a controller.
        /// </summary>
        public bool IsActivated()
        {
            IMetaObjectStub stub = AP.Deps.ObjectMgr.GetMetaObjectStub(reference.ProjectHandle, reference.ObjectGuid);
            return Finder.GetPlcDeviceFrom(stub)?.To<IDeviceObject4>()?.SimulationMode ?? false;
        }
    }
}
