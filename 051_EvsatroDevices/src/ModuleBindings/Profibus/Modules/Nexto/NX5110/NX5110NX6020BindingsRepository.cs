using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX6020 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "8")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6020_DpParameters")]
    public class NX5110NX6020DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "8". It is shared by the three NX6020 bindings on this head.
        /// </summary>
        public NX5110NX6020DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "8")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6020_DpParametersGrid")]
    public class NX5110NX6020DpParametersGridBinding : CommonNX6020DpParametersGridBinding
    {
        /// <summary>
        /// Uses the same grid base as NX5210NX6020.
        /// </summary>
        public NX5110NX6020DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "8")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110_NX6020_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NX6020MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// DontLoadBitSubelementMapping and (1, 1) match the NX5210 NX6020 mapping.
        /// </summary>
        public NX5110NX6020MappingBinding()
            : base()
        { }
    }
    #endregion
}
