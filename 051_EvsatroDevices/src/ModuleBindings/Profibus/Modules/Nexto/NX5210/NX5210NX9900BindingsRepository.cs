using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX9900 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "10")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX9900_DpParameters")]
    public class NX5210NX9900DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "10". This module has no grid binding, only parameters and mapping.
        /// </summary>
        public NX5210NX9900DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "10")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10001)]
    [DeviceExportable("NX5210_NX9900_Mappings")]
    public class NX5210NX9900MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses (1, 0x10001), the same pair as NX1005.
        /// </summary>
        public NX5210NX9900MappingBinding()
            : base()
        { }
    }

    #endregion
}
