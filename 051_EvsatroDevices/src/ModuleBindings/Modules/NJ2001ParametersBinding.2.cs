/*
 * Marks an NJ2001 parameter binding for the Nexto.CYTATRO connector that binds no parameters and
 * only keeps the meta object given to SetDeviceBinding.
 */
using _3S.ElreVia.Core.Objects;

using CodeBase.DeviceBinding;

using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    [DeviceBind(
        typeof(Evsatro.Devices.ShapeControllers.Modules.NJ2001),
	    "DeviceIdentificationId",
        "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NJ2001_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NJ2001ParametersBinding : IDeviceBinding
    {
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// Replaces the stored meta object, null included.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
