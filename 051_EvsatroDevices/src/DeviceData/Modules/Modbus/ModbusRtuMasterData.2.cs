using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Exceptions;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.VarDeclObject;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.EnumCollections;
using Evsatro.Languages;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// Class for the Modbus/Serial Line/Master device.
    /// </summary>
    [Serializable]
    public class ModbusRtuMasterData : ModbusDataBase
    {
        #region Constructor

        /// <summary>
        /// The identification string passed to the base ties this class to the serial master
        /// device; the three constructors must pass the same value.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusRtuMasterData()
            : base("1026 F004")
        {
        }

        /// <summary>
        /// Creates the data for a new device inside the given configuration, with the same
        /// identification string as the other constructors.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusRtuMasterData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, "1026 F004")
        {
        }

        /// <summary>
        /// Wraps an existing device object, with the same identification string as the other
        /// constructors.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusRtuMasterData(IDeviceObject device)
            : base(device, "1026 F004")
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a flag indicating whether the module uses a serial connector or an Ethernet one.
        /// </summary>
        [XmlIgnore]
        protected override bool IsSerial => true;

        #endregion

        #region Variable Generation

        /// <summary>
        /// Gets the list of variables to generate.
        /// </summary>
        /// <returns>The list of variables to generate.</returns>
        public override IVarDeclaration GetVarDeclaration()
        {
            // The connector is looked up by the device's own type, so the variables are built from
            // the device's own connector.
            var parentDevice = this.DeviceObject;
            IConnector parentConnector = ParameterHelper.GetConnector(parentDevice, parentDevice.DeviceIdentification.Type);

            return this.GetVarDeclaration(parentConnector);
        }
        #endregion

        #region Verifiable

        /// <summary>
        /// Verifies that the device has a valid configuration.
        /// </summary>
        /// <param name="verifier">The verifier of the verification engine.</param>
        /// <param name="afterCompile">Indicates if it's called after a compilation.</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            // Only the pre-compile pass checks the settings; after a compile the same errors would
            // be reported twice.
            if (afterCompile)
            {
                return;
            }

            // Only the common Modbus checks apply here; the serial master has no per-node address
            // check like the TCP client.
            VerifyModbusData(verifier, this);
        }
        #endregion
    }
}
