/*
 * Defines the Modbus serial category, number 43120, as a child of ModbusCategory (43100). Its
 * CategoryId is in turn the parent of the slave (43121) and master (43122) categories, and
 * construction registers the instance with DeviceCategories.
 */
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.DeviceObject;
using System;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Plugin.Categories
{
    [TypeGuid(CategoryId)]
    public class ModbusSerialCategory : BaseCategory
    {
        private const string CategoryId = "{7c60ece4-ffde-4aec-8b4f-079640af36e5}";
        private const int CATEGORY_ID = 43120;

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
                return Strings.DeviceCategories_ModbusSerial;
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
