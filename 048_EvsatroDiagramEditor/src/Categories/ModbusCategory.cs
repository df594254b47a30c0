/*
 * Defines the Modbus category, number 43100, with no parent GUID; ModbusEthernetCategory names
 * this class's TypeGuid as its parent.
 */
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{cdc17ced-1950-4cc6-8422-b7f8a40518a7}")]
    public class ModbusCategory : BaseCategory
    {
        public override int Category
        {
            get { return 43100; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_Modbus; }
        }
    }
}
