/*
 * Defines the Modbus Ethernet category, number 43110, under the Modbus category; its own TypeGuid
 * is the parent of the client and server categories.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{b2ba3f7a-2553-4aed-af99-15858f77686e}")]
    public class ModbusEthernetCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of ModbusCategory.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{cdc17ced-1950-4cc6-8422-b7f8a40518a7}");

        public override int Category
        {
            get { return 43110; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ModbusEthernet; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
