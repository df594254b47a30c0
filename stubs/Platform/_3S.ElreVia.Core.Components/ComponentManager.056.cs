// Stand-in for the host platform: the component manager's startup culture (part 056 reads it).
using System.Globalization;

namespace _3S.ElreVia.Core.Components
{
    public partial class ComponentManager
    {
        public bool SameStartupCultureAsOS { get; set; } = true;

        public CultureInfo SpecificStartupCulture { get; set; }
    }
}
