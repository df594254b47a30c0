/*
 * Models an Ethernet Modbus client device, reporting IsSerial as false to ModbusDataBase. Variable
 * declarations come from the device's own connector whose module type equals its identification
 * type. Verification runs only before compilation. It first runs the shared Modbus checks, then
 * walks every sub-object and validates the address parameter on each matching child connector.
 * Each invalid address is reported as an error on this device.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Xml.Serialization;
using _3S.ElreVia.Core.Exceptions;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.Core.SystemInstances;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.Utilities;
using _3S.ElreVia.VarDeclObject;
using CodeBase.Extensions;
using CodeBase.Helper;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Devices.DeviceData.EnumCollections;
using Evsatro.Languages;
using Evsatro.Utilities;
using Evsatro.Utilities.Verification;

namespace Evsatro.Devices.DeviceData.Modules.Modbus
{
    /// <summary>
    /// The Modbus/Ethernet/Client device.
    /// </summary>
    [Serializable]
    public class ModbusTcpClientData : ModbusDataBase
    {
        #region Constructor

        /// <summary>
        /// All three constructors pass the same string to the base, so every instance is alike
        /// whichever way it is built.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData()
            : base("1026 F002")
        {
        }

        /// <summary>
        /// Also forwards the id and the owning configuration.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData(Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration, "1026 F002")
        {
        }

        /// <summary>
        /// Wraps an existing device object instead of an id and configuration.
        /// </summary>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1126:PrefixCallsCorrectly", Justification = "TODO: Fix and remove this when possible.")]
        public ModbusTcpClientData(IDeviceObject device)
            : base(device, "1026 F002")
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

        #region Variable Generation

        /// <summary>
        /// Gets the list of variables to generate.
        /// </summary>
        /// <returns>The list of variables to generate.</returns>
        public override IVarDeclaration GetVarDeclaration()
        {
            var parentDevice = this.DeviceObject;
            // The device's own identification type serves as the connector module type when
            // looking up the connector handed to the base overload.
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
            // After a compile all checks are skipped, so these errors can only appear in the
            // pre-compile pass.
            if (afterCompile)
            {
                return;
            }

            // The shared Modbus checks run first, and the address check follows; both report to
            // the same verifier.
            VerifyModbusData(verifier, this);
            this.VerifyModbusDevices(verifier);
        }

        /// <summary>
        /// Checkes the server devices Slave node to be correct IP address.
        /// </summary>
        /// <param name="verifier">The verifier of the verification engine.</param>
        private void VerifyModbusDevices(IVerifier verifier)
        {
            var parentDevice = this.DeviceObject;
            // The project handle is needed to open each sub-object for reading.
            int projectHandle = parentDevice.MetaObject.ProjectHandle;

            foreach (var guid in parentDevice.MetaObject.SubObjectGuids)
            {
                // Each sub-object guid is opened for reading through the object manager and
                // treated as a device.
                var subDevice = ObjectMgr.GetObjectToRead(projectHandle, guid).Object as IDeviceObject;
                foreach (IConnector connector in subDevice.Connectors)
                {
                    // A connector is checked only if it matches all three: module type 0xA868,
                    // interface Nexto.MB_CLIENT and the child role.
                    if (connector.ModuleType != 0xA868
                        || connector.Interface != "Nexto.MB_CLIENT"
                        || connector.ConnectorRole != ConnectorRole.Child)
                    {
                        continue;
                    }

                    // Reads the connector parameter with id 3, which is the value validated as an
                    // IP address below.
                    var nodeAddressParameter = ParameterHelper.GetConnectorParameter(3, connector);

                    ErrorMessage errMsg;
                    IPAddress ipAddresss;
                    // The visible name is passed so the returned message can name the field. The
                    // parsed address itself is not used.
                    if (!NetworkHelper.CheckValidIPAddress(nodeAddressParameter.Value, nodeAddressParameter.VisibleName, out ipAddresss, out errMsg))
                    {
                        // The error is filed under this client's guid, not the sub-device's. The
                        // loops go on, so every invalid address gets its own error.
                        verifier.NotifyError(parentDevice.MetaObject.ObjectGuid, errMsg.FullMessage);
                    }
                }
            }
        }

        #endregion
    }
}
