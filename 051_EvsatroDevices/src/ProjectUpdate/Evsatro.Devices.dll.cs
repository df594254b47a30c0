/*
 * Shows two modal prompts for a project update, passes a PLC device stub to update handlers
 * through event arguments, rewrites interface-name parameters on some older devices, and moves a
 * redundancy object out to a temporary XML archive and back again. The prompt forms answer Yes or
 * No through the DialogResult values on their buttons, and the dialog also records whether a
 * backup archive was asked for. Redundancy export finds the object's node in a navigator view,
 * adds the parent nodes in between, groups nodes by structured view and writes each group inside
 * an ExportFile wrapper. The temporary path sits in a static field, so an import only works after
 * an export that returned true. The XML helpers copy a reader's current attribute value or element
 * content to a writer. The CODE_ANALYSIS symbol is defined because the SuppressMessage attribute
 * below only takes effect when it is.
 */
#define CODE_ANALYSIS

namespace Evsatro.Devices.ProjectUpdate
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    using _3S.ElreVia;
    using _3S.ElreVia.Core;
    using _3S.ElreVia.Core.Components;
    using _3S.ElreVia.Core.Device;
    using _3S.ElreVia.Core.Objects;
    using _3S.ElreVia.Core.Views;
    using _3S.ElreVia.DeviceObject;
    using _3S.ElreVia.NavigatorControl;
    using _3S.ElreVia.ObjectCommands;

    using CodeBase.Extensions;
    using CodeBase.Objects;

    using NetExtensions;

    using Evsatro.Utilities;

    using CodesysGuids = Evsatro.Utilities.CodesysGuids;

    /// <summary>
    /// The project update dialog.
    /// </summary>
    public class ProjectUpdateDialog : Form
    {
        /// <summary>
        /// Container for designer components; Dispose releases it only when it is non-null.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel flowLayoutPanel1;
        private FlowLayoutPanel buttonsLayout;
        private Button btnNo;
        private Button btnYes;
        private Button btnSaveBackup;
        private TableLayoutPanel tableLayoutPanel3;
        private Label label1;
        private FlowLayoutPanel pnlQuestionIcon;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectUpdateDialog"/> class.
        /// </summary>
        public ProjectUpdateDialog()
        {
            // Builds the controls first, because the next lines write to pnlQuestionIcon and would
            // fail on a null field otherwise.
            this.InitializeComponent();
            // Starts with no backup requested; only the save-backup click sets this to true.
            this.IsSaveProjectArchive = false;
            // Draws the standard question icon as the panel background instead of using a
            // PictureBox.
            this.pnlQuestionIcon.BackgroundImage = SystemIcons.Question.ToBitmap();
            
            // Sets the title bar after InitializeComponent, so this value replaces any title the
            // resources applied.
            this.Text = ProductOEMCustomization.Name;
        }

        /// <summary>
        /// Gets or sets a value indicating whether is save project archive.
        /// </summary>
        public bool IsSaveProjectArchive { get; set; }

        /// <summary>
        /// The btn save backup_ click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        public void BtnSaveBackup(object sender, EventArgs e)
        {
            // Hides the form before DialogResult is set, so it leaves the screen at once even
            // while the caller is still blocked in ShowDialog.
            this.Hide();
            // Set before DialogResult, so the flag is already true when ShowDialog returns to the
            // caller.
            this.IsSaveProjectArchive = true;
            // On a modal form, assigning DialogResult closes it. The caller therefore receives Yes
            // both from the Yes button and from this button, and must read IsSaveProjectArchive to
            // tell them apart.
            this.DialogResult = DialogResult.Yes;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // When disposing is false the call comes from the finalizer, and other managed objects
            // must not be touched then.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // Runs last so the form's own handles and child controls are released after the
            // components.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the dialog controls.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProjectUpdateDialog));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.buttonsLayout = new FlowLayoutPanel();
            this.btnNo = new Button();
            this.btnYes = new Button();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.btnSaveBackup = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.pnlQuestionIcon = new FlowLayoutPanel();
            this.label1 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.SuspendLayout();

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // tableLayoutPanel2
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonsLayout, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.flowLayoutPanel1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";

            // buttonsLayout
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.btnNo);
            this.buttonsLayout.Controls.Add(this.btnYes);
            this.buttonsLayout.Name = "buttonsLayout";

            // btnNo
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;

            // btnYes
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;

            // flowLayoutPanel1
            this.flowLayoutPanel1.Controls.Add(this.btnSaveBackup);
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";

            // btnSaveBackup
            resources.ApplyResources(this.btnSaveBackup, "btnSaveBackup");
            this.btnSaveBackup.Name = "btnSaveBackup";
            this.btnSaveBackup.UseVisualStyleBackColor = true;
            this.btnSaveBackup.Click += this.BtnSaveBackup;

            // tableLayoutPanel3
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.pnlQuestionIcon, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.label1, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";

            // pnlQuestionIcon
            resources.ApplyResources(this.pnlQuestionIcon, "pnlQuestionIcon");
            this.pnlQuestionIcon.Name = "pnlQuestionIcon";

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // ProjectUpdateDialog
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectUpdateDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.buttonsLayout.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// The project update message.
    /// </summary>
    public class ProjectUpdateMessage : Form
    {
        /// <summary>
        /// Dispose releases this container only when it is non-null.
        /// </summary>
        private IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private FlowLayoutPanel buttonsLayout;
        private Button btnNo;
        private Button btnYes;
        private TableLayoutPanel tableLayoutPanel3;
        private FlowLayoutPanel pnlQuestionIcon;
        private TableLayoutPanel tableLayoutPanel4;
        private Label label1;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectUpdateMessage"/> class.
        /// </summary>
        public ProjectUpdateMessage()
        {
            this.InitializeComponent();
            // Same question icon and product-name title as the dialog; this form has no backup
            // option, so only Yes or No come back.
            this.pnlQuestionIcon.BackgroundImage = SystemIcons.Question.ToBitmap();
            this.Text = ProductOEMCustomization.Name;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from the finalizer.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the message controls.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(ProjectUpdateMessage));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.tableLayoutPanel2 = new TableLayoutPanel();
            this.buttonsLayout = new FlowLayoutPanel();
            this.btnNo = new Button();
            this.btnYes = new Button();
            this.tableLayoutPanel3 = new TableLayoutPanel();
            this.pnlQuestionIcon = new FlowLayoutPanel();
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label1 = new Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.buttonsLayout.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();

            // tableLayoutPanel1
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            // tableLayoutPanel2
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.buttonsLayout, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";

            // buttonsLayout
            resources.ApplyResources(this.buttonsLayout, "buttonsLayout");
            this.buttonsLayout.Controls.Add(this.btnNo);
            this.buttonsLayout.Controls.Add(this.btnYes);
            this.buttonsLayout.Name = "buttonsLayout";

            // btnNo
            resources.ApplyResources(this.btnNo, "btnNo");
            this.btnNo.DialogResult = DialogResult.No;
            this.btnNo.Name = "btnNo";
            this.btnNo.UseVisualStyleBackColor = true;

            // btnYes
            resources.ApplyResources(this.btnYes, "btnYes");
            this.btnYes.DialogResult = DialogResult.Yes;
            this.btnYes.Name = "btnYes";
            this.btnYes.UseVisualStyleBackColor = true;

            // tableLayoutPanel3
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.pnlQuestionIcon, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.tableLayoutPanel4, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";

            // pnlQuestionIcon
            resources.ApplyResources(this.pnlQuestionIcon, "pnlQuestionIcon");
            this.pnlQuestionIcon.Name = "pnlQuestionIcon";

            // tableLayoutPanel4
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            // ProjectUpdateMessage
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProjectUpdateMessage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.buttonsLayout.ResumeLayout(false);
            this.buttonsLayout.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Base for project update events arguments.
    /// </summary>
    public class ProjectUpdatingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectUpdatingEventArgs"/> class.
        /// </summary>
        /// <param name="plcDeviceStub">PLC Device meta stub - not null.</param>
        /// <exception cref="ArgumentNullException">If any argument is null.</exception>
        /// <exception cref="ArgumentException">If plcDeviceStub is not a PLC device.</exception>
        public ProjectUpdatingEventArgs(IMetaObjectStub plcDeviceStub)
            : base()
        {
            // A null stub throws ArgumentNullException here, before the PLC check below could
            // dereference it.
            Contracts.RequireArgNotNull(plcDeviceStub, nameof(plcDeviceStub));
            // A stub that is not a PLC device is rejected with ArgumentException, so every derived
            // argument type holds a PLC device.
            Contracts.Require(
                CodeObject.Devicer.IsPlcDevice(plcDeviceStub),
                nameof(plcDeviceStub),
                "Argument is not a PLC device.");
            // The stub is fixed for the lifetime of the arguments, and ProjectHandle reads through
            // it on every access.
            this.PlcDeviceStub = plcDeviceStub;
        }

        /// <summary>
        /// Gets the handle from project.
        /// </summary>
        public int ProjectHandle => this.PlcDeviceStub.ProjectHandle;

        /// <summary>
        /// Gets the plc device stub.
        /// </summary>
        public IMetaObjectStub PlcDeviceStub { get; }
    }

    /// <summary>
    /// Event arguments detailing this pending query for removing non-nexto objects.
    /// </summary>
    public class QueryRemovingObjectsEventArgs : ProjectUpdatingEventArgs
    {
        /// <summary>
        /// The remove objects.
        /// </summary>
        private readonly List<CodeObject.ObjectRef> removeObjects = new List<CodeObject.ObjectRef>();

        /// <summary>
        /// Initializes a new instance of the <see cref="QueryRemovingObjectsEventArgs"/> class.
        /// </summary>
        /// <param name="plcDeviceStub">
        /// PLC Device meta stub - not null.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If any argument is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If plcDeviceStub is not a PLC device.
        /// </exception>
        public QueryRemovingObjectsEventArgs(IMetaObjectStub plcDeviceStub)
            : base(plcDeviceStub)
        {
        }

        /// <summary>
        /// Schedules a non-nexto object for removal.
        /// </summary>
        /// <param name="removeObject">
        /// The remove object.
        /// </param>
        /// <exception cref="OperationCanceledException">
        /// If was unable to get the reference meta stub.
        /// </exception>
        public void Add(IMetaObjectStub removeObject)
        {
            // Converts the stub to an object reference and passes it to the other overload, so
            // both overloads end up in the same list.
            this.Add(CodeObject.ObjectRef.ToObjectRef(removeObject));
        }

        /// <summary>
        /// Schedules a non-nexto object for removal.
        /// </summary>
        /// <param name="removeObject">
        /// The remove object.
        /// </param>
        public void Add(CodeObject.ObjectRef removeObject)
        {
            // List.Add does not check for duplicates, so an object added twice appears twice in
            // GetObjects.
            this.removeObjects.Add(removeObject);
        }

        /// <summary>
        /// Object to add to remove objects.
        /// </summary>
        /// <param name="removeObjects">
        /// The remove objects.
        /// </param>
        public void AddRange(IEnumerable<CodeObject.ObjectRef> removeObjects)
        {
            // List.AddRange throws ArgumentNullException on a null sequence; null entries inside
            // the sequence are stored as they are.
            this.removeObjects.AddRange(removeObjects);
        }

        /// <summary>
        /// Gets all removable objects gathered.
        /// </summary>
        /// <returns>
        /// The list of objects to remove.
        /// </returns>
        public IList<CodeObject.ObjectRef> GetObjects()
        {
            // Returns a snapshot array, so objects added later do not show up in it. Because an
            // array is fixed-size, calling Add on the returned IList throws NotSupportedException.
            return this.removeObjects.ToArray();
        }
    }

    /// <summary>
    /// Event arguments detailing this pending event related to a legacy code.
    /// </summary>
    public class ResolvingLegacyCodeEventArgs : ProjectUpdatingEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResolvingLegacyCodeEventArgs"/> class.
        /// </summary>
        /// <param name="plcDeviceStub">
        /// PLC Device meta stub - not null.
        /// </param>
        /// <param name="objectGuid">
        /// The object guid from resolving legacy object - not null.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// If any argument is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// If plcDeviceStub is not a PLC device.
        /// </exception>
        public ResolvingLegacyCodeEventArgs(
            IMetaObjectStub plcDeviceStub,
            Guid objectGuid)
            : base(plcDeviceStub)
        {
            // Stored as given; the base constructor has already checked the device stub.
            this.ObjectGuid = objectGuid;
        }

        /// <summary>
        /// Gets the object guid from resolving legacy object.
        /// </summary>
        public Guid ObjectGuid { get; }
    }

    /// <summary>
    /// The update device parameters non nexto.
    /// </summary>
    public static class UpdateDeviceParametersNonNexto
    {
        /// <summary>
        /// The weldera X2 vendor id.
        /// </summary>
        private const string WelderaX2VendorId = "1024";

        /// <summary>
        /// The device sp 13 version.
        /// </summary>
        private static readonly Version DeviceSP13Version = new Version("3.5.13.30");

        /// <summary>
        /// Gets the all devices X2.
        /// </summary>
        /// <returns>The devices.</returns>
        public static IEnumerable<IDeviceDescription> GetAllDevicesX2()
        {
            // Cast throws InvalidCastException if the repository holds an object that is not an
            // IDeviceDescription. Contains matches a substring, so an id such as "10245" matches
            // as well. The query is lazy and runs again each time it is enumerated.
            return AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>()
                .Where(devDesc => devDesc.DeviceIdentification.Id.Contains(WelderaX2VendorId));
        }

        /// <summary>
        /// Updates EtherCAT device type in project.
        /// </summary>
        /// <param name="deviceStub">The device stub.</param>
        /// <param name="deviceIdentification">Identify the device.</param>
        public static void UpdateEthercatParameter(
            IMetaObjectStub deviceStub,
            IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification.Type != 64 || new Version(deviceIdentification.Version) >= DeviceSP13Version)
            {
                return;
            }

            // The edit runs as a callback inside TryModifyAndSaveObject, so the read and the
            // write-back both happen within one modify-and-save on the device object.
            new DeviceEditor(deviceStub).TryModifyAndSaveObject(
                editor =>
                    {
                        // The callback receives the editor as a base type and casts it back to
                        // DeviceEditor to reach GetConnector and the parameter indexer.
                        var deviceEditor = (DeviceEditor)editor;
                        // Picks the connector whose module type is 64; its ConnectorId then
                        // addresses the parameter in the indexer.
                        var iec = deviceEditor.GetConnector(c => c.ModuleType == 64, false);
                        var iecIdx = iec.ConnectorId;
                        // Reads parameter 805457920 of that connector as a string; the stored
                        // value includes its single quotes.
                        var rPar = deviceEditor[iecIdx, 805457920L, null, false];
                        // Case-insensitive mapping that keeps the quotes: 'enet1' and 'X2 EtherCAT
                        // (LAN A)' both become 'LAN A'. Any other value passes through unchanged.
                        rPar = rPar.Equals("'ENET1'", StringComparison.InvariantCultureIgnoreCase)
                               || rPar.Equals("'X2 EtherCAT (LAN A)'", StringComparison.InvariantCultureIgnoreCase)
                                   ? "'LAN A'"
                                   : rPar;
                        // Writes the value back even when it is unchanged.
                        deviceEditor[iecIdx, 805457920L, null, false] = rPar;
                    });
        }

        /// <summary>
        /// Update ethernet parameters.
        /// </summary>
        /// <param name="deviceStub">The device stub.</param>
        /// <param name="deviceIdentification">The device identification.</param>
        public static void UpdateEthernetParameter(
            IMetaObjectStub deviceStub,
            IDeviceIdentification deviceIdentification)
        {
            if (deviceIdentification.Type != 110 || new Version(deviceIdentification.Version) >= DeviceSP13Version)
            {
                return;
            }

            new DeviceEditor(deviceStub).TryModifyAndSaveObject(
                editor =>
                    {
                        var deviceEditor = (DeviceEditor)editor;
                        // The parameter lives on the connector whose module type is 111, not on a
                        // connector of the device's own type.
                        var iec = deviceEditor.GetConnector(c => c.ModuleType == 111, false);
                        var iecIdx = iec.ConnectorId;
                        // Parameter 12 holds a double-quoted string, unlike the single-quoted
                        // EtherCAT value.
                        var rPar = deviceEditor[iecIdx, 12L, null, false];
                        // Case-insensitive: "ENET1" becomes "LAN A" and other values are kept.
                        rPar = rPar.Equals("\"ENET1\"", StringComparison.InvariantCultureIgnoreCase) ? "\"LAN A\"" : rPar;
                        if (rPar.Equals(rPar, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // "SMSC95001" becomes "LAN B". A value already mapped to "LAN A"
                            // cannot match here, so at most one rename applies.
                            rPar = rPar.Equals("\"SMSC95001\"", StringComparison.InvariantCultureIgnoreCase)
                                       ? "\"LAN B\""
                                       : rPar;
                        }

                        // Writes the value back inside the same modify-and-save callback, whether
                        // or not it changed.
                        deviceEditor[iecIdx, 12L, null, false] = rPar;
                    });
        }
    }

    /// <summary>
    /// The update redundancy configuration.
    /// </summary>
    public static class UpdateRedundancyConfiguration
    {
        /// <summary>
        /// The selected path.
        /// </summary>
        private static string selectedPath;

        /// <summary>
        /// Gets or sets the active application.
        /// </summary>
        public static ISVNode Application
        {
            get;
            set;
        }

        /// <summary>
        /// This methodology export redundancy configuration.
        /// </summary>
        /// <param name="imoRed">Meta object of redundancy.</param>
        /// <returns>False, with nothing exported, when no navigator shows the object's node.</returns>
        public static bool ExportRedundancyConfiguration(IMetaObject imoRed)
        {
            // Read once; its ActiveApplication guid is compared with each navigator node below.
            var primaryProject = AP.Engine.Projects.PrimaryProject;
            // Reset so a value from an earlier call does not survive when no navigator shows the
            // active application.
            Application = null;
            // One-element array because PerformExport takes an array of nodes; slot 0 stays null
            // until the object's node is found.
            var selectedItems = new ISVNode[1];
            // Every view of the frame is scanned, and only navigator controls are searched for
            // nodes.
            foreach (var view in AP.Engine.Frame.GetViews())
            {
                if (view is INavigatorControl navigatorControl)
                {
                    foreach (var treeNode in navigatorControl.AllSVNodes)
                    {
                        // A node matching the active application is taken as Application; the
                        // else-if means that same node is never also taken as the exported object.
                        if (treeNode.ObjectGuid == primaryProject.ActiveApplication)
                        {
                            Application = treeNode;
                        }
                        else if (treeNode.ObjectGuid == imoRed.ObjectGuid)
                        {
                            selectedItems[0] = treeNode;
                        }

                        // The break leaves only the node loop of the current navigator; the outer
                        // loop still goes on through the remaining views.
                        if (Application != null && selectedItems[0] != null)
                        {
                            break;
                        }
                    }
                }
            }

            // Without a node there is nothing to export, so the path is cleared and false tells
            // the caller not to import.
            if (selectedItems[0] == null)
            {
                selectedPath = null;
                return false;
            }

            // Starts from the globally active profile; the project's own profile replaces it below
            // when a primary project exists.
            var prof = ComponentManager.Singleton.ActiveProfile;
            var profName = ComponentManager.Singleton.ActiveProfileName;
            if (AP.Engine.Projects.PrimaryProject != null)
            {
                // GetProfile writes the project's profile and profile name into the two locals
                // through out parameters.
                AP.ObjectMgr.GetProfile(AP.Engine.Projects.PrimaryProject.Handle, out prof, out profName);
            }

            // GetTempFileName creates an empty file; File.Create in DoExport later opens and
            // truncates it.
            selectedPath = Path.GetTempFileName();

            // The reporter ignores every message, so archive warnings are not shown to the user.
            IArchiveReporter rep = new ArchiveReporter();
            PerformExport(selectedItems, selectedPath, prof, profName, rep);
            return true;
        }

        /// <summary>
        /// This method will import redundancy configuration.
        /// </summary>
        public static void ImportRedundancyConfiguration()
        {
            var importRedunancyObject = new ImportRedunancyObject();
            // A one-item list holding the path saved by the last export.
            IEnumerable<string> imports = new List<string> { selectedPath };
            // Imports into the current primary project; the two null arguments are passed through
            // to ImportRedunancyObject as they are.
            importRedunancyObject.Import(
                AP.Engine.Projects.PrimaryProject.Handle,
                imports,
                null,
                null);
        }

        /// <summary>
        /// This methodology performs export.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="destination">The destination.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="profileName">The profile name.</param>
        /// <param name="archiveReporter">The archive reporter.</param>
        internal static void PerformExport(
            ISVNode[] nodes,
            string destination,
            Profile profile,
            string profileName,
            IArchiveReporter archiveReporter)
        {
            // Returns without starting a lengthy operation when there is nothing to export.
            if ((nodes == null) || (nodes.Length == 0))
            {
                return;
            }

            var engine = AP.Engine;
            // Puts the host into a lengthy-operation state whose callback receives progress and
            // abort requests.
            var callback = engine.StartLengthyOperation();
            // Lets the user abort; ProgressReporter checks Aborting after each node and throws to
            // stop the export.
            callback.Abortable = true;
            try
            {
                // A cancel exception from the progress handler passes through here, and the
                // finally block below still runs.
                ExportToFile(nodes, destination, profile, profileName, callback, archiveReporter);
            }
            finally
            {
                // Finish runs on success and on failure alike, so the lengthy-operation state is
                // always ended.
                if (callback != null)
                {
                    callback.Finish();
                }
            }
        }

        /// <summary>
        /// Dump inner xml.
        /// </summary>
        /// <param name="writer">Xml writer.</param>
        /// <param name="source">Xml source.</param>
        internal static void DumpInnerXml(XmlTextWriter writer, XmlReader source)
        {
            // Current node is neither an element or attribute, move to next node.
            if (source.ReadState == ReadState.Interactive)
            {
                // Any other node type, such as text or a comment, is skipped by reading one node
                // ahead, and nothing is written.
                if (source.NodeType != XmlNodeType.Attribute && source.NodeType != XmlNodeType.Element)
                {
                    source.Read();
                    return;
                }

                // Copies the reader's namespace handling to the writer first, so prefixes are
                // treated the same way on both sides.
                SetNamespacesFlag(writer, source);

                // write the Xml node
                if (source.NodeType == XmlNodeType.Attribute)
                {
                    // Keeps the attribute's original quote character in the output.
                    writer.QuoteChar = source.QuoteChar;
                    WriteAttributeValue(writer, source);
                }

                // For an element only its content is copied; WriteNode does not write the
                // element's own start and end tags.
                if (source.NodeType == XmlNodeType.Element)
                {
                    WriteNode(writer, source, false);
                }
            }
        }

        /// <summary>
        /// Exports to file.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="file">The file.</param>
        /// <param name="profile">The profile.</param>
        /// <param name="profileName">The profile name.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="archiveReporter">The archive reporter.</param>
        private static void ExportToFile(
            ISVNode[] nodes,
            string file,
            Profile profile,
            string profileName,
            IProgressCallback callback,
            IArchiveReporter archiveReporter)
        {
            // Selected nodes keyed by object guid, so ancestor checks are hash lookups.
            var always = new Hashtable();
            var extra = new Hashtable();

            foreach (ISVNode node in nodes)
            {
                // A later node with the same guid replaces an earlier one in this table.
                always[node.ObjectGuid] = node;
            }

            // For each selected node, finds its highest selected ancestor and collects the
            // unselected nodes between the two.
            foreach (ISVNode node in nodes)
            {
                var p = node;
                if (p.Parent != null)
                {
                    ISVNode f = null;
                    // Walks to the root; f ends as the topmost selected ancestor, because each
                    // match higher up overwrites it.
                    while (p.Parent != null)
                    {
                        p = p.Parent;
                        if (always.ContainsKey(p.ObjectGuid))
                        {
                            f = p;
                        }
                    }

                    // If no ancestor is selected the node is exported alone, with no extra
                    // parents.
                    if (f != null)
                    {
                        p = node;
                        // Second walk from the node up to f. With A and A/B/C selected, C finds f
                        // = A and adds B to extra, so the archive keeps the A-to-C path.
                        while (p.Parent != f)
                        {
                            p = p.Parent;
                            if (!always.ContainsKey(p.ObjectGuid))
                            {
                                extra[p.ObjectGuid] = p;
                            }
                        }
                    }
                }
            }

            // A parent shared by several selected nodes is collected only once, because extra is
            // keyed by guid.
            foreach (ISVNode node in extra.Values)
            {
                // Requests the meta object stub for each added parent; the returned value is not
                // kept.
                AP.ObjectMgr.GetMetaObjectStub(node.ProjectHandle, node.ObjectGuid);
            }

            // Selected nodes come first in their given order, followed by the added parents.
            var list = new ArrayList();
            list.AddRange(nodes);
            list.AddRange(extra.Values);
            var nds = new ISVNode[list.Count];
            list.CopyTo(nds);
            // The combined array is passed on, where it is grouped by structured view.
            DoExport(nds, file, profile, profileName, callback, archiveReporter);
        }

        /// <summary>
        /// Do export.
        /// </summary>
        /// <param name="nodes">Nodes.</param>
        /// <param name="fileName">File name.</param>
        /// <param name="profile">Profile.</param>
        /// <param name="profileName">Profile name.</param>
        /// <param name="callback">Callback.</param>
        /// <param name="archiveReporter">Archive Reporter.</param>
        [SuppressMessage(
            "Microsoft.Globalization",
            "CA1305:SpecifyIFormatProvider",
            Justification = "TODO: Fix and remove this when possible.")]
        private static void DoExport(
            ISVNode[] nodes,
            string fileName,
            Profile profile,
            string profileName,
            IProgressCallback callback,
            IArchiveReporter archiveReporter)
        {
            // An empty array creates no file and writes nothing.
            if (nodes.Length == 0)
            {
                return;
            }

            // A working copy that shrinks as nodes are assigned to groups; the loop ends once it
            // is empty.
            var svnodes = new ArrayList(nodes);
            var hash = new Hashtable();
            // Each pass takes the view of the first remaining node and pulls every node with that
            // same view into one group.
            while (svnodes.Count > 0)
            {
                var view = ((ISVNode)svnodes[0]).StructuredView;
                var lst = new ArrayList();
                // Keeps the nodes in their original order within each group.
                for (var i = 0; i < svnodes.Count; i++)
                {
                    if (((ISVNode)svnodes[i]).StructuredView == view)
                    {
                        lst.Add(svnodes[i]);
                        // After RemoveAt the next node moves into slot i, so i-- makes the loop
                        // look at that slot again.
                        svnodes.RemoveAt(i);
                        i--;
                    }
                }

                // Groups whose view is not an IStructuredView2 are dropped and never reach the
                // file.
                if (view is IStructuredView2)
                {
                    var nds = new ISVNode[lst.Count];
                    lst.CopyTo(nds);
                    // Keyed by view guid; if two view objects share a guid, the later group
                    // replaces the earlier one.
                    hash[view.StructuredViewGuid] = nds;
                }
            }

            // The using block closes the file even when a cancel exception leaves CopyToStream
            // early.
            using (var stream = File.Create(fileName))
            {
                // Connects per-node progress events to the lengthy-operation callback for this
                // file.
                var progressReporter = new ProgressReporter(callback, fileName);

                // The wrapper is written as raw UTF-8 bytes, and each view writes its own archive
                // into the same stream between the tags.
                var bytes = Encoding.UTF8.GetBytes($"<ExportFile>{Environment.NewLine}");
                stream.Write(bytes, 0, bytes.Length);
                // Hashtable key order is not defined, so groups may be written in any order.
                foreach (Guid guid in hash.Keys)
                {
                    var nodes2 = (ISVNode[])hash[guid];
                    // Each group's view comes from its first node, since all nodes in a group
                    // share that view.
                    var sview = nodes2[0].StructuredView as IStructuredView2;
                    if (sview != null)
                    {
                        // The "B" format writes the guid in braces, so the element reads
                        // Guid="{...}".
                        bytes = Encoding.UTF8.GetBytes(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                @"  <StructuredView Guid=""{0}"">{1}",
                                guid.ToString("B"),
                                Environment.NewLine));
                        stream.Write(bytes, 0, bytes.Length);
                        // Views that support it also receive the profile and the archive reporter;
                        // older views use the shorter overload below.
                        if (sview is IStructuredView4 sview4)
                        {
                            sview4.CopyToStream(
                                nodes2,
                                stream,
                                CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER,
                                profile,
                                profileName,
                                false, 
                                progressReporter.HandleProgress,
                                archiveReporter);
                        }
                        else
                        {
                            // Older overload without profile or reporter, using the same compact
                            // XML archive writer.
                            sview.CopyToStream(
                                nodes2,
                                stream,
                                CodesysGuids.GUID_COMPACTXMLARCHIVEWRITER,
                                false,
                                progressReporter.HandleProgress);
                        }

                        // Closes this view's element after its archive content.
                        bytes = Encoding.UTF8.GetBytes($"  </StructuredView>{Environment.NewLine}");
                        stream.Write(bytes, 0, bytes.Length);
                    }
                }

                // Closes the wrapper; the file then holds one StructuredView element per exported
                // group.
                bytes = Encoding.UTF8.GetBytes($"</ExportFile>{Environment.NewLine}");
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// This methodology set the namespace flags.
        /// </summary>
        /// <param name="writer">XmlTextWriter being used.</param>
        /// <param name="source">Origin xmlReader file.</param>
        private static void SetNamespacesFlag(XmlTextWriter writer, XmlReader source)
        {
            // Only these two reader types expose a Namespaces flag; for any other reader the
            // writer's setting stays as it is.
            if (source is XmlTextReader xmlText)
            {
                writer.Namespaces = xmlText.Namespaces;
            }
            else if (source is XmlValidatingReader xmlValid)
            {
                writer.Namespaces = xmlValid.Namespaces;
            }
        }

        /// <summary>
        /// Write attribute value.
        /// </summary>
        /// <param name="writer">XmlTextWriter being used.</param>
        /// <param name="source">Origin xmlReader file.</param>
        private static void WriteAttributeValue(XmlTextWriter writer, XmlReader source)
        {
            // Saves the attribute name, because ReadAttributeValue moves the reader into the
            // value's child nodes.
            var elementName = source.Name;
            // An attribute value can be split into text and entity-reference parts; each part is
            // written in turn so entity references stay references.
            while (source.ReadAttributeValue())
            {
                // An entity reference is written as a reference, not expanded, so &amp;foo; comes
                // out as &amp;foo; rather than as its replacement text.
                if (source.NodeType == XmlNodeType.EntityReference)
                {
                    writer.WriteEntityRef(source.Name);
                }
                else
                {
                    writer.WriteString(source.Value);
                }
            }

            // Moves back to the attribute node, so the caller's reader is where it was before the
            // value was read.
            source.MoveToAttribute(elementName);
        }

        /// <summary>
        /// Writes a node.
        /// </summary>
        /// <param name="writer">XmlTextWriter being used.</param>
        /// <param name="source">Origin xmlReader file.</param>
        /// <param name="defAttr">Def Attribute.</param>
        private static void WriteNode(XmlTextWriter writer, XmlReader source, bool defAttr)
        {
            // Depth -1 when nothing has been read yet, so the whole document is copied; otherwise
            // only nodes deeper than the current one are copied.
            var d = source.NodeType == XmlNodeType.None ? -1 : source.Depth;
            // Stops at the first node not deeper than d. With the reader on &lt;a&gt; in
            // &lt;a&gt;&lt;b x="1"/&gt;t&lt;/a&gt;, it writes &lt;b x="1" /&gt;t and stops on
            // &lt;/a&gt;.
            while (source.Read() && d < source.Depth)
            {
                switch (source.NodeType)
                {
                    case XmlNodeType.Element:
                        // Keeps the source prefix and namespace URI on the copied element.
                        writer.WriteStartElement(source.Prefix, source.LocalName, source.NamespaceURI);
                        // Set before the attributes are written, so they use the source element's
                        // quote character.
                        writer.QuoteChar = source.QuoteChar;
                        // defAttr decides whether attributes that come only from schema or DTD
                        // defaults are copied too.
                        writer.WriteAttributes(source, defAttr);
                        // An empty element produces no EndElement node, so it has to be closed
                        // here.
                        if (source.IsEmptyElement)
                        {
                            writer.WriteEndElement();
                        }

                        break;
                    case XmlNodeType.Text:
                        writer.WriteString(source.Value);
                        break;
                    case XmlNodeType.CDATA:
                        writer.WriteCData(source.Value);
                        break;
                    case XmlNodeType.EntityReference:
                        writer.WriteEntityRef(source.Name);
                        break;
                    case XmlNodeType.XmlDeclaration:
                    // An XML declaration is written through WriteProcessingInstruction, which also
                    // accepts the name "xml".
                    case XmlNodeType.ProcessingInstruction:
                        writer.WriteProcessingInstruction(source.Name, source.Value);
                        break;
                    case XmlNodeType.Comment:
                        writer.WriteComment(source.Value);
                        break;
                    case XmlNodeType.DocumentType:
                        // The public and system identifiers are read as the PUBLIC and SYSTEM
                        // attributes of the doctype node.
                        writer.WriteDocType(
                            source.Name,
                            source.GetAttribute("PUBLIC"),
                            source.GetAttribute("SYSTEM"),
                            source.Value);
                        break;
                    case XmlNodeType.SignificantWhitespace:
                    case XmlNodeType.Whitespace:
                        writer.WriteWhitespace(source.Value);
                        break;
                    case XmlNodeType.EndElement:
                        // A full end tag always writes the closing tag, even for an element with
                        // no content.
                        writer.WriteFullEndElement();
                        break;
                }
            }

            // Consumes the end tag of the node the copy started from, leaving the reader on the
            // node after it.
            if (d == source.Depth && source.NodeType == XmlNodeType.EndElement)
            {
                source.Read();
            }
        }

        /// <summary>
        /// The archive reporter class.
        /// </summary>
        internal class ArchiveReporter : IArchiveReporter
        {
            /// <summary>
            /// The cancel.
            /// </summary>
            /// <param name="message">The message.</param>
            public void Cancel(string message)
            {
            }

            /// <summary>
            ///  Handler used to warn users.
            /// </summary>
            /// <param name="message"> The message.</param>
            public void Warn(string message)
            {
            }
        }

        /// <summary>
        /// The progress reporter class.
        /// </summary>
        internal class ProgressReporter
        {
            /// <summary>
            /// The callback.
            /// </summary>
            private IProgressCallback callback;

            /// <summary>
            /// The file name.
            /// </summary>
            private string fileName;

            /// <summary>
            /// Initializes a new instance of the <see cref="ProgressReporter"/> class.
            /// </summary>
            /// <param name="callback">The callback.</param>
            /// <param name="fileName">The file name.</param>
            public ProgressReporter(IProgressCallback callback, string fileName)
            {
                // Both values are kept for the lifetime of a single export; only the callback is
                // used when progress is reported.
                this.callback = callback;
                this.fileName = fileName;
            }

            /// <summary>
            /// Handle progress.
            /// </summary>
            /// <param name="sender">
            /// The sender.
            /// </param>
            /// <param name="e">
            /// The e.
            /// </param>
            public void HandleProgress(object sender, StructuredViewCopyNodeEventArgs e)
            {
                // Shows the name of the node being archived as the current task.
                this.callback.TaskProgress(e.SVNode.Name);
                // Checked after each node, so an abort takes effect between nodes, not in the
                // middle of one.
                if (this.callback.Aborting)
                {
                    // The exception passes up through CopyToStream and DoExport, which closes the
                    // file, to PerformExport, whose finally block ends the lengthy operation.
                    throw new CancelledByUserException();
                }
            }
        }
    }
}
