using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX1001 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1001_DpParameters")]
    public class NX5210NX1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Bound to "NX5210DeviceId" value "0"; the grid and mapping bindings below use the same
        /// value, so all three attach to the same module node. Changing it on one class alone would
        /// split them across modules.
        /// </summary>
        public NX5210NX1001DpParametersBinding()
            : base()
        { }
    }

    #endregion

    #region NX5210 NX1001 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1001_DpParametersGrid")]
    public class NX5210NX1001DpParametersGridBinding : CommonNX1001DpParametersGridBinding
    {
        /// <summary>
        /// Shares "NX5210DeviceId" value "0" and connector 36 with the other NX1001 bindings. The
        /// grid behaviour comes entirely from CommonNX1001DpParametersGridBinding.
        /// </summary>
        public NX5210NX1001DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "0")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5210_NX1001_Mappings")]
    public class NX5210NX1001MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// IOMappingBind(1, 1) sets this module's mapping. The NX1001Hsc variant on the same head
        /// uses 0x10005 as the second argument, so the two are not interchangeable.
        /// </summary>
        public NX5210NX1001MappingBinding()
            : base()
        { }
    }

    #endregion

    #region NX5210 NX1001Hsc bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "1")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1001Hsc_DpParameters")]
    public class NX5210NX1001HscDpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// The Hsc variant is told apart from plain NX1001 only by value "1" instead of "0". Its
        /// three bindings must keep that value in step.
        /// </summary>
        public NX5210NX1001HscDpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "1")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX1001Hsc_DpParametersGrid")]
    public class NX5210NX1001HscDpParametersGridBinding : CommonNX1001HscDpParametersGridBinding
    {
        /// <summary>
        /// Uses the Hsc grid base, not the plain NX1001 one, so its parameter layout follows
        /// CommonNX1001HscDpParametersGridBinding.
        /// </summary>
        public NX5210NX1001HscDpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "1")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 0x10005)]
    [DeviceExportable("NX5210_NX1001Hsc_Mappings")]
    public class NX5210NX1001HscMappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// The second mapping argument is 0x10005 here, against 1 for the plain NX1001. Keep it
        /// equal to the NX5110 counterpart if one is added.
        /// </summary>
        public NX5210NX1001HscMappingBinding()
            : base()
        { }
    }
    #endregion
}
