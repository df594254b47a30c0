using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX6000 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "6")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6000_DpParameters")]
    public class NX5110NX6000DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "6". It is shared by the three NX6000 bindings on this head.
        /// </summary>
        public NX5110NX6000DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "6")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6000_DpParametersGrid")]
    public class NX5110NX6000DpParametersGridBinding : CommonNX6000DpParametersGridBinding
    {
        /// <summary>
        /// Uses the same grid base as NX5210NX6000.
        /// </summary>
        public NX5110NX6000DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "6")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5110_NX6000_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NX6000MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// DontLoadBitSubelementMapping and (1, 1) match the NX5210 NX6000 mapping.
        /// </summary>
        public NX5110NX6000MappingBinding()
            : base()
        { }
    }
    #endregion
}
