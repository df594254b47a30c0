/*
 * Declares three bindings for the NX4010 module: a parameter binding with no bound properties, a
 * redundancy parameter binding on a separate connector, and a mapping binding. Only the redundancy
 * class binds parameters, and it uses single-argument ParameterBind ids.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NX4010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX4010_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX4010ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// The parameter binding has no bound properties, so this meta object is its only state,
        /// and only SetDeviceBinding sets it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }

    /// <summary>
    /// Binds through the redundancy connector, unlike the other bindings, which use the CYTATRO
    /// connector.
    /// </summary>
    [DeviceBind(typeof(NX4010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.Redundancy")]
    [DeviceExportable("NX4010_RedundancyParameters", true)]
    public class NX4010RedundancyParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// The redundancy lengths and the offset are held as strings rather than ints.
        /// </summary>
        [ParameterBind(6)]
        [Exportable]
        public string RedundancyMemoryMLengh { get; set; }

        [ParameterBind(7)]
        [Exportable]
        public string RedundancyMemoryILengh { get; set; }

        [ParameterBind(8)]
        [Exportable]
        public string RedundancyMemoryQLenghIOs { get; set; }

        /// <summary>
        /// Declaration order does not follow id order here, because id 13 is declared before id 9.
        /// </summary>
        [ParameterBind(13)]
        [Exportable]
        public string RedundancyMemoryQOffsetDiag { get; set; }

        [ParameterBind(9)]
        [Exportable]
        public string RedundancyMemoryQLenghDiag { get; set; }

        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This replaces any earlier meta object, including with null.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }

    /// <summary>
    /// This class has the same first IOMappingBind argument as NJ6100, but it does not implement
    /// IIoSimulator, so it has no IsDigital.
    /// </summary>
    [DeviceBind(typeof(NX4010), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 16777216)]
    [DeviceExportable("NX4010_Mappings", true)]
    public class NX4010MappingBinding : IOMappingAbstract
    {
    }

}
