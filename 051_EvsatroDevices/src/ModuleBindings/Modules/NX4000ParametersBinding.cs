/*
 * Binds an NX4000 module's rack number and cable type to the "Value" field of two consecutive
 * parameter identifiers. It exports them under NX4000_Parameters, with ExportExtraCommonFields as
 * extra data.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The binding class.
    /// </summary>
    [DeviceBind(typeof(NX4000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX4000_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX4000ParametersBinding : IDeviceBinding
    {
        [ParameterBind(0x61001000, "Value")]
        [Exportable]
        public int RackNumber { get; set; }

        [ParameterBind(0x61001001, "Value")]
        [Exportable]
        public CableTypeEnum CableType { get; set; }

        /// <summary>
        /// Null until SetDeviceBinding stores the meta object, and only that method can set it.
        /// </summary>
        public IMetaObject MetaObject { get; private set; }

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
