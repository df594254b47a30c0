/*
 * Defines the top Modbus category, number 43100, with no parent; ModbusEthernetCategory and
 * ModbusSerialCategory name its CategoryId as their parent, and construction registers it with
 * DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusCategory : BaseCategory
    {
        private const string CategoryId = "{cdc17ced-1950-4cc6-8422-b7f8a40518a7}";
        private const int CATEGORY_ID = 43100;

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
                return Strings.DeviceCategories_Modbus;
            }
        }
    }

}
