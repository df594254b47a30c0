/*
 * Defines the accessories device category, number 49100, with a name from the Strings resources;
 * it keeps the base class's empty parent GUID and default icons.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{a2c735fe-8b79-4abb-8d7a-52b75eeeef08}")]
    public class AccessoryCategory : BaseCategory
    {
        public override int Category
        {
            get { return 49100; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_Accessories; }
        }
    }
}
