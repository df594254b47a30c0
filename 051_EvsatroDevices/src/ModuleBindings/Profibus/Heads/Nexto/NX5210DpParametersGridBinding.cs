/*
 * Exposes, for the NX5210 head, all six options that the base class packs into the Profibus user
 * parameter, making them public so the grid and export code can reach them. Each property reads
 * and writes the hidden base value directly, so a change shows up in the next UserParameter read.
 * Every one except ConsistsOnlyDeclaredModule is marked for export.
 */
using CodeBase.DeviceBinding;
using ImportExport.Attributes;
using Evsatro.Devices.ModuleBindings.Enums;

namespace Evsatro.Devices.ModuleBindings.Profibus.Heads.Nexto
{
    /// <summary>
    /// Class implementing the grid view of the NX5210 head parameters. Used for exporting and importing. 
    /// </summary>
    [DeviceBind(typeof(ProfibusHelper), "NX5210DeviceId")]
    [ConnectorBind("Common.DP")]
    [DeviceExportable("NX5210_DpParametersGrid")]
    public class NX5210DpParametersGridBinding : CommonNX5x10DpParametersGridBinding
    {
        [Exportable]
        public new HotSwapModesEnumProfibus HotSwapMode
        {
            get { return base.HotSwapMode; } 
            set { base.HotSwapMode = value; }
        }

        /// <summary>
        /// Public but not marked Exportable, so it is left out of export while still packed into
        /// byte 5.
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

        /// <summary>
        /// Unlike the NX5110 grid, this head makes the switch-over option public and exportable.
        /// </summary>
        [Exportable]
        public new EnabledDisabledEnum ManualSwitchOverOnlyRedundant
        {
            get { return base.ManualSwitchOverOnlyRedundant; } 
            set { base.ManualSwitchOverOnlyRedundant = value; }
        }

        [Exportable]
        public new EnabledDisabledEnum ChannelDiagnostic
        {
            get { return base.ChannelDiagnostic; } 
            set { base.ChannelDiagnostic = value; }
        }

        //Byte[6]
        [Exportable]
        public new BackplaneRackEnum BackplaneRack
        {
            get { return base.BackplaneRack; } 
            set { base.BackplaneRack = value; }
        }
    }
}
