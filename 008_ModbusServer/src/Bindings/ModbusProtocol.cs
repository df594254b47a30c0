/*
 * Lists the two connection modes a Modbus server binding can use.
 */
using CodeBase.Mappings;
using CodeBase.Mappings.Verifiers;

namespace Modbus.Server.Bindings
{
    public enum ModbusProtocol
    {
        Tcp, RtuOverTcp
    }
}
