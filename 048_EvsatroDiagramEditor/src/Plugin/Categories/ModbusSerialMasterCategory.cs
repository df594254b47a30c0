/*
 * Defines the Modbus serial master category, number 43122, under ModbusSerialCategory (43120),
 * whose CategoryId equals the parent GUID here. The slave sibling uses 43121. Description and
 * icons keep BaseCategory defaults, and construction registers it with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusSerialMasterCategory : BaseCategory
    {
        private const string CategoryId = "{504cfa8f-2924-4e12-bff3-f825833c8696}";
        private const int CATEGORY_ID = 43122;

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
                return Strings.DeviceCategories_ModbusSerialMaster;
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
