/*
 * Models an Ethernet Modbus server device. It only chooses the fixed string passed to
 * ModbusDataBase and reports IsSerial as false. All other behaviour is inherited.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Exceptions;
using _3S.ElreVia.DeviceObject;
using Evsatro.Languages;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.EnumCollections;
using Evsatro.Devices.DeviceData.ModuleTypes;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// Class for the Modbus/Ethernet/Server device.
    /// </summary>
    [Serializable]
    public class ModbusTcpServerData : ModbusDataBase
    {
        #region Constructor

        /// <summary>
        /// All three constructors pass the same string to the base, so every instance is alike
        /// however it is created.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpServerData()
            : base("1026 F001")
        {
        }

        /// <summary>
        /// Also forwards the id and the owning configuration.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpServerData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, "1026 F001")
        {
        }

        /// <summary>
        /// Wraps an existing device object instead of an id and configuration.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpServerData(IDeviceObject device)
            : base(device, "1026 F001")
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a flag indicating whether the module uses a serial connector or an Ethernet one.
        /// </summary>
        [XmlIgnore]
        protected override bool IsSerial => false;
        #endregion
    }
}
