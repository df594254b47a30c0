/*
 * Declares the Modbus serial slave category, number 43121. Its parent id equals the TypeGuid of
 * ModbusSerialCategory, which places it beneath that category beside the master category.
 */
#region namespaces

using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

#endregion

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{64a51638-e75a-4dfe-930a-474c40191806}")]
    public class ModbusSerialSlaveCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{7c60ece4-ffde-4aec-8b4f-079640af36e5}");

        public override int Category => 43121;

        public override string Name => Strings.DeviceCategories_ModbusSerialSlave;

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
