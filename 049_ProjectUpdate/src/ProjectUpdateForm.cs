/*
 * Shows the active application's current PLC device, last saved software name and version, runtime
 * system and, for Nexto projects, its profile, and lets the user pick a target device, runtime and
 * profile. The constructor reads the primary project once into readonly fields, then fills the
 * lists and labels. Choosing a device raises SelectedIndexChanged, which rebuilds the runtime
 * list. Pressing Apply sets DialogResult to Yes and packs the choice into ProjectUpdateArguments
 * for the caller to read after the form closes. Escape sets Cancel instead.
 */
namespace ProjectUpdate;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;
using CodeBase;
using CodeBase.Helper;
using CodeBase.Customization;
using CodeBase.Customization.Helpers;
using static CodeBase.Customization.Oem;
using CodeObject;
using Key;
using ProjectUpdate.Resources;
using Strings = ProjectUpdate.Resources.Strings;
using Evsatro.Utilities;

public class ProjectUpdateForm : Form
{
    /// <summary>
    /// These fields are assigned only when a primary project exists. The Fill methods dereference
    /// them, which is why they are called only inside that branch.
    /// </summary>
    private readonly IMetaObjectStub appStub;
    private readonly IDeviceObject plcDevObj;
    private readonly IDeviceIdentification plcDevIdent;
    private readonly bool isNextoProject;
    private readonly bool isRedundantProject;
    private IContainer components;
    private TableLayoutPanel mainLayout;
    private GroupBox groupBox2;
    private TableLayoutPanel tableLayoutPanel3;
    private Label lblNewProjectConfiguration;
    private Label lblDeviceModel;
    private GroupBox groupBox1;
    private TableLayoutPanel tableLayoutPanel4;
    private Panel panel3;
    private Label lblCurrentProfile;
    private Panel panel2;
    private Label label1;
    private Label label2;
    private Label lblCurrentProjectConfiguration;
    private Panel panel1;
    private Label blbDeviceModel;
    private Label lblProfile;
    private ComboBox cbSelectProfile;
    private ComboBox cbDeviceModel;
    private ComboBox cbMasterToolVersion;
    private Label lblMasterToolVersion;
    private Label RtsLbl;
    private Label currentRtsLbl;
    private Panel currentRtsPl;
    private Label currentRts;
    private ComboBox RtsCb;
    private Button btnApplyUpdate;

    public ProjectUpdateForm()
    {
        this.InitializeComponent();
        this.lblNewProjectConfiguration.Text = ProductOEMCustomization.Name;
        // Without a primary project nothing is filled and ProjectUpdateArguments stays null rather
        // than an empty array.
        if (AP.PrimaryProject is { } primaryProject)
        {
            this.appStub = primaryProject.GetActiveApplication();
            this.plcDevObj = this.appStub.GetPlcDeviceFrom().To<IDeviceObject>(false);
            this.plcDevIdent = this.plcDevObj.DeviceIdentification;
            this.isNextoProject = AP.NextoSystem.Looks.Target.IsDevice(this.plcDevObj);
            this.isRedundantProject = AP.Deps.RedundancyHelper.IsRedundantFrom(this.appStub);

            // Filling the device list first selects a default device. That selection fires
            // OnSelectDeviceChanged, so the runtime combo is populated before the remaining fills
            // run.
            this.FillDevicesComboBox();
            this.FillMastertoolVersionsComboBox();
            this.FillCurrentProject();
            this.FillCurrentRts();
            if (this.isNextoProject)
            {
                this.FillProfilesComboBox();
            }

            this.cbSelectProfile.Visible = this.isNextoProject;
            this.lblProfile.Visible = this.isNextoProject;
            this.panel3.Visible = this.isNextoProject;
            this.label1.Visible = this.isNextoProject;
            this.Icon = ProductOEMCustomization.FormIcon;
            this.ProjectUpdateArguments = Array.Empty<string>();
        }
    }

    public string[] ProjectUpdateArguments { get; private set; }

    private void FillDevicesComboBox()
    {
        this.cbDeviceModel.Items.Clear();
        this.cbDeviceModel.Items.AddRange(this.FilterDevices());
        // Sorting after AddRange orders entries by their ToString, the device name.
        // SetDefaultDeviceToCombobox therefore looks the default up by index afterwards.
        this.cbDeviceModel.Sorted = true;
        this.SetDefaultDeviceToCombobox();
    }

    private void FillMastertoolVersionsComboBox()
    {
        // The only entry is the running software's own version stage, so this combo shows
        // information and offers no real choice.
        var version = VersionConverter.GetVersionStage(SoftwareInformation.CurrentVersion.Version.ToString());
        this.cbMasterToolVersion.Items.Clear();
        this.cbMasterToolVersion.Items.Add(version);
        this.cbMasterToolVersion.SelectedItem = version;
    }

    private void FillCurrentProject()
    {
        var project = this.appStub.GetProject();

        var softVersion = AP.Deps.StorageFormat.GetSoftwareVersionWhereLastSaved(project);
        var softwareNameFound = AP.Deps.StorageFormat.GetSoftwareNameWhereLastSaved(project);
        // A project with no recorded saving version shows the localized unknown text instead.
        var version = softVersion is null
            ? Strings.ProjectUpdateForm_UnknownVersion
            : VersionConverter.GetVersionStage(softVersion);

        this.blbDeviceModel.Text = this.plcDevObj.DeviceInfo.Name;
        this.lblCurrentProjectConfiguration.Text = softwareNameFound;
        this.lblMasterToolVersion.Text = version;
    }

    private void FillCurrentRts()
    {
        // Only the first runtime defined for the current device id and version is shown. If none
        // is found, the label keeps its designer text.
        var rts = WizardRtsHelper.GetRtsDefinedById(this.plcDevIdent.Id, this.plcDevIdent.Version).ToList();
        if (rts.Count > 0)
        {
            this.currentRts.Text = rts.First().Value;
        }
    }

    private void FillProfilesComboBox()
    {
        var plcDevStub = this.plcDevObj.ToStub();
        var projectProfile = AP.Deps.ProjectProfileProvider.GetProfileNameFrom(plcDevStub);
        // A redundant project is offered only the profile it already has. Other projects are
        // offered every profile that at least one update validator accepts for the current device.
        var profiles = this.isRedundantProject
            ? Profiles.GetProfiles(profileName => profileName == projectProfile)
            : Profiles.GetProfiles(profileName => AP.Deps.UpdateValidators.Any(c => c.IsAcceptedProfile(this.plcDevIdent, profileName)));
        this.cbSelectProfile.DisplayMember = nameof(LocalizedProfile.LocalizedName);
        this.cbSelectProfile.ValueMember = nameof(LocalizedProfile.Name);
        this.cbSelectProfile.DataSource = new BindingSource(profiles, null);
        var profileDisplayName = Profiles.GetLocalizedProfileName(projectProfile);
        // A profile without a localized name leaves the label empty.
        this.lblCurrentProfile.Text = profileDisplayName ?? string.Empty;
        this.cbSelectProfile.SelectedValue = projectProfile;
    }

    private DeviceDescriptionEntry[] FilterDevices()
    {
        return OemWizardHelper.GetAllowedPlcs(AP.Deps.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>().Where(this.IsDeviceAccepted)
            .GroupBy(entry => entry.DeviceIdentification.Id)
            .Select(g => g.OrderByDescending(dev => ToVersion(dev.DeviceIdentification.Version)).First()))
            .Select(dev => new DeviceDescriptionEntry(dev))
            .ToArray();
    }

    private bool IsDeviceAccepted(IDeviceDescription devDescription)
    {
        // A device that fails the repository filter is rejected before any project-specific rule
        // is applied.
        if (!AP.Deps.DeviceFilterFactory.Create(0x1000, 0x1006).Match(devDescription))
        {
            return false;
        }

        // A redundant project may only stay on a device with the same id as its current one.
        if (this.isRedundantProject)
        {
            return this.plcDevIdent.Id.Equals(devDescription.DeviceIdentification.Id, StringComparison.InvariantCulture);
        }

        // A Nexto project accepts a device when any validator allows switching from the current
        // device. Any other project accepts only devices that are not Nexto targets.
        return this.isNextoProject
            ? AP.Deps.UpdateValidators.Any(c => c.IsAcceptedDevice(this.plcDevIdent, devDescription.DeviceIdentification))
            : !AP.NextoSystem.Looks.Target.IsDevice(devDescription.DeviceIdentification);
    }

    private void SetDefaultDeviceToCombobox()
    {
        var matchedDevices = this.cbDeviceModel.Items
            .OfType<DeviceDescriptionEntry>()
            .Where(device => this.plcDevIdent.Id.Equals(device.DeviceIdentification.Id, StringComparison.OrdinalIgnoreCase));

        // Selects the entry whose id matches the current device. Otherwise it selects the first
        // entry, or -1 when the list is empty, in which case no change event fires.
        this.cbDeviceModel.SelectedIndex = matchedDevices.Any()
            ? this.cbDeviceModel.Items.IndexOf(matchedDevices.FirstOrDefault())
            : this.cbDeviceModel.Items.Count > 0 ? 0 : -1;
    }

    private void RefreshRtsFields()
    {
        // This runtime lookup uses the project's current device id, not the device selected in the
        // combo.
        var hasAllowedRts = WizardRtsHelper.GetRtsAllowed(this.plcDevObj.DeviceIdentification.Id).Any();

        this.RtsCb.Visible = this.RtsCb.Enabled;
        this.RtsLbl.Visible = this.RtsCb.Enabled;
        // The expression reduces to hasAllowedRts alone. The current-runtime row therefore depends
        // only on the current device, while the runtime combo and its label follow RtsCb.Enabled.
        this.currentRtsLbl.Visible = (this.RtsCb.Enabled && hasAllowedRts) || hasAllowedRts;
        this.currentRtsPl.Visible = (this.RtsCb.Enabled && hasAllowedRts) || hasAllowedRts;
        this.currentRts.Visible = (this.RtsCb.Enabled && hasAllowedRts) || hasAllowedRts;
    }

    private static void FIllComboBox(ComboBox comboBox, object[] items)
    {
        // The old selection is kept if it is still in the new items. For example, "A" stays
        // selected in ["B","A"], but in ["B","C"] the index falls to -1 and then becomes 0,
        // selecting "B". An empty list disables the combo.
        var selectedItem = comboBox.SelectedItem;
        comboBox.Items.Clear();
        comboBox.Items.AddRange(items);
        var hasItems = comboBox.Items.Count > 0;
        if (hasItems)
        {
            if (selectedItem is not null)
            {
                comboBox.SelectedItem = selectedItem;
            }

            if (comboBox.SelectedIndex < 0)
            {
                comboBox.SelectedIndex = 0;
            }
        }

        comboBox.Enabled = hasItems;
    }

    private void BtnApplyUpdate_Click(object sender, EventArgs e)
    {
        // Setting DialogResult on a dialog closes it only after this handler returns, so the
        // arguments below are still filled in time.
        this.DialogResult = DialogResult.Yes;
        var deviceToUpdate = (this.cbDeviceModel.SelectedItem as DeviceDescriptionEntry)!.DeviceIdentification;
        // When a runtime is chosen, the target becomes the newest device description the helper
        // returns for that runtime's id and version.
        if (this.RtsCb.SelectedItem is { } rtsValue)
        {
            var rts = WizardRtsHelper.GetRtsByValue(deviceToUpdate.Id, rtsValue.ToString()).FirstOrDefault();
            deviceToUpdate = DeviceHelper.GetNewestDeviceDescriptionByVersionRange(0x1000, rts.Id, rts.Version).DeviceIdentification;
        }

        // With no profile bound, as in non-Nexto projects, the third argument is an empty string.
        var profileSelected = string.Empty;
        if (this.cbSelectProfile.SelectedValue is not null)
        {
            profileSelected = this.cbSelectProfile.SelectedValue.ToString();
        }

        // Argument order is device id, device version, profile name.
        this.ProjectUpdateArguments = [deviceToUpdate.Id, deviceToUpdate.Version, profileSelected];
    }

    private void ProjectUpdateForm_KeyDown(object sender, KeyEventArgs e)
    {
        // KeyPreview is set in InitializeComponent, so the form sees Escape even when a child
        // control has focus.
        if (e.KeyCode == Keys.Escape)
        {
            this.DialogResult = DialogResult.Cancel;
        }
    }

    private void RefreshRtsComboBox()
    {
        if (this.cbDeviceModel.SelectedItem is not DeviceDescriptionEntry device)
        {
            return;
        }

        var allowedRts = WizardRtsHelper.GetRtsValues(device.DeviceIdentification.Id);
        FIllComboBox(this.RtsCb, allowedRts.ToArray());
    }

    /// <summary>
    /// The runtime combo must be refilled first, because RefreshRtsFields reads the RtsCb.Enabled
    /// value that FIllComboBox sets.
    /// </summary>
    private void OnSelectDeviceChanged(object? sender, EventArgs e)
    {
        this.RefreshRtsComboBox();
        this.RefreshRtsFields();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the controls and applies their localized layout from resources. Current values sit in
    /// the left group box, new choices in the right one, and the Apply button sits under the right
    /// column. Event handlers are also wired here.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(ProjectUpdateForm));
        this.mainLayout = new TableLayoutPanel();
        this.groupBox1 = new GroupBox();
        this.tableLayoutPanel4 = new TableLayoutPanel();
        this.panel3 = new Panel();
        this.lblCurrentProfile = new Label();
        this.panel2 = new Panel();
        this.lblMasterToolVersion = new Label();
        this.label1 = new Label();
        this.label2 = new Label();
        this.lblCurrentProjectConfiguration = new Label();
        this.panel1 = new Panel();
        this.blbDeviceModel = new Label();
        this.currentRtsLbl = new Label();
        this.currentRtsPl = new Panel();
        this.currentRts = new Label();
        this.groupBox2 = new GroupBox();
        this.tableLayoutPanel3 = new TableLayoutPanel();
        this.lblProfile = new Label();
        this.lblDeviceModel = new Label();
        this.lblNewProjectConfiguration = new Label();
        this.cbDeviceModel = new ComboBox();
        this.cbMasterToolVersion = new ComboBox();
        this.cbSelectProfile = new ComboBox();
        this.RtsLbl = new Label();
        this.RtsCb = new ComboBox();
        this.btnApplyUpdate = new Button();
        this.mainLayout.SuspendLayout();
        this.groupBox1.SuspendLayout();
        this.tableLayoutPanel4.SuspendLayout();
        this.panel3.SuspendLayout();
        this.panel2.SuspendLayout();
        this.panel1.SuspendLayout();
        this.currentRtsPl.SuspendLayout();
        this.groupBox2.SuspendLayout();
        this.tableLayoutPanel3.SuspendLayout();
        this.SuspendLayout();
        resources.ApplyResources(this.mainLayout, "mainLayout");
        this.mainLayout.Controls.Add(this.groupBox1, 0, 0);
        this.mainLayout.Controls.Add(this.groupBox2, 1, 0);
        this.mainLayout.Controls.Add(this.btnApplyUpdate, 1, 1);
        this.mainLayout.Name = "mainLayout";
        resources.ApplyResources(this.groupBox1, "groupBox1");
        this.groupBox1.Controls.Add(this.tableLayoutPanel4);
        this.groupBox1.Name = "groupBox1";
        this.groupBox1.TabStop = false;
        resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
        this.tableLayoutPanel4.Controls.Add(this.panel3, 1, 2);
        this.tableLayoutPanel4.Controls.Add(this.panel2, 1, 0);
        this.tableLayoutPanel4.Controls.Add(this.label1, 0, 2);
        this.tableLayoutPanel4.Controls.Add(this.label2, 0, 1);
        this.tableLayoutPanel4.Controls.Add(this.lblCurrentProjectConfiguration, 0, 0);
        this.tableLayoutPanel4.Controls.Add(this.panel1, 1, 1);
        this.tableLayoutPanel4.Controls.Add(this.currentRtsLbl, 0, 4);
        this.tableLayoutPanel4.Controls.Add(this.currentRtsPl, 1, 4);
        this.tableLayoutPanel4.Name = "tableLayoutPanel4";
        this.panel3.BorderStyle = BorderStyle.FixedSingle;
        this.panel3.Controls.Add(this.lblCurrentProfile);
        resources.ApplyResources(this.panel3, "panel3");
        this.panel3.ForeColor = SystemColors.ActiveBorder;
        this.panel3.Name = "panel3";
        resources.ApplyResources(this.lblCurrentProfile, "lblCurrentProfile");
        this.lblCurrentProfile.ForeColor = SystemColors.ControlDarkDark;
        this.lblCurrentProfile.Name = "lblCurrentProfile";
        resources.ApplyResources(this.panel2, "panel2");
        this.panel2.BorderStyle = BorderStyle.FixedSingle;
        this.panel2.Controls.Add(this.lblMasterToolVersion);
        this.panel2.ForeColor = SystemColors.ControlLight;
        this.panel2.Name = "panel2";
        resources.ApplyResources(this.lblMasterToolVersion, "lblMasterToolVersion");
        this.lblMasterToolVersion.ForeColor = SystemColors.ControlDarkDark;
        this.lblMasterToolVersion.Name = "lblMasterToolVersion";
        resources.ApplyResources(this.label1, "label1");
        this.label1.Name = "label1";
        resources.ApplyResources(this.label2, "label2");
        this.label2.Name = "label2";
        resources.ApplyResources(this.lblCurrentProjectConfiguration, "lblCurrentProjectConfiguration");
        this.lblCurrentProjectConfiguration.Name = "lblCurrentProjectConfiguration";
        this.panel1.BorderStyle = BorderStyle.FixedSingle;
        this.panel1.Controls.Add(this.blbDeviceModel);
        resources.ApplyResources(this.panel1, "panel1");
        this.panel1.ForeColor = SystemColors.ActiveBorder;
        this.panel1.Name = "panel1";
        resources.ApplyResources(this.blbDeviceModel, "blbDeviceModel");
        this.blbDeviceModel.ForeColor = SystemColors.ControlDarkDark;
        this.blbDeviceModel.Name = "blbDeviceModel";
        resources.ApplyResources(this.currentRtsLbl, "currentRtsLbl");
        this.currentRtsLbl.Name = "currentRtsLbl";
        this.currentRtsPl.BorderStyle = BorderStyle.FixedSingle;
        this.currentRtsPl.Controls.Add(this.currentRts);
        resources.ApplyResources(this.currentRtsPl, "currentRtsPl");
        this.currentRtsPl.ForeColor = SystemColors.ActiveBorder;
        this.currentRtsPl.Name = "currentRtsPl";
        resources.ApplyResources(this.currentRts, "currentRts");
        this.currentRts.ForeColor = SystemColors.ControlDarkDark;
        this.currentRts.Name = "currentRts";
        resources.ApplyResources(this.groupBox2, "groupBox2");
        this.groupBox2.Controls.Add(this.tableLayoutPanel3);
        this.groupBox2.Name = "groupBox2";
        this.groupBox2.TabStop = false;
        resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
        this.tableLayoutPanel3.Controls.Add(this.lblProfile, 0, 2);
        this.tableLayoutPanel3.Controls.Add(this.lblDeviceModel, 0, 1);
        this.tableLayoutPanel3.Controls.Add(this.lblNewProjectConfiguration, 0, 0);
        this.tableLayoutPanel3.Controls.Add(this.cbDeviceModel, 1, 1);
        this.tableLayoutPanel3.Controls.Add(this.cbMasterToolVersion, 1, 0);
        this.tableLayoutPanel3.Controls.Add(this.cbSelectProfile, 1, 2);
        this.tableLayoutPanel3.Controls.Add(this.RtsLbl, 0, 4);
        this.tableLayoutPanel3.Controls.Add(this.RtsCb, 1, 4);
        this.tableLayoutPanel3.Name = "tableLayoutPanel3";
        resources.ApplyResources(this.lblProfile, "lblProfile");
        this.lblProfile.Name = "lblProfile";
        resources.ApplyResources(this.lblDeviceModel, "lblDeviceModel");
        this.lblDeviceModel.Name = "lblDeviceModel";
        resources.ApplyResources(this.lblNewProjectConfiguration, "lblNewProjectConfiguration");
        this.lblNewProjectConfiguration.Name = "lblNewProjectConfiguration";
        resources.ApplyResources(this.cbDeviceModel, "cbDeviceModel");
        this.cbDeviceModel.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbDeviceModel.FormattingEnabled = true;
        this.cbDeviceModel.Name = "cbDeviceModel";
        this.cbDeviceModel.SelectedIndexChanged += this.OnSelectDeviceChanged;
        resources.ApplyResources(this.cbMasterToolVersion, "cbMasterToolVersion");
        this.cbMasterToolVersion.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbMasterToolVersion.FormattingEnabled = true;
        this.cbMasterToolVersion.Name = "cbMasterToolVersion";
        resources.ApplyResources(this.cbSelectProfile, "cbSelectProfile");
        this.cbSelectProfile.DropDownStyle = ComboBoxStyle.DropDownList;
        this.cbSelectProfile.DropDownWidth = 119;
        this.cbSelectProfile.FormattingEnabled = true;
        this.cbSelectProfile.Name = "cbSelectProfile";
        resources.ApplyResources(this.RtsLbl, "RtsLbl");
        this.RtsLbl.Name = "RtsLbl";
        resources.ApplyResources(this.RtsCb, "RtsCb");
        this.RtsCb.DropDownStyle = ComboBoxStyle.DropDownList;
        this.RtsCb.DropDownWidth = 119;
        this.RtsCb.FormattingEnabled = true;
        this.RtsCb.Name = "RtsCb";
        resources.ApplyResources(this.btnApplyUpdate, "btnApplyUpdate");
        this.btnApplyUpdate.Name = "btnApplyUpdate";
        this.btnApplyUpdate.UseVisualStyleBackColor = true;
        this.btnApplyUpdate.Click += this.BtnApplyUpdate_Click;
        resources.ApplyResources(this, "$this");
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.mainLayout);
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.KeyPreview = true;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = nameof(ProjectUpdateForm);
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.KeyDown += this.ProjectUpdateForm_KeyDown;
        this.mainLayout.ResumeLayout(false);
        this.mainLayout.PerformLayout();
        this.groupBox1.ResumeLayout(false);
        this.groupBox1.PerformLayout();
        this.tableLayoutPanel4.ResumeLayout(false);
        this.tableLayoutPanel4.PerformLayout();
        this.panel3.ResumeLayout(false);
        this.panel3.PerformLayout();
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.currentRtsPl.ResumeLayout(false);
        this.currentRtsPl.PerformLayout();
        this.groupBox2.ResumeLayout(false);
        this.groupBox2.PerformLayout();
        this.tableLayoutPanel3.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    /// <summary>
    /// Never throws: null or malformed text yields 0.0, so such devices sort below every parseable
    /// version. For example, "1.2" gives 1.2 and "abc" gives 0.0.
    /// </summary>
    internal static Version ToVersion(string version)
    {
        if (!Version.TryParse(version, out var parsed))
        {
            return new Version(0, 0);
        }

        return parsed;
    }

    /// <summary>
    /// The combo displays items through ToString, so each entry shows and sorts by its device name
    /// while keeping the identification for the update arguments.
    /// </summary>
    private class DeviceDescriptionEntry(IDeviceDescription deviceDescription)
    {
        public IDeviceIdentification DeviceIdentification => deviceDescription.DeviceIdentification;

        public override string ToString()
        {
            return deviceDescription.DeviceInfo.Name;
        }
    }
}
