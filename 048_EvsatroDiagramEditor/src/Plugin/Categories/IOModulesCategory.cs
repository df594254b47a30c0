/*
 * Defines the I/O modules category, number 41000, at the top of the I/O tree: its CategoryId is
 * the parent GUID named by the digital, analog and misc I/O categories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class IOModulesCategory : BaseCategory
    {
        private const string CategoryId = "{f808471a-0ff2-44df-bad7-221cdaf3b915}";
        private const int CATEGORY_ID = 41000;

        public override int Category
        {
            get
            {
                return CATEGORY_ID;
            }
        }

        public override string Name
        {
            get
            {
                return Strings.DeviceCategories_IOModules;
            }
        }

    }

}
