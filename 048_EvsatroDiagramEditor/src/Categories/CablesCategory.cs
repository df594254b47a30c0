/*
 * Defines the cables category, number 49200, with a name from the Strings resources and the base
 * class's empty parent GUID.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{8cbe5921-f1c6-4aa8-bd03-a4b1488a353c}")]
    public class CablesCategory : BaseCategory
    {
        public override int Category
        {
            get { return 49200; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_Cables; }
        }
    }
}
