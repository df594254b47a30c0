/*
 * Implements an online-menu command that reads and writes a PLC's cluster configuration through a
 * CommunicationServices instance and a ClusterForm dialog. ExecuteBatch saves a dirty project,
 * resolves the active device IP, reads the current settings into the form, and wires the form's
 * buttons and boxes to handlers on this object. The combo and subnet handlers store the user's
 * choices in SelectedItemPLC, SelectedItemPrj and IpSubNet, and the write buttons later read those
 * fields when they call back into the same CommunicationServices. Response codes from the CPU
 * arrive as strings and are mapped to messages or combo indices by the two static helpers.
 */
using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Commands;
using _3S.ElreVia.Core.Components;
using _3S.ElreVia.Core.Messages;
using _3S.ElreVia.DeviceObject;
using _3S.ElreVia.LogManagement;
using Antlr.Runtime.Misc;
using CodeBase.Guids;
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Evsatro.DiagramEditor.Plugin.Atom.MultipleTaskControls;
using Evsatro.DiagramEditor.Plugin.Communication;
using Evsatro.DiagramEditor.Plugin.Specials.ModbusTcpHeads;
using Evsatro.DiagramEditor.Plugin.Swatt;
using Evsatro.DiagramEditor.Plugin.Utilities;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Bonding.Swatt;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData.DevicesBase;
using Evsatro.Forms.Cluster;
using Evsatro.Utilities;
using ExternalFile = _3S.ElreVia.ExternalFileObject.ExternalFile;

namespace Evsatro.DiagramEditor.Plugin.Commands
{
    [TypeGuid("{f3bd5205-2485-46ab-8336-d6ccbad6a960}")]
    public class ClusterCommand : IStandardCommand
    {
        #region Attributes

        /// <summary>
        /// Used when the dialog opens, before the user has picked anything; the reply to this
        /// SetProjectSync call is then parsed into the project combo index.
        /// </summary>
        private const int CustomServiceReadCode = 255;
        /// <summary>
        /// One instance per command object, shared by ExecuteBatch and the button handlers, so each
        /// handler reads the response fields left by the last call made on it.
        /// </summary>
        private readonly CommunicationServices _cs = new CommunicationServices();
        /// <summary>
        /// Holds the raw SelectedIndex of the PLC combo box; the SelectedItemPLC getter maps it to
        /// the code sent to the CPU.
        /// </summary>
        private int _selectedItemPLC;
        private int _selectedItemPrj;
        /// <summary>
        /// Subnet text used by the PLC identification write; it is set from the subnet box on its
        /// Validated event and once when the dialog is filled.
        /// </summary>
        private string _ipSubNet;


        #endregion

        #region Properties

        public string[] BatchCommand
        {
            // Null, and it is also passed as the command description into the batch argument
            // exceptions thrown by ExecuteBatch.
            get { return null; }
        }

        public Guid Category
        {
            get { return CodesysGuids.OnlineMenuCategory; }
        }

        public string Description
        {
            get { return Resources.Strings.ClusterCommand_Description; }
        }

        public string Name
        {
            get { return Resources.Strings.ClusterCommand_Name; }
        }

        public string ToolTipText
        {
            get { return Resources.Strings.ClusterCommand_ToolTipText; }
        }

        /// <summary>
        /// Disabled when there is no primary project or HasNextoPlcDevice finds nothing, when the
        /// OEM value NotAllowConfigureCluster is true, and when a CPU exists and the project's
        /// redundancy info is Secondary; enabled otherwise.
        /// </summary>
        public bool Enabled
        {
            get
            {
                IProject project = SystemInstances.Engine.Projects.PrimaryProject;

                if (project == null || !CoDeSysDeviceHelper.HasNextoPlcDevice(project.Handle))
                {
                    return false;
                }

                IEngine3 engine = SystemInstances.Engine as IEngine3;

                bool hasValue = engine.OEMCustomization.HasValue("RedundancyConfiguration", "NotAllowConfigureCluster");
                if (engine != null && hasValue && (bool)engine.OEMCustomization.GetValue("RedundancyConfiguration", "NotAllowConfigureCluster"))
                {
                    return false;
                }

                if (CoDeSysDeviceHelper.GetCpuDevice(project.Handle) != null &&
                    RedundancyHelper.GetRedundancyInfo(project.Handle)
                    == CodeBase.Enuns.RedundancyInfoEnum.Secondary)
                {
                    return false;
                }

                return true;
            }
        }

        public Icon SmallIcon
        {
            get { return Evsatro.DiagramEditor.Plugin.Properties.Resources.DevicesSmall; }
        }

        public Icon LargeIcon
        {
            get { return SmallIcon; }
        }

        public CommunicationServices Cs
        {
            get { return _cs; }
        }

        /// <summary>
        /// The getter maps the combo index to the PLC code: index 0 gives 0, 1 gives 2 and 2 gives
        /// 3. Any other index, including -1 for no selection, falls back to 0. FillComboBoxItem
        /// does the reverse, so "2" read from the CPU selects index 1, which is written back as 2.
        /// </summary>
        public int SelectedItemPLC
        {
            get
            {
                switch (_selectedItemPLC)
                {
                    case 0:
                        return 0;
                    case 1:
                        return 2;
                    case 2:
                        return 3;
                    default:
                        return 0;
                }
            }
            set { _selectedItemPLC = value; }
        }

        public int SelectedItemPrj
        {
            get { return _selectedItemPrj; }
            set { _selectedItemPrj = value; }
        }

        public string IpSubNet
        {
            get { return _ipSubNet; }
            set { _ipSubNet = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maps the CPU's response code string to a message. "254" gives the success text and "253"
        /// a fixed text. "252" and "250" each put a specific reason into the sending-error format.
        /// Any other value, null included, gets that format with an empty reason.
        /// </summary>
        public static string TranslateCPUResponse(string response)
        {
            switch (response)
            {
                case "254":
                    return Resources.Strings.CluConfService_SendindSuccess;
                case "253":
                    return "ERROR 253";
                case "252":
                {
                    return
                        string.Format(CultureInfo.InvariantCulture, Resources.Strings.CluConfService_SendingError,
                            Resources.Strings.CluConfService_AppIsRunning);
                }
                case "250":
                {
                    return
                        string.Format(CultureInfo.InvariantCulture, Resources.Strings.CluConfService_SendingError,
                            CodeBase.Customization.Oem.GetString("ClusterConfiguration_NotSupported"));
                }
                default:
                    return string.Format(CultureInfo.InvariantCulture, Resources.Strings.CluConfService_SendingError,
                        string.Empty);
            }
        }

        /// <summary>
        /// Translate int code response to ComboxBox Item
        /// </summary>
        public static int FillComboBoxItem(string response)
        {
            // Unknown or null codes select index 0, the same as "0".
            switch (response)
            {
                case "0":
                    return 0;

                case "2":
                    return 1;

                case "3":
                    return 2;

                default:
                    return 0;
            }
        }

        public void AddedToUI()
        {
        }

        public void RemovedFromUI()
        {
        }

        public bool IsVisible(bool bContextMenu)
        {
            // Shown in regular menus but never in context menus.
            return !bContextMenu;
        }

        /// <summary>
        /// Expects exactly one argument, as produced by CreateBatchArguments; the argument's value
        /// is never read.
        /// </summary>
        public void ExecuteBatch(string[] arguments)
        {
            if (arguments == null)
            {
                throw new ArgumentNullException("arguments");
            }
            if (arguments.Length < 1)
            {
                throw new BatchTooFewArgumentsException(BatchCommand, arguments.Length, 1);
            }
            if (arguments.Length > 1)
            {
                throw new BatchTooManyArgumentsException(BatchCommand, arguments.Length, 1);
            }

            IProject project = SystemInstances.Engine.Projects.PrimaryProject;

            // Pending changes are saved first, but only when the device helper allows saving.
            if (project.Dirty && CoDeSysDeviceHelper.CanSaveProject)
            {
                project.Save();
            }

            // Fills ActiveDeviceIP. A null address is reported with the logged-in error text, and
            // an empty or blank one with the not-supported-on-simulation text. Both cases stop
            // before the dialog is built.
            Cs.GetActiveDeviceIPAddress();
            if(Cs.ActiveDeviceIP == null)
            {
                VeltebexMessageBox.ShowMessage(Resources.Strings.ClusterCommand_LoggedInError);
                return;
            }

            if (string.IsNullOrWhiteSpace(Cs.ActiveDeviceIP))
            {
                VeltebexMessageBox.ShowMessage(Resources.Strings.ClusterCommnd_CluConfNotSupportedOnSimulation);
                return;
            }

            using (ClusterForm form = new ClusterForm())
            {
                // Appends the active address to the form's existing label text, separated by " -
                // ".
                form.TextIP = string.Format(CultureInfo.InvariantCulture, "{0} - {1}", form.TextIP, Cs.ActiveDeviceIP);

                IEngine3 engine = SystemInstances.Engine as IEngine3;

                // When the OEM value IsModifyPlcIdentification exists and parses as false, the PLC
                // combo and its write button are disabled. bool.Parse throws if the stored value
                // is not True or False text.
                if (engine != null &&
                    engine.OEMCustomization.HasValue("RedundancyConfiguration", "IsModifyPlcIdentification") &&
                    !bool.Parse(engine.OEMCustomization.GetValue("RedundancyConfiguration", "IsModifyPlcIdentification").ToString()))
                {
                    form.cbOptionPLC.Enabled = false;
                    form.btnWritePLC.Enabled = false;
                }

                // The handlers run on this command object and update its fields; the write buttons
                // then read those fields.
                form.btnWritePLC.Click += BtnPLCIdentification_Click;
                form.btnWriteProject.Click += BtnProjectSyn_Click;
                form.cbOptionPLC.SelectedValueChanged += CbOptionPLC_ValueChanged;
                form.cbOtionProject.SelectedValueChanged += CbOptionPrj_ValueChanged;
                form.ipTBSubNet.Validated += IpTBSubNet_Validated;

                // Set State of Forms as CluConfRead
                Cs.SetCluConfRead();

                // After SetCluConfRead, indices 0 to 2 hold the three subnet box values and index
                // 3 holds the PLC combo code, so the array needs at least four entries.
                ArrayList array = Cs.ClusterResponseCodeArray;

                if (Cs.ClusterResponseCodeArray != null)
                {
                    // Fill comboBox with PlcRedundancy Current Item                    
                    form.CbOptionPLC = FillComboBoxItem(array[3].ToString());

                    // Fill the subnet box with the three returned addresses
                    form.SetIpTbSubNet(array[0].ToString(),
                                       array[1].ToString(),
                                       array[2].ToString());

                    // Called directly with the subnet box as sender so IpSubNet is set from the
                    // read values even if the user never edits the box.
                    IpTBSubNet_Validated(form.ipTBSubNet, null);

                    // Project Sync - Custom Code : 255
                    Cs.SetProjectSync(CustomServiceReadCode);

                    int responseCode;
                    // A numeric reply is used directly as the project combo index. Any other reply
                    // resets the combo to 0 and is shown as an error together with the OEM
                    // not-match text.
                    bool sucessConvertion = int.TryParse(Cs.ProjectSyncResponseCode, out responseCode);
                    if (!sucessConvertion)
                    {
                        form.CbOptionProject = 0;
                        string titleForModal = CodeBase.Customization.Oem.GetString("ClusterConfiguration_NotMatch");

                        VeltebexMessageBox.ShowError(
                            string.Format(CultureInfo.InvariantCulture, "{0} {1}",
                                          Cs.ProjectSyncResponseCode,
                                          titleForModal));
                    }
                    else
                    {
                        form.CbOptionProject = responseCode;
                    }

                    // The dialog is shown only when the read produced a response array; otherwise
                    // the method ends without showing it.
                    if (form.ShowDialog(SystemInstances.FrameForm) == DialogResult.OK)
                    {
                        form.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Create arguments to be sent in ExecuteBatch method.
        /// </summary>
        public string[] CreateBatchArguments()
        {
            // A single placeholder element satisfies ExecuteBatch's exactly-one-argument check.
            return new[] { "arguments" };
        }

        #endregion

        #region Events

        /// <summary>
        /// After a Yes, writes IpSubNet and the mapped PLC code. Index 3 of the reply is the CPU
        /// status: "254" shows the success message, and any other code shows an error translated by
        /// TranslateCPUResponse. A null array shows the generic sending error.
        /// </summary>
        private void BtnPLCIdentification_Click(object sender, EventArgs e)
        {           
            if(VeltebexMessageBox.ShowQuestion(CodeBase.Customization.Oem.GetString("ClusterConfiguration_ConfirmationMessage"),
                    Resources.Strings.ClusterCommand_Description,
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Cs.SetCluConfWrite(IpSubNet,
                                   SelectedItemPLC,
                                   true);

                if (Cs.ClusterResponseCodeArray == null)
                {
                    VeltebexMessageBox.ShowError(
                        string.Format(CultureInfo.InvariantCulture, Resources.Strings.CluConfService_SendingError,
                                      string.Empty));

                    return;
                }

                if (Cs.ClusterResponseCodeArray[3].ToString() != "254")
                {
                    VeltebexMessageBox.ShowError(TranslateCPUResponse(Cs.ClusterResponseCodeArray[3].ToString()));
                    return;
                }

                VeltebexMessageBox.ShowMessage(TranslateCPUResponse(Cs.ClusterResponseCodeArray[3].ToString()));
            }
        }

        /// <summary>
        /// Sends the project combo index as chosen. A non-null reply text is shown as an error or
        /// as a message, depending on HasErrorOnProjectSync. A null reply falls back to the generic
        /// sending error.
        /// </summary>
        private void BtnProjectSyn_Click(object sender, EventArgs e)
        {
            Cs.SetProjectSync(SelectedItemPrj);

            if (Cs.ProjectSyncResponseCode != null)
            {
                if (Cs.HasErrorOnProjectSync)
                {
                    VeltebexMessageBox.ShowError(Cs.ProjectSyncResponseCode);
                    return;
                }

                VeltebexMessageBox.ShowMessage(Cs.ProjectSyncResponseCode);
                return;
            }

            VeltebexMessageBox.ShowError(
                string.Format(CultureInfo.InvariantCulture, Resources.Strings.CluConfService_SendingError,
                              string.Empty)
                              );
        }

        private void CbOptionPLC_ValueChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;

            // Stores the raw index; the SelectedItemPLC getter maps it only when the write
            // happens.
            SelectedItemPLC = combo.SelectedIndex;
        }

        private void CbOptionPrj_ValueChanged(object sender, EventArgs e)
        {
            ComboBox combo = (ComboBox)sender;

            SelectedItemPrj = combo.SelectedIndex;
        }

        private void IpTBSubNet_Validated(object sender, EventArgs e)
        {
            // The sender must be the IP text box, as the cast requires; the stored subnet is
            // whatever ReplaceLastOctec returns for "0".
            iptb.IPTextBox ipTextBox = (iptb.IPTextBox)sender;

            IpSubNet = ipTextBox.ReplaceLastOctec("0");
        }

        #endregion

    }
}
