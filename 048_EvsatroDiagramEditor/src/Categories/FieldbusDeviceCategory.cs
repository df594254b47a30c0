/*
 * Defines the fieldbus interfaces category with a name from the Strings resources and no parent
 * GUID; its number is -1, not a positive value like the other categories.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{7d8d8780-165a-44d8-9f80-abbb657a8419}")]
    public class FieldbusDeviceCategory : BaseCategory
    {
        public override int Category
        {
            get { return -1; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_FieldbusInterfaces; }
        }
    }
}
