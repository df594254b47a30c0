using Evsatro.Devices.Configurations.DataTypes;
using _3S.ElreVia.DeviceObject;
using Evsatro.Resources.Languages;
using CodeBase.DeviceBinding;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.ModuleBindings.Common;
using Evsatro.Utilities;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;

namespace Evsatro.Devices.ModuleBindings.Profibus.Modules.Nexto.NX5110
{
    #region NX5110 NX1001 bindings

    /// <summary>
    /// <see cref="ConnectorBindAttribute"/> is used for registering binding against DeviceParent (target connector).
    /// <see cref="DeviceBindAttribute"/> is used for registering binding against IONode (parameters and mappings).
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId", "0")]
    [ConnectorBind(36)]
    [DeviceExportable("NX5110_NX1001_DpParameters")]
    public class NX5110NX1001DpParametersBinding : CommonProfibusModulesDpParametersBinding
    {
        /// <summary>
        /// On this head NX1001 (value "0") has only a parameter binding here, with no grid or
        /// mapping class.
        /// </summary>
        public NX5110NX1001DpParametersBinding()
            : base()
        { }
    }

    #endregion
}
