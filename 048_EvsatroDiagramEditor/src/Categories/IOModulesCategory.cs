/*
 * Defines the I/O modules category, number 41000; its TypeGuid is the parent GUID named by the
 * digital, analog and miscellaneous I/O categories.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{f808471a-0ff2-44df-bad7-221cdaf3b915}")]
    public class IOModulesCategory : BaseCategory
    {
        public override int Category
        {
            get { return 41000; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_IOModules; }
        }
    }
}
