using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX2001 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "4")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX2001_DpParameters")]
    public class NX5210NX2001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "4". This module has no grid binding here, only parameters and mapping.
        /// </summary>
        public NX5210NX2001DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "4")]
    [ConnectorBind(36)]
    [IOMappingBind(0x10001, 1)]
    [DeviceExportable("NX5210_NX2001_Mappings")]
    public class NX5210NX2001MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// The arguments are reversed compared with NX1005: 0x10001 first, then 1. NX2020 and
        /// NX6100 use the same pair.
        /// </summary>
        public NX5210NX2001MappingBinding()
            : base()
        { }
    }

    #endregion
}
