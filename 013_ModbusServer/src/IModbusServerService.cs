using System.Collections.Generic;
using CodeBase.DeviceBinding;
using Modbus.Server;

namespace Modbus.Server
{
  /// <summary>
  /// Interface that generalizes methods to manage modbus server mapping and retrieve its DeviceAdapter.
  /// </summary>
  public interface IModbusServerService
  {
    /// <summary>
    /// Add the mapping to a Modbus server device binding.
    /// </summary>
    /// <param name="modbusServerId">
    /// The Modbus server device binding identifier.
    /// </param>
    /// <param name="mapping">
    /// The mapping to be add.
    /// </param>
    void AddMappings(System.Guid modbusServerId, ICollection<ModbusMapping> mapping);

    /// <summary>
    /// Get all the mapping from a Modbus server device binding.
    /// </summary>
    /// <param name="modbusServerId">
    /// The Modbus server device binding identifier.
    /// </param>
    /// <returns>
    /// The list of mappings of the informed device binding.
    /// </returns>
    IEnumerable<ModbusMapping> GetMappings(System.Guid modbusServerId);

    /// <summary>
    /// Gets in one call all the three device bindings from the current active device binding session.
    /// </summary>
    /// <param name="includeServerBinding">
    /// Pass true to server binding be included in the DeviceAdapter.
    /// </param>
    /// <param name="includeServerMappingBinding">
    /// Pass true to server mapping binding be included in the DeviceAdapter.
    /// </param>
    /// <param name="includeSlaveBinding">
    /// Pass true to slave binding be included in the DeviceAdapter.
    /// </param>
    /// <param name="includeSlaveMappingBinding">
    /// Pass true to slave mapping binding be included in the DeviceAdapter.
    /// </param>
    /// <returns>
    /// The DeviceAdapter containing the bindings of all related devices that were set with true by the developer.
    /// </returns>
    DeviceAdapter GetDeviceAdapter(bool includeServerBinding = false,
     bool includeServerMappingBinding = false,
     bool includeSlaveBinding = false, bool includeSlaveMappingBinding = false);

  }
}
