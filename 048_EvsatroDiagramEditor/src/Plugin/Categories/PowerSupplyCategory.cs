/*
 * Defines the power supplies category, number 48000, with a localized name and no parent;
 * description, icons and parent keep BaseCategory defaults, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class PowerSupplyCategory : BaseCategory
    {
        private const string CategoryId = "{bfc17e03-76a4-4afd-8695-7abf31e917c9}";
        private const int CATEGORY_ID = 48000;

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
                return Strings.DeviceCategories_PowerSupplies;
            }
        }
    }
}
