namespace Evsatro.Devices.DeviceData.Modules
{
    using System;
    using System.Globalization;
    using System.Xml.Serialization;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.Core.Objects;
    using Evsatro.Devices.Configurations.Helpers;
    using Evsatro.Devices.DeviceData.DevicesBase;
    using Evsatro.Utilities;
    using Evsatro.Utilities.IecVar;

    /// <summary>
    /// NX5001 communication Module.
    /// </summary>
    [System.Serializable]
    public class NX5001Data : ModuleDataBase, IProfibusDevice
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NX5001Data"/> class.
        /// </summary>
        public NX5001Data()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NX5001Data"/> class.
        /// </summary>
        /// <param name="uniqueId">The meta object identification value.</param>
        /// <param name="configuration">The current configuration that this object will be associated to.</param>
        public NX5001Data(System.Guid uniqueId, Configuration configuration)
            : base(uniqueId, configuration)
        {
        }

        /// <summary>
        /// Gets the value of the diag info size in bytes.
        /// </summary>
        [XmlIgnore]
        public override int DiagInfoSize
        {
            get
            {
                // PROFIBUS masters use the base diagnostic size. All other category sets take the
                // internal diagnostics size from ProfibusHelper.
                if (ProfibusHelper.IsProfibusMaster(this.DeviceObject.DeviceInfo.Categories))
                {
                    return base.DiagInfoSize;
                }

                return ProfibusHelper.GetInternalDiagnosticsSize(this.DeviceObject);
            }
        }

        /// <summary>
        /// Gets the value of the user comand.
        /// </summary>
        public IecVariable UserCommand
        {
            get
            {
                // Looks up parameter 0x1000002 with the extra argument 40065. Its mapped IEC
                // address becomes the user command.
                IParameter parameter = ParameterHelper.GetParameter(0x1000002, (IDeviceObject)this.DeviceObject, 40065);
                if (parameter != null)
                {
                    return new IecVariable(parameter.IoMapping.IecAddress);
                }

                // When the parameter is not found, the default "%QB1" is returned instead of null,
                // so callers always get a variable.
                return new IecVariable("%QB1");
            }
        }

        /// <summary>
        /// Set the variable in the nx5001 module to be user cmd
        /// </summary>
        /// <param name="value">The <see cref="IecVariable"/> to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetUserCmd(IecVariable value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1) // Since this device has only one child
                {
                    // The output gets value and the input gets value + 1. Both have automatic
                    // addressing turned off so the explicit addresses are kept.
                    IParameter6 parameterDataOut = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000002, connector);
                    IParameter6 parameterDataIn = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000003, connector);
                    if (parameterDataOut != null)
                    {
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
        /// Get the size of the variable in the nx5001 module to be user cmd
        /// </summary>
        /// <param name="meta">The meta object of this device</param>
        /// <returns>The size in bits</returns>
        public static int GetSizeInBitsUserCmd(IMetaObject meta)
        {
            int sizeInBits = 0;

            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameterDataOut = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000002, connector);
                    IParameter6 parameterDataIn = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x1000003, connector);
                    if (parameterDataOut != null)
                    {
                        // The output bit size is added to the input bit size, and a missing
                        // parameter counts as 0. The method returns at connector 1, or 0 if there
                        // is none.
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

            return 0;
        }

        /// <summary>
        /// Set the variable in the nx5001 module to be fast diag
        /// </summary>
        /// <param name="value">The <see cref="IecVariable"/> to be set</param>
        /// <param name="meta">The meta object of this device</param>
        public static void SetFastDiag(IecVariable value, IMetaObject meta)
        {
            foreach (IConnector connector in (meta.Object as IDeviceObject).Connectors)
            {
                if (connector.ConnectorId == 1)     // Since this device has only one child
                {
                    IParameter6 parameter = Configurations.Helpers.ParameterHelper.GetConnectorParameter(0x2000002, connector);
                    if (parameter != null)
                    {
                        parameter.IoMapping.AutomaticIecAddress = false;
                        // The address is taken directly from value.ToString(), with no "%IW"
                        // prefix being built here.
                        parameter.IoMapping.IecAddress = value.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Get the size of the variable in the nx5001 module to be fast diag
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
                        // Returns the bit size of parameter 0x2000002 on connector 1, or 0 when
                        // either is missing.
                        return Convert.ToInt32(parameter.GetBitSize());
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Set the diag address of the device.
        /// </summary>
        /// <param name="diag">The diag address to be set</param>
        /// <param name="device">The device parameter</param>
        public static void SetDiagAddressSlave(IecVariableRange diag, IDeviceObject device)
        {
            // A null device is ignored, and no Editor is created.
            if (device == null)
            {
                return;
            }

            // All writes go through this Editor and are persisted by Save(true) after the loop.
            // Save runs even when no connector 1 matched.
            Editor editor = new Editor(device.MetaObject);
            foreach (IConnector connector in device.Connectors)
            {
                if (connector.ConnectorId.Equals(1))    // Since this device has only one child
                {
                    // Slave devices store the diagnostic start address in parameter 0x80000005.
                    // SetDiagAddress uses 0x80000002 instead.
                    IParameter6 param = ParameterHelper.GetConnectorParameter(0x80000005, connector);
                    if (param != null)
                    {
                        ParameterHelper.SetParameter(diag.Start.Address.ToString(CultureInfo.InvariantCulture), editor, param);
                    }
                }
            }

            editor.Save(true);
        }

        /// <summary>
        /// Set the diag address of the device.
        /// </summary>
        /// <param name="diag">The diag address to be set</param>
        /// <param name="device">The device parameter</param>
        public static void SetDiagAddress(IecVariableRange diag, IDeviceObject device)
        {
            if (device == null)
            {
                return;
            }

            Editor editor = new Editor(device.MetaObject);
            foreach (IConnector connector in device.Connectors)
            {
                if (connector.ConnectorId.Equals(1))    // Since this device has only one child
                {
                    IParameter6 param = ParameterHelper.GetConnectorParameter(0x80000002, connector);
                    if (param != null)
                    {
                        // Only the start address of the range is stored, formatted with the
                        // invariant culture.
                        ParameterHelper.SetParameter(diag.Start.Address.ToString(CultureInfo.InvariantCulture), editor, param);
                    }
                }
            }

            editor.Save(true);
        }
    }
}
