/*
 * Registers the two shape-controller module services as singletons, binding each interface to its
 * implementation when the service builder runs this initializer.
 */
namespace Evsatro.DiagramEditor
{
    using _3S.ElreVia.Core.Components;
    using DependencyInjection;
    using Evsatro.Devices.ShapeControllers.Modules;

    [TypeGuid("{0E598514-3A75-4B8C-BC28-0E5B8036F358}")]
    internal class ServiceInitializerForDevices : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            builder.SingletonServices.Add<INX5000, NX5000>()
                                     .Add<INX5001, NX5001>();
        }
    }
}
