using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX1005Hsc bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "3")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1005Hsc_DpParameters")]
    public class NX5210NX1005HscDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Hsc variant with value "3". It is declared before the plain NX1005 (value "2"), so
        /// registration does not rely on declaration order.
        /// </summary>
        public NX5210NX1005HscDpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "3")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1005Hsc_DpParametersGrid")]
    public class NX5210NX1005HscDpParametersGridBinding : CommonNX1005HscDpParametersGridBinding
    {
        /// <summary>
        /// Grid layout comes from CommonNX1005HscDpParametersGridBinding. This class must keep
        /// value "3" to pair with its mapping and parameter bindings.
        /// </summary>
        public NX5210NX1005HscDpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "3")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10006)]
    [DeviceExportable("NX5210_NX1005Hsc_Mappings")]
    public class NX5210NX1005HscMappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses 0x10006, matching NX5110NX1005HscMappingBinding. The plain NX1005 uses 0x10001.
        /// </summary>
        public NX5210NX1005HscMappingBinding()
            : base()
        { }
    }
    #endregion

    #region NX5210 NX1005 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "2")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1005_DpParameters")]
    public class NX5210NX1005DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Plain NX1005 with value "2". The Hsc variant on this head uses "3".
        /// </summary>
        public NX5210NX1005DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "2")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1005_DpParametersGrid")]
    public class NX5210NX1005DpParametersGridBinding : CommonNX1005DpParametersGridBinding
    {
        /// <summary>
        /// Pairs with the NX1005 parameter and mapping bindings through value "2".
        /// </summary>
        public NX5210NX1005DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "2")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10001)]
    [DeviceExportable("NX5210_NX1005_Mappings")]
    public class NX5210NX1005MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses IOMappingBind(1, 0x10001), the same as the NX5110 NX1005 mapping.
        /// </summary>
        public NX5210NX1005MappingBinding()
            : base()
        { }
    }

    #endregion
}
