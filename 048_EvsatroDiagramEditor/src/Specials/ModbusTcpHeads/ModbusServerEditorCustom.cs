/*
 * Marks every Modbus server mapping in a project read-only whenever that project has the head
 * target working as fieldbus head; the server guid is not consulted.
 */
using System;

using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;

using Modbus.Server;

namespace Evsatro.DiagramEditor.Specials.ModbusTcpHeads
{
    [TypeGuid("{5b1e5a8d-239a-487e-b9b9-dd94b58ac76e}")]
    class ModbusServerEditorCustom : IModbusServerEditorCustom
    {
        public bool IsReadOnlyMapping(int projectHandle, Guid modbusServerGuid)
        {
            return Helper.HasModbusTcpHeadTargetWorkingAsFieldbusHead(projectHandle);
        }
    }
}
