/*
 * Defines the Modbus serial slave category, number 43121, under ModbusSerialCategory (43120),
 * whose CategoryId equals the parent GUID here. The master sibling uses 43122. Description and
 * icons keep BaseCategory defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusSerialSlaveCategory : BaseCategory
    {
        private const string CategoryId = "{64a51638-e75a-4dfe-930a-474c40191806}";
        private const int CATEGORY_ID = 43121;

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
                return Strings.DeviceCategories_ModbusSerialSlave;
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
        private static readonly Guid ParentCategoryId = new Guid("{7c60ece4-ffde-4aec-8b4f-079640af36e5}");
    }

}
