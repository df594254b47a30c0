/*
 * Binds the NX5000 module through a mapping binding that adds nothing to IOMappingAbstract and a
 * parameter binding that binds no parameters and holds only its meta object.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    /// <summary>
    /// The second IOMappingBind argument is one above the NX4010 mapping's, and the first argument
    /// is the same.
    /// </summary>
    [DeviceBind(typeof(NX5000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(16777218, 16777217)]
    [DeviceExportable("NX5000_Mappings", true)]
    public class NX5000MappingBinding : IOMappingAbstract
    {
    }

    [DeviceBind(typeof(NX5000), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [DeviceExportable("NX5000_Parameters", true, ExtraDataType = typeof(ExportExtraCommonFields))]
    public class NX5000ParametersBinding : IDeviceBinding
    {
        public IMetaObject MetaObject { get; private set; }

        /// <summary>
        /// This overwrites MetaObject with no null check.
        /// </summary>
        public void SetDeviceBinding(IMetaObject metaObject)
        {
            MetaObject = metaObject;
        }
    }
}
