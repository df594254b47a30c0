/*
 * Reads and writes a cluster configuration on the active device through one CommunicationServices
 * instance. ExecuteBatch saves a dirty project when the helper allows it and resolves the device
 * IP. It then reads the current configuration to prefill a modal ClusterForm and wires that form's
 * buttons and change handlers. The change handlers copy the selected combo indexes and the subnet
 * text into fields, and the two write buttons later send those fields. SelectedItemPLC and
 * FillComboBoxItem translate between combo index and device code in opposite directions.
 */
#region

using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Enuns;
using Evsatro.DiagramEditor.Communication;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Forms.Cluster;
using Evsatro.Utilities;

#endregion

namespace Evsatro.DiagramEditor.Commands
{
    [TypeGuid("{f3bd5205-2485-46ab-8336-d6ccbad6a960}")]
    public class ClusterCommand : IStandardCommand
    {
        /// <summary>
        /// Passed to SetProjectSync by TryGetProjectSynchronization to read the current
        /// synchronization. ValidateProject instead passes the selected combo index.
        /// </summary>
        private const int CustomServiceReadCode = 255;
        /// <summary>
        /// One service object serves the whole command. Each call overwrites its response
        /// properties, so every handler reads ProjectSyncResponseCode or ClusterResponseCodeArray
        /// right after its own call.
        /// </summary>
        private CommunicationServices _cs = new CommunicationServices();
        /// <summary>
        /// Holds the raw combo index as set by CbOptionPLC_ValueChanged. The SelectedItemPLC getter
        /// translates it before use.
        /// </summary>
        private int _selectedItemPLC;
        private int _selectedItemPrj;
        private string _ipSubNet;

        /// <summary>
        ///     <see cref="ICommand.BatchCommand" />
        /// </summary>
        public string[] BatchCommand
        {
            get { return null; }
        }

        /// <summary>
        ///     <see cref="ICommand.Category" />
        /// </summary>
        public Guid Category
        {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        /// <summary>
        ///     <see cref="ICommand.Description" />
        /// </summary>
        public string Description
        {
            get { return Resources.Strings.ClusterCommand_Description; }
        }

        /// <summary>
        ///     <see cref="ICommand.Name" />
        /// </summary>
        public string Name
        {
            get { return Resources.Strings.ClusterCommand_Name; }
        }

        /// <summary>
        ///     <see cref="ICommand.ToolTipText" />
        /// </summary>
        public string ToolTipText
        {
            get { return Resources.Strings.ClusterCommand_ToolTipText; }
        }

        /// <summary>
        ///     <see cref="IStandardCommand.Enabled" />
        /// </summary>
        public bool Enabled
        {
            get
            {
                var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
                // Disabled without a primary project or without the expected PLC device in it.
                if (primaryProject == null || !CoDeSysDeviceHelper.HasNextoPlcDevice(primaryProject.Handle))
                    return false;

                var deviceCpu = CoDeSysDeviceHelper.GetCpuDevice(primaryProject.Handle);
                if (deviceCpu != null)
                {
                    // A project whose redundancy info is RedundantSecondary disables the command,
                    // but only when a CPU device is found. With no CPU device, the command stays
                    // enabled.
                    if (
                        RedundancyHelper.GetRedundancyInfo(primaryProject.Handle) ==
                        RedundancyInfoEnum.RedundantSecondary)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        /// <summary>
        ///     <see cref="ICommand.SmallIcon" />
        /// </summary>
        public Icon SmallIcon
        {
            get { return Properties.Resources.DevicesSmall; }
        }

        /// <summary>
        ///     <see cref="ICommand.LargeIcon" />
        /// </summary>
        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        /// <summary>
        ///     handle interactions with PLC
        /// </summary>
        public CommunicationServices Cs
        {
            get { return _cs; }
        }

        /// <summary>
        ///     The index selected from comboBox from PLC identification.
        /// </summary>
        public int SelectedItemPLC
        {
            get
            {
                // Maps combo index to device code: 0→0, 1→2, 2→3, and any other index→0. For
                // example, choosing the second entry (index 1) sends code 2 in SetCluConfWrite.
                switch (_selectedItemPLC)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 2;
                    case 2:
                        return 3;
                }

                return 0;
            }
            set { _selectedItemPLC = value; }
        }

        /// <summary>
        ///     The index selected from comboBox while the program is SYNC/NOT SYNC.
        /// </summary>
        public int SelectedItemPrj
        {
            get { return _selectedItemPrj; }
            set { _selectedItemPrj = value; }
        }

        /// <summary>
        ///     the text contained on Ip textbox
        /// </summary>
        public string IpSubNet
        {
            get { return _ipSubNet; }
            set { _ipSubNet = value; }
        }

        #region Helpers

        /// <summary>
        ///     Translates the response return from PLC when is sendind data.
        /// </summary>
        /// <param name="response">response code returned by the PLC.</param>
        /// <returns>translate the response form PLC when sending</returns>
        public static string TranslateCPUResponse(string response)
        {
            // "254" gives the success text and "253" a fixed error string. "252", "251" and "250"
            // fill the sending-error template with a specific reason, and every other code,
            // including null, gives the generic sending error.
            switch (response)
            {
                case "254":
                    return Resources.Strings.CluConfService_SendindSuccess;
                case "253":
                    return "ERROR 253";
                case "252":
                    return string.Format(CultureInfo.InvariantCulture,
                        Resources.Strings.CluConfService_SendingError,
                        Resources.Strings.CluConfService_AppIsRunning);
                case "251":
                    return string.Format(CultureInfo.InvariantCulture,
                        Resources.Strings.CluConfService_SendingError,
                        StringsLocal.ClusterConfiguration_RemoveApplication);
                case "250":
                    return string.Format(CultureInfo.InvariantCulture,
                        Resources.Strings.CluConfService_SendingError,
                        Oem.GetString("ClusterConfiguration_NotSupported"));
                default:
                    return string.Format(CultureInfo.InvariantCulture,
                        Resources.Strings.CluConfService_SendingError_Generic);
            }
        }

        // maps the response code read from the PLC to the comboBox index
        public static int FillComboBoxItem(string response)
        {
            // Inverse of SelectedItemPLC: "0"→0, "2"→1, "3"→2. Any other response, including "1",
            // falls back to the first entry.
            switch (response)
            {
                case "0":
                    return 0;
                case "2":
                    return 1;
                case "3":
                    return 2;
            }

            return 0;
        }

        public bool TryGetProjectSynchronization(out int sync)
        {
            // Sends the read request, then parses the response code as an int. A null or
            // non-numeric code makes this return false, with sync left at 0.
            Cs.SetProjectSync(CustomServiceReadCode);
            return int.TryParse(Cs.ProjectSyncResponseCode, out sync);
        }

        #endregion

        #region Implementation of IStandardCommand

        /// <summary>
        ///     <see cref="ICommand.AddedToUI" />
        /// </summary>
        public void AddedToUI()
        {
            //	Don't care
        }

        /// <summary>
        ///     <see cref="ICommand.RemovedFromUI" />
        /// </summary>
        public void RemovedFromUI()
        {
            //	Don't care
        }

        /// <summary>
        ///     <see cref="ICommand.IsVisible" />
        /// </summary>
        public bool IsVisible(bool bContextMenu)
        {
            // Offered only from menus and toolbars, never from a context menu.
            return !bContextMenu;
        }

        /// <summary>
        ///     <see cref="ICommand.ExecuteBatch" />
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            #region param checks

            if (arguments == null) throw new ArgumentNullException("arguments");

            // Exactly one argument is required. CreateBatchArguments supplies the single
            // placeholder, and its value is never read here.
            if (arguments.Length < 1) throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 1);

            if (arguments.Length > 1) throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);

            #endregion

            var primaryProject = AP.Deps.Engine.Projects.PrimaryProject;
            // A dirty project is saved before the device is contacted only when the helper allows
            // saving. Otherwise the command continues with the unsaved changes.
            if (primaryProject.Dirty)
            {
                if (CoDeSysDeviceHelper.CanSaveProject)
                    primaryProject.Save();
            }

            // Fills Cs.ActiveDeviceIP. A null address ends the command with no message, while an
            // empty or whitespace address reports that the command is not supported on simulation.
            Cs.GetActiveDeviceIPAddress();

            if (Cs.ActiveDeviceIP != null)
            {
                if (string.IsNullOrWhiteSpace(Cs.ActiveDeviceIP))
                {
                    AP.Deps.Engine.MessageService
                        .Information(
                            Resources.Strings.ClusterCommnd_CluConfNotSupportedOnSimulation);
                    return;
                }

                using (var form = new ClusterForm())
                {
                    // Appends the device address to the form's existing IP caption as "caption -
                    // address".
                    form.TextIP = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", form.TextIP,
                        Cs.ActiveDeviceIP);

                    // The lambdas capture this form, so both write handlers disable and re-enable
                    // the dialog that is actually shown.
                    form.btnWriteProject.Click += (s, e) => ValidateProject(form);
                    form.btnWritePLC.Click += (s, e) => ValidatePlcIndentification(form);

                    // These handlers keep SelectedItemPLC, SelectedItemPrj and IpSubNet current,
                    // and the write buttons send those values.
                    form.cbOptionPLC.SelectedValueChanged += CbOptionPLC_ValueChanged;
                    form.cbOtionProject.SelectedValueChanged += CbOptionPrj_ValueChanged;
                    form.ipTBSubNet.Validated += IpTBSubNet_Validated;

                    // Reads the current configuration. The first three array elements fill the
                    // subnet box and the fourth selects the PLC option.
                    Cs.SetCluConfRead();
                    var objResponse = Cs.ClusterResponseCodeArray;

                    // If the read produced no array, the dialog is never shown and the command
                    // ends silently.
                    if (Cs.ClusterResponseCodeArray != null)
                    {
                        form.CbOptionPLC = FillComboBoxItem(objResponse[3].ToString());

                        form.SetIpTbSubNet(objResponse[0].ToString(),
                            objResponse[1].ToString(),
                            objResponse[2].ToString());

                        // Called directly so IpSubNet is filled from the read values even if the
                        // user never leaves the subnet box. The handler ignores its EventArgs, so
                        // null is accepted.
                        IpTBSubNet_Validated(form.ipTBSubNet, null);

                        int sync;
                        // When the synchronization code does not parse, the project option falls
                        // back to index 0. The raw code is shown together with the mismatch
                        // message.
                        if (!TryGetProjectSynchronization(out sync))
                        {
                            form.CbOptionProject = 0;
                            var msg = Oem.GetString("ClusterConfiguration_NotMatch");

                            AP.Deps.Engine.MessageService
                                .Error(string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                                    Cs.ProjectSyncResponseCode, msg));
                        }
                        else
                        {
                            form.CbOptionProject = sync;
                        }

                        // Shown modally with the main frame as owner. The using block disposes the
                        // form after the dialog closes.
                        if (form.ShowDialog(AP.Deps.FrameForm) == DialogResult.OK)
                            form.Close();
                    }
                }
            }
        }

        /// <summary>
        ///     <see cref="IStandardCommand.CreateBatchArguments" />
        /// </summary>
        /// <returns><see langword="null" /> if the argument entry was cancelled</returns>
        public string[] CreateBatchArguments()
        {
            // Returning null cancels the command when the firmware check fails. Otherwise the
            // single placeholder satisfies the argument count check in ExecuteBatch.
            if (!AP.Deps.FirmwareVersionVerifier.CheckFirmwareVersion())
                return null;

            return new[] {"arguments"};
        }

        /// <summary>
        ///     Captures the value selected from comboBox of PLC
        /// </summary>
        /// <param name="sender">comboBox control</param>
        /// <param name="e">event</param>
        private void CbOptionPLC_ValueChanged(object sender, EventArgs e)
        {
            var cb = (ComboBox) sender;

            // Stores the raw index. The SelectedItemPLC getter maps it to a device code when it is
            // read.
            SelectedItemPLC = cb.SelectedIndex;
        }

        /// <summary>
        ///     Send the project to the PLC
        /// </summary>
        private void ValidateProject(ClusterForm form)
        {
            // The button stays disabled while the synchronous send and its message run, and it is
            // re-enabled afterwards.
            form.btnWriteProject.Enabled = false;

            // Sends the raw project combo index. Unlike the PLC option, this value is not mapped.
            Cs.SetProjectSync(SelectedItemPrj);

            // A null response gives the generic error. Otherwise the response code itself is the
            // message, shown as an error or as information depending on HasErrorOnProjectSync.
            if (Cs.ProjectSyncResponseCode != null)
            {
                if (Cs.HasErrorOnProjectSync)
                {
                    AP.Deps.Engine.MessageService.Error(Cs.ProjectSyncResponseCode);
                }
                else
                {
                    AP.Deps.Engine.MessageService.Information(Cs.ProjectSyncResponseCode);
                }
            }
            else
            {
                AP.Deps.Engine.MessageService.Error(
                    string.Format(CultureInfo.InvariantCulture,
                        Resources.Strings.CluConfService_SendingError_Generic));
            }

            form.btnWriteProject.Enabled = true;
        }

        /// <summary>
        ///     Send the plc identification
        /// </summary>
        private void ValidatePlcIndentification(ClusterForm form)
        {
            // The whole form is disabled during the confirmation prompt and the write. Answering
            // No skips the write and only re-enables the form.
            form.Enabled = false;
            var msg = Oem.GetString("ClusterConfiguration_ConfirmationMessage");
            if (AP.Deps.Engine.MessageService.Prompt(msg, PromptChoice.YesNo, PromptResult.Yes) == PromptResult.Yes)
            {
                // Sends IpSubNet as captured on validation, the mapped PLC code (for example,
                // index 2 sends 3) and a true flag.
                Cs.SetCluConfWrite(IpSubNet, SelectedItemPLC, true);

                if (Cs.ClusterResponseCodeArray == null)
                {
                    AP.Deps.Engine.MessageService
                        .Error(string.Format(CultureInfo.InvariantCulture,
                            Resources.Strings.CluConfService_SendingError_Generic));
                }
                else if (Cs.ClusterResponseCodeArray[3].ToString() != "254") // 254 = success in sending data 
                {
                    AP.Deps.Engine.MessageService.Error(TranslateCPUResponse(Cs.ClusterResponseCodeArray[3].ToString()));
                }
                else
                {
                    AP.Deps.Engine.MessageService.Information(TranslateCPUResponse(Cs.ClusterResponseCodeArray[3].ToString()));
                }
            }

            form.Enabled = true;
        }

        /// <summary>
        ///     capture the value selected from the comboBox
        /// </summary>
        /// <param name="sender">comboBox control</param>
        /// <param name="e">argument</param>
        private void CbOptionPrj_ValueChanged(object sender, EventArgs e)
        {
            var cb = (ComboBox) sender;

            SelectedItemPrj = cb.SelectedIndex;
        }

        /// <summary>
        ///     Capture the text when ip TextBox lost the focus
        /// </summary>
        /// <param name="sender">iptb control</param>
        /// <param name="e">event</param>
        private void IpTBSubNet_Validated(object sender, EventArgs e)
        {
            // Stores the value ReplaceLastOctec("0") returns for the box, not the raw text.
            // ValidatePlcIndentification later sends that value.
            var ipTextBox = (iptb.IPTextBox) sender;

            IpSubNet = ipTextBox.ReplaceLastOctec("0");
        }

        #endregion
    }
}
