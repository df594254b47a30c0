/*
 * Defines the OPC UA category, number 43700, with a name from the Strings resources, default icons
 * and no parent GUID.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{b78a15c3-fe7b-4fab-99d7-87a4c8a13e05}")]
    public class OpcUACategory : BaseCategory
    {
        public override int Category
        {
            get { return 43700; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_OpcUA; }
        }
    }
}
