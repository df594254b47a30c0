/*
 * Defines the fieldbus interfaces category with a localized name and no parent. Category reports
 * -1 rather than a five-digit number like the other categories, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class FieldbusDeviceCategory : BaseCategory
    {
        private const string CategoryId = "{7d8d8780-165a-44d8-9f80-abbb657a8419}";
        private const int CATEGORY_ID = -1;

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
                return Strings.DeviceCategories_FieldbusInterfaces;
            }
        }
    }

}
