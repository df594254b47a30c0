/*
 * Defines the Accessories device category, number 49100, with a localized name and no parent, so
 * it keeps BaseCategory's Guid.Empty parent; constructing it registers it with DeviceCategories
 * through BaseCategory's constructor.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class AccessoryCategory : BaseCategory
    {    
        private const string CategoryId = "{a2c735fe-8b79-4abb-8d7a-52b75eeeef08}";
        private const int CATEGORY_ID = 49100;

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
                return Strings.DeviceCategories_Accessories;
            }
        }      
    }

}
