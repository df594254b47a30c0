/*
 * Collects origin variables from the Modbus mapping entries of the primary project.
 * GetOriginVariables loads mapping bindings through a DeviceAdapter and turns each one into at
 * most two origin entries: one for its access name and one for its quality variable. The method is
 * an iterator, so the devices are loaded only when the caller enumerates the result.
 */
namespace Modbus.Client
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Bindings;
    using Protocols.Verifiers;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using CodeBase.DeviceBinding;

    /// <summary>
    /// Class responsible for recognizing Modbus-device variables.
    /// </summary> 
    [TypeGuid("{1D56DD33-BF2B-4bca-9E17-CED70452BAD1}")]
    [SystemInterface("Modbus.Client.VerifyOriginVariable")]
    public class VerifyOriginVariable : BaseVerifyOriginVariable
    {
        #region Fields

        /// <summary>
        /// Lista de tipos de dados Modbus permitidos.
        /// </summary>
        private readonly ModbusDataType[] originDataTypes;
        #endregion

        #region Public methods

        /// <summary>
        /// Método responsável por obter a lista de objetos do tipo Origin que pertencem a este plugin.
        /// </summary>
        /// <returns> Lista de objetos do tipo Origin do projeto.</returns>
        public override IEnumerable<OriginVariable> GetOriginVariables()
        {
            // Only these two mapping binding types are registered, so LoadDevices returns mappings
            // of these kinds only.
            DeviceAdapter deviceAdapter = new DeviceAdapter();
            deviceAdapter.AddDeviceBindType(typeof(ModbusClientDeviceMappingBinding));
            deviceAdapter.AddDeviceBindType(typeof(ModbusMasterDeviceMappingBinding));
            IProject project = SystemInstances.Engine.Projects.PrimaryProject;
            // With no active application the sequence ends empty and no devices are loaded.
            if (project.ActiveApplication != Guid.Empty)
            {
                int projectHandle = project.Handle;
                IEnumerable<IDeviceBinding> devices = deviceAdapter.LoadDevices(projectHandle, false, true);

                // One mapping can yield zero, one or two entries; a named mapping of an allowed
                // type that also has a quality variable yields two.
                foreach (var device in devices)
                {
                    BaseMappingBinding mappingBinding = device as BaseMappingBinding;
                    if (mappingBinding == null)
                    {
                        continue;
                    }

                    // Both conditions are required, so an empty access name skips the value entry
                    // even when the data type is allowed.
                    if (!string.IsNullOrEmpty(mappingBinding.AccessName) &&
                        this.originDataTypes.Contains(mappingBinding.DataType))
                    {
                        yield return CreateOriginVariable(mappingBinding, mappingBinding.AccessName, 10002L, 1);
                    }

                    // This check is independent of the one above, so a quality entry can be
                    // produced without a value entry.
                    if (!string.IsNullOrEmpty(mappingBinding.QualityVariable))
                    {
                        yield return CreateOriginVariable(mappingBinding, mappingBinding.QualityAccessName, 10002L, 5);
                    }
                }
            }
        }
        #endregion
    }
}
