using System;

namespace Modbus.Server
{
  /// <summary>
  /// Tells the Modbus server editor whether a server's mappings are read-only (048's ModbusServerEditorCustom).
  /// </summary>
  public interface IModbusServerEditorCustom
  {
    bool IsReadOnlyMapping(int projectHandle, Guid modbusServerGuid);
  }
}
