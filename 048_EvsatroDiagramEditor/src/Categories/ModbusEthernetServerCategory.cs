/*
 * Defines the Modbus Ethernet server category, number 43111, with a name from the Strings
 * resources, as a child of the Modbus Ethernet category.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{d078cc2b-b239-42e0-b015-710a4ee4e03e}")]
    public class ModbusEthernetServerCategory : BaseCategory
    {
        /// <summary>
        /// This is the TypeGuid of ModbusEthernetCategory; the client category names the same
        /// parent.
        /// </summary>
        private static readonly Guid ParentCategoryId = new Guid("{b2ba3f7a-2553-4aed-af99-15858f77686e}");

        public override int Category
        {
            get { return 43111; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ModbusEthernetServer; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
