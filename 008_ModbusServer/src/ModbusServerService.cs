/*
 * Reads and writes the Modbus mapping entries stored under a Modbus server object in the primary
 * project, converting between ModbusMapping values and ModbusServerMappingBinding device bindings
 * through DeviceAdapter. Each public method builds its own adapter and registers only the binding
 * types it needs, and that choice decides what LoadDevices returns. When no primary project is
 * open, AddMappings does nothing and GetMappings yields nothing. GetDeviceAdapter lets callers
 * build an adapter for any mix of the four binding types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using Modbus.Server.Bindings;

namespace Modbus.Server
{
    [TypeGuid("{9ed97764-34f6-4b1d-ad80-f1c1dbbb2175}")]
    [SystemInterface("Modbus.Server.IModbusServerService")]
    public class ModbusServerService : IModbusServerService
    {
        /// <summary>
        /// Writes the given entries under the server. An empty collection instead clears the
        /// server's mapping parameters and saves the server binding itself again.
        /// </summary>
        public void AddMappings(Guid modbusServerId, ICollection<ModbusMapping> mapping)
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                var handle = project.Handle;

                var deviceAdapterServerBinding = new DeviceAdapter();
                // Only the server binding type is registered for this first load, so this lookup
                // by object id considers only ModbusServerBinding.
                deviceAdapterServerBinding.AddDeviceBindType(typeof(ModbusServerBinding));

                var serverBinding = deviceAdapterServerBinding.LoadDevices(handle, modbusServerId).FirstOrDefault();
                var parentMetaObject = serverBinding.MetaObject;

                var typeMappingBinding = typeof(ModbusServerMappingBinding);

                // The mapping type is added afterwards so that the same adapter can save new
                // mapping bindings or clean the existing ones.
                deviceAdapterServerBinding.AddDeviceBindType(typeMappingBinding);

                if (mapping.Count > 0)
                {
                    var mappingList = new List<IDeviceBinding>();
                    foreach (var item in mapping)
                    {
                        // Each new binding is attached to the server's meta object as its parent.
                        mappingList.Add(CreateModbusServerMappingVariable(item, parentMetaObject));
                    }

                    deviceAdapterServerBinding.SaveDevices(mappingList);
                }
                else
                {
                    _ = parentMetaObject.Object;
                    deviceAdapterServerBinding.CleanParametersList(typeMappingBinding, parentMetaObject);
                    deviceAdapterServerBinding.SaveDevice(serverBinding);
                }
            }
        }

        /// <summary>
        /// Lazy iterator, so nothing is loaded until enumeration starts. With no primary project it
        /// yields nothing. When no binding is found for the id, it yields a single null element, so
        /// callers must handle null entries.
        /// </summary>
        public IEnumerable<ModbusMapping> GetMappings(Guid modbusServerId)
        {
            var project = SystemInstances.Engine.Projects.PrimaryProject;
            if (project != null)
            {
                var handle = project.Handle;

                var deviceAdapterServerBinding = new DeviceAdapter();
                deviceAdapterServerBinding.AddDeviceBindType(typeof(ModbusServerMappingBinding));
                var serverBinding = deviceAdapterServerBinding.LoadDevices(handle, modbusServerId).FirstOrDefault();

                if (serverBinding != null)
                {
                    var metaObject = serverBinding.MetaObject;
                    // Loads the bindings stored under the found object's meta object, and each one
                    // is converted below field by field.
                    var mappings = deviceAdapterServerBinding.LoadDevices(metaObject);

                    foreach (var item in mappings)
                    {
                        var mapping = item as ModbusServerMappingBinding;

                        var modbusMapping = new ModbusMapping();
                        modbusMapping.ModbusDataType = mapping.DataType;
                        modbusMapping.Index = mapping.Index;
                        modbusMapping.MappingVariable = mapping.MappingVariable;
                        modbusMapping.StartAddress = mapping.DataStartAddress;
                        modbusMapping.VarName = mapping.ValueVariable;
                        modbusMapping.AbsoluteAddress = mapping.AbsoluteAddress;
                        modbusMapping.Size = mapping.DataSize;

                        yield return modbusMapping;
                    }
                }
                else
                {
                    yield return null;
                }
            }
        }

        /// <summary>
        /// All flags default to false, so a call with no arguments returns an adapter with no
        /// binding types registered.
        /// </summary>
        public DeviceAdapter GetDeviceAdapter(bool includeServerBinding = false, bool includeServerMappingBinding = false, bool includeSlaveBinding = false, bool includeSlaveMappingBinding = false)
        {
            var deviceAdapter = new DeviceAdapter();
            if (includeServerBinding)
            {
                deviceAdapter.AddDeviceBindType(typeof(ModbusServerBinding));
            }
            if (includeServerMappingBinding)
            {
                deviceAdapter.AddDeviceBindType(typeof(ModbusServerMappingBinding));
            }
            if (includeSlaveBinding)
            {
                deviceAdapter.AddDeviceBindType(typeof(ModbusSlaveBinding));
            }
            if (includeSlaveMappingBinding)
            {
                deviceAdapter.AddDeviceBindType(typeof(ModbusSlaveMappingBinding));
            }

            return deviceAdapter;
        }

        /// <summary>
        /// Copies five fields from the ModbusMapping. MappingVariable and AbsoluteAddress, which
        /// GetMappings reads back, are not set here.
        /// </summary>
        private static ModbusServerMappingBinding CreateModbusServerMappingVariable(ModbusMapping mapping, IMetaObject metaObject)
        {
            var mappingVariable = new ModbusServerMappingBinding();
            mappingVariable.SetDeviceBinding(metaObject);
            mappingVariable.Index = mapping.Index;
            mappingVariable.ValueVariable = mapping.VarName;
            mappingVariable.DataType = mapping.ModbusDataType;
            mappingVariable.DataStartAddress = mapping.StartAddress;
            mappingVariable.DataSize = mapping.Size;

            return mappingVariable;
        }
    }
}
