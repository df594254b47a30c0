// Stand-in for the host platform: the repository of the installed visualisation element types and complex inputs.
// The element types are those the installed element libraries give: the classes of the plug-in cache that
// identify an element type (IVisualElementIdentification). No complex input is installed on this machine.
using System;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisualElemRepository
{
    [TypeGuid("{9f7f4b86-44f2-4214-aee8-60bf80ea2115}")]
    [SystemInterface("PELTELOR.ElreVia.VisualElemRepository.IVisualElementRepository")]
    public class VisualElementRepository : IVisualElementRepository5
    {
        public IVisualElementIdentification FindInstalledElement(string stTypeName) =>
            AllInstalledElements.FirstOrDefault(e => string.Equals(e.TypeName, stTypeName, StringComparison.OrdinalIgnoreCase));

        public IVisualElementInput FindInstalledComplexInput(string stImplementationName) => null;

        public IVisualElementIdentification[] AllInstalledElements
        {
            get
            {
                var manager = _3S.ElreVia.Core.Components.ComponentManager.Singleton;
                if (manager == null)
                    return new IVisualElementIdentification[0];
                return manager.PlugInCache.GetTypesFast(typeof(IVisualElementIdentification).FullName)
                    .Select(g => (IVisualElementIdentification)manager.CreateInstance(g)).ToArray();
            }
        }

        /// <summary>The categories the property view shows the elements' inputs under ('|' separates the levels).</summary>
        public IVisualElementPredefinedCategories PredefinedCategories { get; } = new Categories();

        private sealed class Categories : IVisualElementPredefinedCategories
        {
            public string HotkeyRootCategory => "Input";

            public string ConfiguredInputActionsCategory => "Input|Simple|Standard";
        }
    }
}
