/*
 * Dialog for viewing and setting a PLC clock through public date and time pickers and two write
 * buttons that callers wire up and toggle with EnableButtons. The constructor starts the
 * UpdatePlcTime timer, seeds both PLC pickers with a fixed start value, then finds the PLC that
 * owns the online application and narrows the date range when that PLC's code generator is not the
 * 64-bit one. Online help has no keyword and goes by a fixed help-file URL.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.OnlineHelp;
using Evsatro.Forms.Properties;
using Evsatro.Utilities;

namespace Evsatro.Forms.Clock
{
    public partial class ClockForm : Form, IHasAssociatedOnlineHelpTopic
    {
        private static readonly DateTime _dateLimitOldPlcs = new DateTime(2035, 12, 31);

        public ClockForm(Guid onlineAppGuid)
        {
            this.InitializeComponent();
            this.UpdatePlcTime.Enabled = true;
            this.plcDatePicker.Value = new DateTime(2000, 01, 01);
            this.plcTimePicker.Value = new DateTime(2000, 01, 01, 0, 0, 0);
            this.Icon = ProductOEMCustomization.FormIcon;

            // Resolves the PLC device identification from the object stub of onlineAppGuid in the
            // primary project.
            IDeviceIdentification plcIdentification = CodeObject.Finder.GetPlcDeviceIdentificationFrom(AP.Deps.ObjectMgr.GetMetaObjectStub(AP.PrimaryProject.Handle, onlineAppGuid));
            this.Verify64BitArchitecture(plcIdentification);
        }

        public bool IsCommandExecuting { get; set; }

        public string GetOnlineHelpKeyword()
        {
            return null;
        }

        [SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "The return type must be string to match interface implementation.")]
        public string GetOnlineHelpUrl()
        {
            return "Veltebex.ClockSettings.chm::/Clock Settings/Clock_Settings.htm";
        }

        public void EnableButtons(bool enabler)
        {
            this.btnWriteToPLCForComputer.Enabled = enabler;
            this.btnWriteToPLCForSet.Enabled = enabler;
        }

        private void Verify64BitArchitecture(IDeviceIdentification plcIdentification)
        {
            var plcTargetSettings = AP.Deps.TargetSettingsMgr.Settings.GetTargetSettingsById(plcIdentification);

            // Verifica se codegenerator\\backend-guid e x64 se não é 64bit a restrição de data para de 2035
            var plcArchitectureIs64Bit = AP.TargetSettingsProvider.GetSetting("codegenerator\\backend-guid").GetStringValue(plcTargetSettings).Equals("{A371AE3C-17DA-4847-AE8B-E9EC561C936C}", StringComparison.OrdinalIgnoreCase);
            // The backend GUID is compared case-insensitively; a match keeps the designer's
            // maximum dates, otherwise the user and computer date pickers are capped at
            // _dateLimitOldPlcs.
            if (plcArchitectureIs64Bit)
            {
                return;
            }

            this.userDatePicker.MaxDate = _dateLimitOldPlcs;
            this.computerDatePicker.MaxDate = _dateLimitOldPlcs;
        }
    }
}
