using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX2020 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "5")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX2020_DpParameters")]
    public class NX5110NX2020DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "5". There is no grid binding for this module.
        /// </summary>
        public NX5110NX2020DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "5")]
    [ConnectorBind(36)]
    [IOMappingBind(0x10001, 1)]
    [DeviceExportable("NX5110_NX2020_Mappings")]
    public class NX5110NX2020MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses (0x10001, 1), the same as NX2001.
        /// </summary>
        public NX5110NX2020MappingBinding()
            : base()
        { }
    }

    #endregion
}
