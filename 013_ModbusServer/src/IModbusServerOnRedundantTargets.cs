using _3S.ElreVia.Core.Objects;

namespace Modbus.Server
{
  /// <summary>
  /// Tells the Modbus server whether a PLC is a redundant target (048's ModbusServerOnRedundantTarget).
  /// </summary>
  public interface IModbusServerOnRedundantTargets
  {
    bool IsRedundantTarget(IMetaObjectStub plcStub);
  }
}
