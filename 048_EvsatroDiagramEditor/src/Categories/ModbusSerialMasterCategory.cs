/*
 * Declares the Modbus serial master category, number 43122. Its parent id equals the TypeGuid of
 * ModbusSerialCategory, which places it beneath that category beside the slave category.
 */
#region namespaces

using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{504cfa8f-2924-4e12-bff3-f825833c8696}")]
    public class ModbusSerialMasterCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{7c60ece4-ffde-4aec-8b4f-079640af36e5}");

        public override int Category => 43122;

        public override string Name => Strings.DeviceCategories_ModbusSerialMaster;

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
