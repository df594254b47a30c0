/*
 * Exposes the type of each of the NJ6101's four outputs as a property bound to one of the
 * consecutive parameter ids from 0x61001000, so that export and import move them through files
 * named "NJ6101_Parameters". Apart from storing the bound device object, the class holds no logic.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using _3S.ElreVia.Core.Objects;
using Evsatro.Devices.ModuleBindings.Enums;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(typeof(NJ6101), "DeviceIdentificationId")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ6101_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ6101ParametersBinding : IDeviceBinding
    {
        /// <summary>
        /// Output 1n maps to id 0x61001000 + n, so Output13Type uses 0x61001003.
        /// </summary>
        [ParameterBind(0x61001000, "Value")]
        [Exportable]
        public OutputTypeEnumNJ6101 Output10Type { get; set; }

        [ParameterBind(0x61001001, "Value")]
        [Exportable]
        public OutputTypeEnumNJ6101 Output11Type { get; set; }

        [ParameterBind(0x61001002, "Value")]
        [Exportable]
        public OutputTypeEnumNJ6101 Output12Type { get; set; }

        [ParameterBind(0x61001003, "Value")]
        [Exportable]
        public OutputTypeEnumNJ6101 Output13Type { get; set; }

        #region Properties

        public IMetaObject MetaObject { get; private set; }

        #endregion

        #region Methods

        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }

        #endregion
    }
}
