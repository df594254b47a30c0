/*
 * Registers the OEM settings manager with the dependency-injection builder as a singleton service.
 */
using _3S.ElreVia.Core.Components;
using DependencyInjection;

namespace OEMSettings
{
    [TypeGuid("{BA771D00-7091-4A3A-9BE0-C6D997C303B0}")]
    internal class ServiceInitializerForOemSettings : IServiceInitializer
    {
        public void Initialize(IServiceBuilder builder)
        {
            // The factory ignores its argument and returns the manager already held in AP.Deps
            // rather than constructing one.
            builder.SingletonServices.Add<IOEMSettingsManager>(_ => AP.Deps.OEMSettingsManager);
        }
    }
}
