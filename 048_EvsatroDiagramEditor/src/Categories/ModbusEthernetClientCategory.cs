/*
 * Defines the Modbus Ethernet client category, number 43112, with a name from the Strings
 * resources, as a child of the Modbus Ethernet category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{00ef4a62-64a1-4687-81f0-cfdde618f496}")]
    public class ModbusEthernetClientCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of ModbusEthernetCategory; the server category names the same
        /// parent.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{b2ba3f7a-2553-4aed-af99-15858f77686e}");

        public override int Category
        {
            get { return 43112; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ModbusEthernetClient; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
