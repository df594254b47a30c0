using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX6100 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "9")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6100_DpParameters")]
    public class NX5210NX6100DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "9". It is shared by the three NX6100 bindings on this head.
        /// </summary>
        public NX5210NX6100DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "9")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6100_DpParametersGrid")]
    public class NX5210NX6100DpParametersGridBinding : CommonNX6100DpParametersGridBinding
    {
        /// <summary>
        /// The four channel types are packed into user-parameter bytes by
        /// CommonNX6100DpParametersGridBinding.
        /// </summary>
        public NX5210NX6100DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "9")]
    [ConnectorBind(36)]
    [IOMappingBind(0x10001, 1)]
    [DeviceExportable("NX5210_NX6100_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5210NX6100MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Unlike the other NX60xx modules, this uses (0x10001, 1) while still carrying
        /// DontLoadBitSubelementMapping.
        /// </summary>
        public NX5210NX6100MappingBinding()
            : base()
        { }
    }
    #endregion
}
