/*
 * Defines the special modules category, number 44000, with a localized name and no parent;
 * description, icons and parent keep BaseCategory defaults, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class SpecialModuleCategory : BaseCategory
    {
        private const string CategoryId = "{adacc06c-7a70-4c0c-b40a-9148e1691037}";
        private const int CATEGORY_ID = 44000;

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
                return Strings.DeviceCategories_SpecialModules;
            }
        }
    }

}
