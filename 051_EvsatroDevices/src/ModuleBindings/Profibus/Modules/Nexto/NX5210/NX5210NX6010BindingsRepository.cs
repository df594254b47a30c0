using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX6010 bindings
    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "7")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6010_DpParameters")]
    public class NX5210NX6010DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "7". It is shared by the three NX6010 bindings.
        /// </summary>
        public NX5210NX6010DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "7")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6010_DpParametersGrid")]
    public class NX5210NX6010DpParametersGridBinding : CommonNX6010DpParametersGridBinding
    {
        /// <summary>
        /// Grid layout comes from CommonNX6010DpParametersGridBinding.
        /// </summary>
        public NX5210NX6010DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "7")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5210_NX6010_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5210NX6010MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Carries DontLoadBitSubelementMapping, like the other NX60xx mappings, with
        /// IOMappingBind(1, 1).
        /// </summary>
        public NX5210NX6010MappingBinding()
            : base()
        { }
    }
    #endregion
}
