namespace Evsatro.Devices.ModuleBindings.Modules
{
    using System.Diagnostics.CodeAnalysis;
    using _3S.ElreVia.Core.Objects;
    using CodeBase.DeviceBinding;
    using ImportExport.Attributes;
    using ShapeControllers.Modules;

    /// <summary>
    /// This is the NX5001 parameters.
    /// </summary>
    [DeviceBind(typeof(NX5001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX5001_Parameters", true, ExtraDataType = typeof(NX5001ExportExtraFields))]
    public class NX5001ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Gets or sets a value indicating whether network redundancy.
        /// </summary>
        [ParameterBind(0x80000006L, "Value")]
        [Exportable]
        public bool NetworkRedundancy { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether failure mode.
        /// </summary>
        [ParameterBind(0x80000007L, "Value")]
        [Exportable]
        public bool FailureMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether use specific diagnostics to slaves.
        /// </summary>
        [ParameterBind(0x80000017L, "Value", IgnoreWhenNonExistent = true)]
        [Exportable]
        public bool UseSpecificDiagnosticsToSlaves { get; set; }

        /// <summary>
        /// Gets the meta object.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Sets the device binding.
        /// </summary>
        /// <param name="metaObject">The meta object of the device.</param>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            // The binding keeps the meta object it is given and does no other work here.
            this.MetaObject = metaObject;
        }
    }
}
