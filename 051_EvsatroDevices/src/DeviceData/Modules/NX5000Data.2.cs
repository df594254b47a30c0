namespace Evsatro.Devices.DeviceData.Modules
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.Serialization;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Devices.Redundancy;
    using Evsatro.Devices.Verification;
    using Evsatro.Utilities;
    using Evsatro.Utilities.Verification;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// NX5000 communication Module
    /// </summary>
    [System.Serializable]
    public class NX5000Data : ModuleDataBase, IVerifiableOnCompilation, IHasRedundancyOptions
    {
        /// <summary>
        /// Eth0 connector module type
        /// </summary>
        public const int Eth0ConnectorModuleType = 60000;

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5000Data"/> class.
        /// </summary>
        public NX5000Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5000Data"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public NX5000Data(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the redundancy options of the device.
        /// </summary>
        public IEnumerable<RedundancyOptionsDevice> RedundancyOptionsDevice
        {
            get
            {
                // Yields one entry per Ethernet connector of module type Eth0ConnectorModuleType.
                // The sequence is lazy, so the connectors are read again on every enumeration.
                foreach (IExplicitConnector ethernetConnector in this.GetEthernetConnectors())
                {
                    IParameter ipAddress;
                    // The value of connector parameter 1 becomes the first argument of each
                    // redundancy option. The device name, object GUID and connector are passed
                    // alongside it.
                    ipAddress = Configurations.Helpers.ParameterHelper.GetConnectorParameter(1, ethernetConnector);
                    yield return new RedundancyOptionsDevice(ipAddress.Value, this.DeviceName, this.MetaObject.ObjectGuid, ethernetConnector);
                }
            }
        }

        /// <summary>
        /// Gets or sets the offset address for the NX5000 user commands.
        /// </summary>
        public string UserCommandsOffset
        {
            get
            {
                // Reads parameter 0x80000008 from the device object. The getter returns null when
                // that parameter is not found.
                IParameter userCommandsOffset = ParameterHelper.GetParameter(0x80000008, (IDeviceObject)this.DeviceObject);
                if (userCommandsOffset != null)
                {
                    return userCommandsOffset.Value;
                }

                return null;
            }

            set
            {
                // The setter looks the parameter up on ChildConnector, not on the device object.
                // When it is absent, the assigned value is ignored without any error.
                IParameter userCommandsParameter = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x80000008, this.ChildConnector);
                if (userCommandsParameter != null)
                {
                    userCommandsParameter.Value = value;
                }
            }
        }

        /// <summary>
        /// Set the variable in the nx5000 module to be fast diag
        /// </summary>
        /// <param name="value">The <see cref="IecVariable"/> to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetFastDiag(IecVariable value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                // Only connector 1 is changed, and every other connector is skipped. The same
                // filter is used by every static helper in this class.
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameter = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x2000002, connector);
                    if (parameter != null)
                    {
                        // Automatic addressing is switched off first so that the explicit address
                        // assigned next is kept.
                        parameter.IoMapping.AutomaticIecAddress = false;
                        // The address is written as an input word, so an Address of 12 gives
                        // "%IW12". InvariantCulture keeps the number free of culture-specific
                        // formatting.
                        parameter.IoMapping.IecAddress = string.Format(CultureInfo.InvariantCulture, "%IW{0}", value.Address.ToString(CultureInfo.InvariantCulture));
                    }
                }
            }
        }

        /// <summary>
        /// Get the size of the variable in the nx5000 module to be fast diag
        /// </summary>
        /// <param name="meta">The meta object of this device</param>
        /// <returns>The size in bits</returns>
        public static int GetSizeInBitsFastDiag(IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameter = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x2000002, connector);
                    if (parameter != null)
                    {
                        // Returns the bit size of parameter 0x2000002 on connector 1. It returns 0
                        // when there is no connector 1 or no such parameter.
                        return Convert.ToInt32(parameter.GetBitSize());
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Set the variable in the nx5000 module to be user cmd
        /// </summary>
        /// <param name="value">The <see cref="IecVariable"/> to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetUserCmd(IecVariable value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    // The output and input parameters are derived from one variable. The output
                    // gets value, and the input gets value + 1, as defined by IecVariable's
                    // addition.
                    IParameter6 parameterDataOut = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000002, connector);
                    IParameter6 parameterDataIn = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000003, connector);
                    if (parameterDataOut != null)
                    {
                        // Each parameter is set independently, so a missing output parameter does
                        // not stop the input parameter from being mapped.
                        parameterDataOut.IoMapping.AutomaticIecAddress = false;
                        parameterDataOut.IoMapping.IecAddress = value.ToString();
                    }

                    if (parameterDataIn != null)
                    {
                        parameterDataIn.IoMapping.AutomaticIecAddress = false;
                        parameterDataIn.IoMapping.IecAddress = (value + 1).ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Set the variable in the nx5000 module to be diagnostic
        /// </summary>
        /// <param name="diag">The <see cref="IecVariable"/> to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetDiagAddress(IecVariableRange diag, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameterDiag = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x80000002, connector);
                    if (parameterDiag != null)
                    {
                        // Only the start address of the range is stored, as an invariant-culture
                        // number. The length of the range is not written anywhere.
                        parameterDiag.Value = diag.Start.Address.ToString(CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Get the size of the variable in the nx5000 module to be user cmd
        /// </summary>
        /// <param name="meta">The meta object of this device</param>
        /// <returns>The size in bits</returns>
        public static int GetSizeInBitsUserCmd(IMetaObject meta)
        {
            // The result is the output bit size plus the input bit size. A missing parameter
            // contributes 0, so with only the output present at 16 bits the result is 16.
            int sizeInBits = 0;

            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameterDataOut = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000002, connector);
                    IParameter6 parameterDataIn = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000003, connector);
                    if (parameterDataOut != null)
                    {
                        sizeInBits = Convert.ToInt32(parameterDataOut.GetBitSize());
                    }

                    if (parameterDataIn != null)
                    {
                        sizeInBits += Convert.ToInt32(parameterDataIn.GetBitSize());
                    }

                    // No need to continue, since this device has wont have more than one child
                    return sizeInBits;
                }
            }

            // Reached only when the device has no connector 1.
            return 0;
        }

        /// <summary>
        /// Set the offset address for the NX5000 user commands.
        /// </summary>
        /// <param name="value">The offset to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetUserCmdAddrOffset(string value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    // The string is written unchanged with no parsing or range check. Nothing
                    // happens if parameter 0x80000008 is missing.
                    IParameter6 offsetUserCmd = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x80000008, connector);
                    if (offsetUserCmd != null)
                    {
                        offsetUserCmd.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Set the offset address for the NX5000 fast diag.
        /// </summary>
        /// <param name="value">The offset to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetFastDiagOffset(string value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    // Same rule for parameter 0x8000000B: the raw string is stored, and a missing
                    // parameter is skipped.
                    IParameter6 offsetFastiag = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x8000000B, connector);
                    if (offsetFastiag != null)
                    {
                        offsetFastiag.Value = value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the connectors associated (and configured) with the NX5000 module.
        /// </summary>
        /// <returns>The explicit connectors associated (and configured) with the NX5000 module.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "It's better this way")]
        public IEnumerable<IExplicitConnector> GetEthernetConnectors()
        {
            // Only connectors of module type 60000 are returned.
            return ParameterHelper.GetExplicitConnectors(this.DeviceObject, Eth0ConnectorModuleType);
        }

        /// <summary>
        /// Verifies a NX5000Data module.
        /// </summary>
        /// <param name="verifier">The responsible for triggering verification.</param>
        /// <param name="afterCompile">Specifies whether verification is happening after compilation.</param>
        public override void Verify(IVerifier verifier, bool afterCompile)
        {
            base.Verify(verifier, afterCompile);

            // The Ethernet checks run only in the pre-compile pass. After compilation, only the
            // base verification is performed.
            if (afterCompile)
            {
                return;
            }

            EthernetHelper.ValidateEthernetConnectors(this.DeviceObject, verifier);
        }
    }
}
