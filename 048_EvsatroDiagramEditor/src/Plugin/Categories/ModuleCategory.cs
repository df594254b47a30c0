/*
 * Defines the Modules category, number 40000, with a localized name and no parent; description,
 * icons and parent keep BaseCategory defaults, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModuleCategory : BaseCategory
    {
        private const string CategoryId = "{bf0a07bc-e90f-493e-8b9d-d5346f72f5e6}";
        private const int CATEGORY_ID = 40000;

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
                return Strings.DeviceCategories_Modules;
            }
        }
    }
}
