/*
 * Defines the Modbus Ethernet category, number 43110, as a child of ModbusCategory (43100). Its
 * CategoryId is in turn the parent of the server (43111) and client (43112) categories, and
 * construction registers the instance with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusEthernetCategory : BaseCategory
    {
        private const string CategoryId = "{b2ba3f7a-2553-4aed-af99-15858f77686e}";
        private const int CATEGORY_ID = 43110;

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
                return Strings.DeviceCategories_ModbusEthernet;
            }
        }
        /// <summary>
        /// Returns the static GUID declared at the end of the class, which equals ModbusCategory's
        /// CategoryId.
        /// </summary>
        public override Guid ParentDeviceCategory
        {
            get
            {
                return ParentCategoryId;
            }
        }

        //Identifier of the parent category.
        private static readonly Guid ParentCategoryId = new Guid("{cdc17ced-1950-4cc6-8422-b7f8a40518a7}");
    }

}
