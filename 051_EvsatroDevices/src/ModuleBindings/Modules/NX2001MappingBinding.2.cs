/*
 * Binds the NX2001 module's IO mapping, declared as bytes out and bits out. It adds to
 * IOMappingAbstract only an IsDigital flag that always returns true for IIoSimulator.
 */
using _3S.ElreVia.Core.Objects;
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ShapeControllers.Modules;

namespace Evsatro.Devices.ModuleBindings.Modules
{
    #region IO Mapping binding for the NX2001 module
    [DeviceBind(typeof(NX2001), "DeviceIdentificationId", "")]
    [ConnectorBind("Nexto.CYTATRO")]
    [IOMappingBind(MappingAreaSize.BytesOut, MappingAreaSize.BitsOut)]
    [DeviceExportable("NX2001_Mappings", true)]
    public class NX2001MappingBinding: IOMappingAbstract, IIoSimulator
    {
        #region Properties

        public bool IsDigital { get { return true; } }

        #endregion
    }
    #endregion
}
