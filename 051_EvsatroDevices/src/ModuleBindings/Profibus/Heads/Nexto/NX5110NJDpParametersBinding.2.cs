/*
 * Registers the NX5110NJ head's DP parameter bindings. One reuses the common head parameters
 * unchanged. The grid binding re-declares five base properties with new, so it can attach
 * Exportable to four of them.
 */
using CodeBase.DeviceBinding;
using Evsatro.Devices.ModuleBindings.Enums;
using ImportExport.Attributes;
using _3S.ElreVia.Core.Objects;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5110NJ_DpParameters")]
    public class NX5110NJDpParametersBinding : CommonProfibusHeadsDpParametersBinding
    {
    }

    [DeviceBind(typeof(ProfibusHelper), "NX5110NJDeviceId", "")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5110NJ_DpParametersGrid")]
    public class NX5110NJDpParametersGridBinding : CommonNX5x10DpParametersGridBinding
    {
        [Exportable]
        public new HotSwapModesEnumProfibus HotSwapMode { get => base.HotSwapMode; set => base.HotSwapMode = value; }

        /// <summary>
        /// Re-declared without Exportable, unlike the others; like them, it only forwards get and
        /// set to the base member.
        /// </summary>
        public new EnabledDisabledEnum ConsistsOnlyDeclaredModule { get => base.ConsistsOnlyDeclaredModule; set => base.ConsistsOnlyDeclaredModule = value; }

        [Exportable]
        public new EnabledDisabledEnum StatusDiagnose { get => base.StatusDiagnose; set => base.StatusDiagnose = value; }

        [Exportable]
        public new EnabledDisabledEnum ChannelDiagnostic { get => base.ChannelDiagnostic; set => base.ChannelDiagnostic = value; }

        [Exportable]
        public new BackplaneRackEnum BackplaneRack { get => base.BackplaneRack; set => base.BackplaneRack = value; }
    }
}
