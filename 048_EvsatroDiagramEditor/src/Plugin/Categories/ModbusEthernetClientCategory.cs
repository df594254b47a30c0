/*
 * Defines the Modbus Ethernet client category, number 43112, under ModbusEthernetCategory (43110),
 * whose CategoryId equals the parent GUID here. The server sibling uses 43111. Description and
 * icons keep BaseCategory defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusEthernetClientCategory : BaseCategory
    {
        private const string CategoryId = "{00ef4a62-64a1-4687-81f0-cfdde618f496}";
        private const int CATEGORY_ID = 43112;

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
                return Strings.DeviceCategories_ModbusEthernetClient;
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
