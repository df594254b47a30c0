/*
 * Defines the Modbus Ethernet server category, number 43111, under ModbusEthernetCategory (43110),
 * whose CategoryId equals the parent GUID here. The client sibling uses 43112. Description and
 * icons keep BaseCategory defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusEthernetServerCategory : BaseCategory
    {
        private const string CategoryId = "{d078cc2b-b239-42e0-b015-710a4ee4e03e}";
        private const int CATEGORY_ID = 43111;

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
                return Strings.DeviceCategories_ModbusEthernetServer;
            }
        }
        /// <summary>
        /// Returns the static GUID declared at the end of the class.
        /// </summary>
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{b2ba3f7a-2553-4aed-af99-15858f77686e}");
    }

}
