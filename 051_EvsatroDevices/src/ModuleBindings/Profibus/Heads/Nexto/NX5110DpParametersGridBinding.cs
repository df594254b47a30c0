/*
 * Exposes, for the NX5110 head, part of the options that the base class packs into the Profibus
 * user parameter, by making them public so the grid and export code can reach them.
 * ManualSwitchOverOnlyRedundant is not made public here, so its bit changes only when
 * UserParameter is assigned.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    /// <summary>
    /// Class implementing the grid view of the NX5110 head parameters. Used for exporting and importing. 
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5110DeviceId")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5110_DpParametersGrid")]
    public class NX5110DpParametersGridBinding : CommonNX5x10DpParametersGridBinding
    {
        /// <summary>
        /// The new modifier hides the protected base property; reading and writing go straight to
        /// it, so the value feeds the next UserParameter read.
        /// </summary>
        [Exportable]
        public new HotSwapModesEnumProfibus HotSwapMode
        {
            get { return base.HotSwapMode; } 
            set { base.HotSwapMode = value; }
        }

        /// <summary>
        /// Public but without Exportable, so it can be set in code but is left out of export.
        /// </summary>
        public new EnabledDisabledEnum ConsistsOnlyDeclaredModule
        {
            get { return base.ConsistsOnlyDeclaredModule; }
            set { base.ConsistsOnlyDeclaredModule = value; }
        }

        [Exportable]
        public new EnabledDisabledEnum StatusDiagnose
        {
            get { return base.StatusDiagnose; }
            set { base.StatusDiagnose = value; }
        }

        [Exportable]
        public new EnabledDisabledEnum ChannelDiagnostic
        {
            get { return base.ChannelDiagnostic; }
            set { base.ChannelDiagnostic = value; }
        }

        /// <summary>
        /// Writes through to the base value that the base class packs into byte 6.
        /// </summary>
        [Exportable]
        public new BackplaneRackEnum BackplaneRack
        {
            get { return base.BackplaneRack; } 
            set { base.BackplaneRack = value; }
        }
    }
}
