using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX6100 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "9")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6100_DpParameters")]
    public class NX5110NX6100DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "9". It is shared by the three NX6100 bindings on this head.
        /// </summary>
        public NX5110NX6100DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "9")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX6100_DpParametersGrid")]
    public class NX5110NX6100DpParametersGridBinding : CommonNX6100DpParametersGridBinding
    {
        /// <summary>
        /// Encodes the channel types through CommonNX6100DpParametersGridBinding, the same as on
        /// NX5210.
        /// </summary>
        public NX5110NX6100DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "9")]
    [ConnectorBind(36)]
    [IOMappingBind(0x10001, 1)]
    [DeviceExportable("NX5110_NX6100_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5110NX6100MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses (0x10001, 1) with DontLoadBitSubelementMapping, as on NX5210.
        /// </summary>
        public NX5110NX6100MappingBinding()
            : base()
        { }
    }
    #endregion
}
