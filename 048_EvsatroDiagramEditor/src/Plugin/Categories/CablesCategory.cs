/*
 * Defines the Cables device category, number 49200, with a localized name and no parent; every
 * other property keeps the BaseCategory default, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class CablesCategory : BaseCategory
    {
        private const string CategoryId = "{8cbe5921-f1c6-4aa8-bd03-a4b1488a353c}";
        private const int CATEGORY_ID = 49200;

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
                return Strings.DeviceCategories_Cables;
            }
        }
    }
}
