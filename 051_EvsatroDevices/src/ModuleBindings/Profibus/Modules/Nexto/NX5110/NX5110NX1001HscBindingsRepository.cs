using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX1001Hsc bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "1")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1001Hsc_DpParameters")]
    public class NX5110NX1001HscDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// The Hsc variant uses value "1", as on NX5210.
        /// </summary>
        public NX5110NX1001HscDpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "1")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1001Hsc_DpParametersGrid")]
    public class NX5110NX1001HscDpParametersGridBinding : CommonNX1001HscDpParametersGridBinding
    {
        /// <summary>
        /// Uses the same Hsc grid base as NX5210, so both heads encode the parameters identically.
        /// </summary>
        public NX5110NX1001HscDpParametersGridBinding()
            : base()
        { }
    }
    #endregion
}
