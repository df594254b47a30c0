namespace Evsatro.Devices
{
    using _3S.ElreVia.Core.Components;
    using CodeObject;
    using DependencyInjection;

    /// <summary>
    /// Registers the device model's services in the product's container.
    /// </summary>
    [TypeGuid("{567893ac-a0d3-404a-8251-20df9ef4b16b}")]
    internal class ServiceInitializerForEvsatroDevices : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            builder.ScopedServices
                .Add<ISimulationMode>(services => new SimulationMode(services.GetService<ObjectRef>()));
        }
    }
}
