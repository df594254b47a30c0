using _3S.ElreVia.DeviceObject;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5210
{
    #region NX5210 NX6000 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "6")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6000_DpParameters")]
    public class NX5210NX6000DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// Value "6". All three NX6000 bindings must keep it to stay on one module node.
        /// </summary>
        public NX5210NX6000DpParametersBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "6")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5210_NX6000_DpParametersGrid")]
    public class NX5210NX6000DpParametersGridBinding : CommonNX6000DpParametersGridBinding
    {
        /// <summary>
        /// Grid layout comes from CommonNX6000DpParametersGridBinding.
        /// </summary>
        public NX5210NX6000DpParametersGridBinding()
            : base()
        { }
    }

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId", "6")]
    [ConnectorBind(36)]
    [IOMappingBind(1, 1)]
    [DeviceExportable("NX5210_NX6000_Mappings")]
    [DontLoadBitSubelementMapping]
    public class NX5210NX6000MappingBinding : IOMappingAbstract
    {
        /// <summary>
        /// DontLoadBitSubelementMapping is applied to the NX60xx and NX6100 mappings. Removing it
        /// changes how bit subelements are loaded for this module.
        /// </summary>
        public NX5210NX6000MappingBinding()
            : base()
        { }
    }
    #endregion
}
