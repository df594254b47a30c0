/*
 * Defines the Modbus interface category, number 43611, with a name from the Strings resources,
 * attached to a parent category that is identified only by the GUID below.
 */
using System;
using _3S.ElreVia.Core.Components;
using Evsatro.Resources;

namespace Evsatro.DiagramEditor.Categories
{
    [TypeGuid("{65599642-65b8-4c56-89d0-459406a95f44}")]
    public class ModBusInterfaceCategory : BaseCategory
    {
        private static readonly Guid ParentCategoryId = new Guid("{7c60ece4-ffde-4aec-8b4f-079640af36e5}");

        public override int Category
        {
            get { return 43611; }
        }

        public override string Name
        {
            get { return Strings.DeviceCategories_ModbusInterface; }
        }

        public override Guid ParentDeviceCategory
        {
            get { return ParentCategoryId; }
        }
    }
}
