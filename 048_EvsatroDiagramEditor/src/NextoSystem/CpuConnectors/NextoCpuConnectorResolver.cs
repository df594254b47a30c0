namespace NextoSystem.CpuConnectors
{
    using System.Collections.Generic;
    using System.Linq;
    using _3S.ElreVia.DeviceObject;
    using CdsObjectsHelper.Editors;
    using CommunityToolkit.Diagnostics;
    using NextoSet;

    /// <summary>
    /// The connector of the Nexto CPU is the CPU device's connector of the module type the CPU
    /// module type providers give for it; null when the project has no CPU or no such connector.
    /// </summary>
    internal class NextoCpuConnectorResolver : INextoCpuConnectorResolver
    {
        private readonly IReadOnlyList<INextoCpuModuleTypeProvider> moduleTypeProviders;

        public NextoCpuConnectorResolver(INextoFinder nextoFinder, IReadOnlyList<INextoCpuModuleTypeProvider> moduleTypeProviders)
        {
            Guard.IsNotNull(nextoFinder, nameof(nextoFinder));
            Guard.IsNotNull(moduleTypeProviders, nameof(moduleTypeProviders));

            NextoFinder = nextoFinder;
            this.moduleTypeProviders = moduleTypeProviders;
        }

        public INextoFinder NextoFinder { get; }

        public IEditorConnector GetConnectorEditor()
        {
            IEditorDevice cpuEditor = NextoFinder.GetCpuDeviceEditor();
            IDeviceObject cpu = cpuEditor?.GetObject(false);
            if (cpu == null)
            {
                return null;
            }

            // A provider answers -1 for a CPU outside its set.
            int moduleType = moduleTypeProviders.Select(provider => provider.GetModuleType(cpu.DeviceIdentification)).FirstOrDefault(type => type != -1);
            IConnector connector = cpu.Connectors.Cast<IConnector>().FirstOrDefault(c => c.ModuleType == moduleType);
            return connector == null ? null : cpuEditor.CreateEditorConnector(connector.ConnectorId);
        }
    }
}
