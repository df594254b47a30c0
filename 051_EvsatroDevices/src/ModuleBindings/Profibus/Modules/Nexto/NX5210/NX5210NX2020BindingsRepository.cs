using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX2020 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "5")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX2020_DpParameters")]
    public class NX5210NX2020DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "5". Like NX2001, it has parameters and mapping but no grid binding.
        /// </summary>
        public NX5210NX2020DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "5")]
    [ConnectorBind(36)]
    [IOMappingBind(0x10001, 1)]
    [DeviceExportable("NX5210_NX2020_Mappings")]
    public class NX5210NX2020MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// Same (0x10001, 1) mapping as NX2001 on this head.
        /// </summary>
        public NX5210NX2020MappingBinding()
            : base()
        { }
    }

    #endregion
}
