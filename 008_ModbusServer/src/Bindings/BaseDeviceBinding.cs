using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using CodeBase.Mappings;
using ImportExport.Attributes;

namespace Modbus.Server.Bindings
{
    /// <summary>
    /// Defines the basic Modbus device parameters.
    /// </summary>
    public class BaseDeviceBinding : IDeviceBinding, IModbusBaseDeviceBinding
    {
        /// <summary>
        /// These ids are the device parameter ids the three communication flags bind to. With
        /// IgnoreWhenNonExistent set, a device description that lacks them is still accepted.
        /// </summary>
        internal const long StartCommAtStartupParamId = 10;
        internal const long KeepCommOnPauseParamId = 11;
        internal const long KeepRunningOnFailParamId = 12;

        /// <summary>
        /// Creates the binding and its diagnostic variable.
        /// </summary>
        public BaseDeviceBinding()
        {
            // The diagnostic variable is created here because DiagnosticVariable reads and writes
            // through it, so it is never null.
            DiagnosticMappingVariable = new MappingVariable(false, false, false, false, false, false, true, false);
        }

        /// <summary>
        /// Gets the IEC association object for this binding.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Gets or sets the variable for diagnostic associated with this device or PLC.
        /// </summary>
        public string DiagnosticVariable
        {
            get { return DiagnosticMappingVariable.VariableName; }
            set { DiagnosticMappingVariable.VariableName = value; }
        }

        /// <summary>
        /// Gets the variable for diagnostic associated with this device or PLC.
        /// </summary>
        [ParameterBind(2147483670L)]
        [MappingVariableAccessProvider]
        public MappingVariable DiagnosticMappingVariable { get; private set; }

        /// <summary>
        /// Defines wether the communication with the external device is started when the target is started.
        /// </summary>
        [ParameterBind(StartCommAtStartupParamId, 1, IgnoreWhenNonExistent = true)]
        public bool StartCommAtStartup { get; set; }

        /// <summary>
        /// Defines wether the communication with the external device remains open when a pause occurs.
        /// </summary>
        [ParameterBind(KeepCommOnPauseParamId, 1, IgnoreWhenNonExistent = true)]
        public bool KeepCommOnPause { get; set; }

        /// <summary>
        /// Defines wether the communication with the external device remains open when a stop occurs.
        /// </summary>
        [ParameterBind(KeepRunningOnFailParamId, 1, IgnoreWhenNonExistent = true)]
        public bool KeepCommOnFail { get; set; }

        /// <summary>
        /// Composite property of StartCommAtStartup, KeepCommOnPause and KeepCommOnFail.
        /// </summary>
        [Exportable]
        public bool KeepRunningOnCpuStop
        {
            // True as soon as any one of the three flags is set. It is false only when all three
            // are false.
            get 
            {
                if (this.StartCommAtStartup == true ||
                    this.KeepCommOnPause == true ||
                    this.KeepCommOnFail == true)
                    return true;

                return false;
            }
            // Writes the same value to all three flags, so a mixed state read back as true becomes
            // all true.
            set
            {
                this.StartCommAtStartup = value;
                this.KeepCommOnPause = value;
                this.KeepCommOnFail = value;
            }
        }

        /// <summary>
        /// Sets the IEC association object for this binding.
        /// </summary>
        /// <param name="metaObject">The CDS object associated.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The mapping variable needs the same meta object to resolve the IEC variable.
            MetaObject = metaObject;
            DiagnosticMappingVariable.SetMetaObject(metaObject);
        }
    }
}
