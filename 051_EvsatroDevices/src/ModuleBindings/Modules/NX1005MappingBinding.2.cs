/*
 * Binds the NX1005 module's IO mapping, declared as bytes out and bits in. It adds to
 * IOMappingAbstract only an IsDigital flag that always returns true for IIoSimulator.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    #region IO Mapping binding for the NX1005 module
    [DeviceBind(typeof(NX1005), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(MappingAreaSize.BytesOut, MappingAreaSize.BitsIn)]
    [DeviceExportable("NX1005_Mappings", true)]
    public class NX1005MappingBinding: IOMappingAbstract, IIoSimulator
    {
        #region Properties

        public bool IsDigital { get { return true; } }

        #endregion
    }
    #endregion
}
