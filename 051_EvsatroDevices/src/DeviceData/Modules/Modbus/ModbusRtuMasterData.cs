using System;
using System.Xml.Serialization;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.VarDeclObject;
using Evsatro.DiagramEditor;
using Evsatro.DiagramEditor.Verifications;
using Evsatro.Devices.Configurations;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.Verification;
using Evsatro.Utilities.IecVar;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// Class that represents a Modbus RTU Master connection.
    /// </summary>
    [Serializable]
    public class ModbusRtuMasterData : ModbusDataBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuMasterData"/> class.
        /// </summary>
        public ModbusRtuMasterData()
            : base("1026 F004")
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuMasterData"/> class.
        /// </summary>
        /// <param name="uniqueId">Unique Id.</param>
        /// <param name="configuration">Configuration DeviceData.</param>
        public ModbusRtuMasterData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, "1026 F004")
        {
            // Empty Code.
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRtuMasterData"/> class.
        /// </summary>
        /// <param name="device">The DeviceObject.</param>
        public ModbusRtuMasterData(IDeviceObject device)
            : base(device, "1026 F004")
        {
        }

        /// <summary>
        /// Gets a value indicating whether it is serial.
        /// </summary>
        [XmlIgnore]
        protected override bool IsSerial => true;

        /// <summary>
        /// Gets the variable declaration.
        /// </summary>
        /// <returns>The var declaration.</returns>
        public override IVarDeclaration GetVarDeclaration()
        {
            var dev = this.DeviceObject;
            // Picks the connector matching the device's own type, so the declaration is built from
            // that connector rather than the first one.
            var connector = ParameterHelper.GetConnector(dev, dev.DeviceIdentification.Type);
            return base.GetVarDeclaration(connector);
        }

        /// <summary>
        /// Verifies the modbus controller.
        /// </summary>
        /// <param name="verifier">Verification interface that contains all the information.</param>
        /// <param name="afterCompile">Indicates input state.</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // After compilation nothing is checked. The Modbus data checks run only before
            // compiling.
            if (afterCompile)
            {
                return;
            }

            this.VerifyModbusData(verifier, this);
        }
    }
}
