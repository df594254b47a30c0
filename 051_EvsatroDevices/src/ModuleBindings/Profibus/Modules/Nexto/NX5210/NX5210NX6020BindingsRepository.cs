using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX6020 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "8")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6020_DpParameters")]
    public class NX5210NX6020DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "8". It is shared by the three NX6020 bindings.
        /// </summary>
        public NX5210NX6020DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "8")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6020_DpParametersGrid")]
    public class NX5210NX6020DpParametersGridBinding : CommonNX6020DpParametersGridBinding
    {
        /// <summary>
        /// Grid layout comes from CommonNX6020DpParametersGridBinding.
        /// </summary>
        public NX5210NX6020DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "8")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5210_NX6020_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5210NX6020MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Uses the same (1, 1) mapping and DontLoadBitSubelementMapping as NX6000 and NX6010.
        /// </summary>
        public NX5210NX6020MappingBinding()
            : base()
        { }
    }
    #endregion
}
