using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX1005Hsc bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "3")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1005Hsc_DpParameters")]
    public class NX5110NX1005HscDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "3". It must match the grid and mapping classes below.
        /// </summary>
        public NX5110NX1005HscDpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "3")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1005Hsc_DpParametersGrid")]
    public class NX5110NX1005HscDpParametersGridBinding : CommonNX1005HscDpParametersGridBinding
    {
        /// <summary>
        /// Shares CommonNX1005HscDpParametersGridBinding with the NX5210 head.
        /// </summary>
        public NX5110NX1005HscDpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "3")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10006)]
    [DeviceExportable("NX5110_NX1005Hsc_Mappings")]
    public class NX5110NX1005HscMappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses 0x10006, the same as the NX5210 Hsc mapping.
        /// </summary>
        public NX5110NX1005HscMappingBinding()
            : base()
        { }
    }
    #endregion

    #region NX5110 NX1005 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "2")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1005_DpParameters")]
    public class NX5110NX1005DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "2". The Hsc variant on this head uses "3".
        /// </summary>
        public NX5110NX1005DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "2")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1005_DpParametersGrid")]
    public class NX5110NX1005DpParametersGridBinding : CommonNX1005DpParametersGridBinding
    {
        /// <summary>
        /// Pairs with the NX1005 parameter and mapping bindings through value "2".
        /// </summary>
        public NX5110NX1005DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "2")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10001)]
    [DeviceExportable("NX5110_NX1005_Mappings")]
    public class NX5110NX1005MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses (1, 0x10001), matching NX5210NX1005MappingBinding.
        /// </summary>
        public NX5110NX1005MappingBinding()
            : base()
        { }
    }

    #endregion
}
