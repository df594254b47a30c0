using _3S.ElreVia.Core.Objects;

namespace Modbus.Server
{
    /// <summary>
    /// Tells whether a Modbus server device accepts binding control (the Modbus device settings
    /// ask it through AP; 048's ModbusBindingControlProvider answers it).
    /// </summary>
    public interface IModbusBindingControlProvider
    {
        bool IsModbusBindingControlAcceptedByDevice(IMetaObjectStub deviceStub);
    }
}
