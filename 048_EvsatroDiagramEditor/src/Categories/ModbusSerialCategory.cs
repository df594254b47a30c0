/*
 * Declares the Modbus serial device category with number 43120 and a localized name. Its TypeGuid
 * is the parent id used by the serial master and slave categories, so both nest under it.
 */
#region namespaces

using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{7c60ece4-ffde-4aec-8b4f-079640af36e5}")]
    public class ModbusSerialCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{cdc17ced-1950-4cc6-8422-b7f8a40518a7}");

        public override int Category => 43120;

        public override string Name => Strings.DeviceCategories_ModbusSerial;

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
