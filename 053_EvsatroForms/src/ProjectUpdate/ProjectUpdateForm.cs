/*
 * Lets the user pick a new device, runtime system (RTS) and profile for the open project and
 * returns that choice to the caller. The constructor takes the PLC device of the primary project's
 * active application and fills the read-only side with the device name, saved software name and
 * version, and current RTS. It fills the target side with the device list and the running version,
 * and with profiles only for Nexto projects. Selecting a device raises OnSelectDeviceChanged,
 * which reloads the RTS choices and their visibility. Apply sets DialogResult.Yes and packs the
 * chosen device id, version and profile into ProjectUpdateArguments, and Escape sets
 * DialogResult.Cancel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CodeBase;
using CodeBase.Customization;
using CodeBase.Customization.Helpers;
using CodeBase.Customization.Serializable;
using CodeBase.Enuns;
using CodeObject;
using Evsatro.Devices;
using Evsatro.Devices.Configurations.Helpers;
using Evsatro.Devices.DeviceData;
using Evsatro.Devices.Profiles;
using Evsatro.Resources;
using Evsatro.Utilities;
using Strings = Evsatro.Resources.Strings;

#region CoDeSys imports

using _3S.ElreVia.Core;
using _3S.ElreVia.Core.Device;
using _3S.ElreVia.Core.Objects;
using _3S.ElreVia.DeviceObject;

#endregion

namespace Evsatro.Forms.ProjectUpdate
{
    /// <summary>
    /// User form for Wizard that sets the new project configuration and profile in order to
    /// apply the update.
    /// </summary>
    public partial class ProjectUpdateForm : Form
    {
        /// <summary>
        /// Filters profile names, but only when the project is not redundant; redundant projects
        /// offer just their current profile.
        /// </summary>
        private readonly Predicate<string> isProfileAccepted;
        /// <summary>
        /// Filters device descriptions before they are grouped by id in FillDevicesComboBox.
        /// </summary>
        private readonly Predicate<IDeviceDescription> isDeviceAccepted;
        /// <summary>
        /// Set once in the constructor and read later by FillProfilesComboBox and RefreshRtsFields;
        /// it stays null when there is no primary project.
        /// </summary>
        private IDeviceObject plcDevObj;

        [SuppressMessage("Microsoft.Performance", "CA1825:AvoidZeroLengthArrayAllocations",
                         Justification = "Existent code will not be changed, only avoid this implementation in future code.")]
        public ProjectUpdateForm(Predicate<IDeviceDescription> deviceConstraints,
            Predicate<string> profileConstraints)
        {
            // The predicates are stored before any fill method runs because FillDevicesComboBox
            // and FillProfilesComboBox use them.
            isProfileAccepted = profileConstraints;
            isDeviceAccepted = deviceConstraints;
            InitializeComponent();
            SetSoftwareVersionString();

            IProject currentProject = AP.PrimaryProject;
            if (currentProject == null)
            {
                // Returning here leaves every combo box empty and ProjectUpdateArguments null
                // rather than an empty array.
                return;
            }

            var mo = currentProject.GetActiveApplication();
            plcDevObj = mo.GetPlcDeviceFrom().To<IDeviceObject>(false);

            // plcDevObj must already be set: selecting an entry in this call raises
            // OnSelectDeviceChanged, and RefreshRtsFields reads plcDevObj.
            FillDevicesComboBox(currentProject, plcDevObj);
            FillMastertoolVersionsComboBox();
            FillCurrentProject(plcDevObj);
            FillCurrentRts(plcDevObj);

            if (IsNextoProject)
            {
                FillProfilesComboBox();
            }

            // Non-Nexto projects hide both the profile selector and the current-profile display.
            cbSelectProfile.Visible = IsNextoProject;
            lblProfile.Visible = IsNextoProject;
            panel3.Visible = IsNextoProject;
            label1.Visible = IsNextoProject;
            Icon = ProductOEMCustomization.FormIcon;

            // Stays empty unless BtnApplyUpdate_Click runs, so a cancelled dialog returns no
            // arguments.
            ProjectUpdateArguments = new string[] { };
        }

        public string[] ProjectUpdateArguments { get; private set; }

        private static bool IsNextoProject
        {
            get
            {
                return AP.PrimaryProject.HasNextoPlcDevice();
            }
        }

        /// <summary>
        /// Offers exactly one item, the version stage of the running software, and preselects it.
        /// </summary>
        public void FillMastertoolVersionsComboBox()
        {
            cbMasterToolVersion.Items.Clear();
            string version = Key.SoftwareInformation.CurrentVersion.Version.ToString().GetVersionStage();
            cbMasterToolVersion.Items.Add(version);
            cbMasterToolVersion.SelectedItem = version;
        }

        public void SetSoftwareVersionString()
        {
            lblNewProjectConfiguration.Text = ProductOEMCustomization.Name;
        }
        
        /// <summary>
        /// Reads the name and version of the software that last saved the project; a null version
        /// shows the unknown-version text instead.
        /// </summary>
        public void FillCurrentProject(IDeviceObject plcDevice)
        {
            IProject project = Stubber.ToStub(plcDevice).GetProject();

            Version version = AP.StorageFormat.GetSoftwareVersionWhereLastSaved(project);
            string name = AP.StorageFormat.GetSoftwareNameWhereLastSaved(project);
            string currentVersion = version == null ? Strings.ProjectUpdateForm_UnknownVersion : version.GetVersionStage();
            blbDeviceModel.Text = plcDevice.DeviceInfo.Name;
            lblCurrentProjectConfiguration.Text = name;
            lblMasterToolVersion.Text = currentVersion;
        }
        
        /// <summary>
        /// Sorts the accepted descriptions by version, then groups them by id; grouping keeps that
        /// order, so Last() is the newest of each id. A group is dropped only if it has the current
        /// PLC's id and its newest version is older. Example: current id A at 1.2; group A newest
        /// 1.1 is dropped, group A newest 1.3 is kept, and group B is kept at any version. The
        /// survivors then go through OemWizardHelper.GetAllowedPlcs.
        /// </summary>
        public void FillDevicesComboBox(IProject project, IDeviceObject plcDevice)
        {
            cbDeviceModel.Items.Clear();

            var plcId = plcDevice.DeviceIdentification;
            var currentPlcId = plcId.Id;
            var currentPlcVersion = plcId.Version;

            var availableDevices = AP.DeviceRepository.GetAllDevices().Cast<IDeviceDescription>();

            // Get allowed updates for the current Plc. 
            var versionComparer = new DeviceVersionComparer();
            foreach (var allowedPlc in OemWizardHelper.GetAllowedPlcs(availableDevices
                .Where(device => isDeviceAccepted(device))
                .OrderBy(devDesc => devDesc.DeviceIdentification.Version, versionComparer)
                .GroupBy(devDesc => devDesc.DeviceIdentification.Id)
                .Select(devDescById => new { devDescById, newestDevDesc = devDescById.Last() })
                .Select(a => new { a, newestDevIdent = a.newestDevDesc.DeviceIdentification })
                .Where(a => (a.newestDevIdent.Id != currentPlcId) || (versionComparer.Compare(a.newestDevIdent.Version, currentPlcVersion) >= 0))
                .Select(a => a.a.newestDevDesc)))
            {
                // Nexto devices are never offered to a non-Nexto project.
                if (!IsNextoProject && allowedPlc.IsNextoPlcDevice())
                {
                    continue;
                }

                // In a redundant Nexto project a candidate is added only if its id matches the
                // target device's id or its no-simulation id; all other candidates are skipped.
                if (IsNextoProject && RedundancyHelper.GetRedundancyInfo(project.Handle) == RedundancyInfoEnum.Redundant)
                {
                    var targetDeviceObject = (IDeviceObject8)((IMetaObject)CoDeSysDeviceHelper.GetTargetDeviceForGivenObjectId(project.Handle, plcDevice.MetaObject.ObjectGuid)).Object;
                    if (targetDeviceObject.DeviceIdentification.Id == new DeviceDescriptionEntry(allowedPlc).DeviceIdentification.Id)
                    {
                        cbDeviceModel.Items.Add(new DeviceDescriptionEntry(allowedPlc));
                    }
                    else if (((IDeviceObject5)targetDeviceObject).DeviceIdentificationNoSimulation.Id == new DeviceDescriptionEntry(allowedPlc).DeviceIdentification.Id)
                    {
                        cbDeviceModel.Items.Add(new DeviceDescriptionEntry(allowedPlc));
                    }
                    continue;
                }

                cbDeviceModel.Items.Add(new DeviceDescriptionEntry(allowedPlc));
            }

            // Sorting uses each entry's ToString, so the list is ordered by device name;
            // SetDeviceToCombobox then picks from the sorted order.
            cbDeviceModel.Sorted = true;

            // Set the current selected device in the combobox.
            // We cannot use specific methods to find the index of the selected item, because implementation of
            // IsEqual is not the same for IDescription and IDeviceDescription objects derived class.
            SetDeviceToCombobox(plcDevice.DeviceInfo.Name);
        }

        /// <summary>
        /// Binds the profiles with LocalizedName shown and Name as the value, then selects the
        /// current profile by Name. The current-profile label is empty when no localized name
        /// exists.
        /// </summary>
        public void FillProfilesComboBox()
        {
            IMetaObjectStub mo = Stubber.ToStub(plcDevObj);
            var currentProfileName = mo.ProjectHandle.GetProfileName();
            var profiles = mo.IsRedundantFrom() ?
                Oem.Profiles.GetProfiles(profileName => profileName == currentProfileName) :
                Oem.Profiles.GetProfiles(isProfileAccepted);
            cbSelectProfile.DisplayMember = "LocalizedName";
            cbSelectProfile.ValueMember = "Name";
            cbSelectProfile.DataSource = new BindingSource(profiles, null);
            var localizedProfile = Oem.Profiles.GetLocalizedProfileName(currentProfileName);
            lblCurrentProfile.Text = localizedProfile ?? string.Empty;
            cbSelectProfile.SelectedValue = currentProfileName;
        }

        /// <summary>
        /// Matching tests whether plcName contains the description's name, not equality, so a name
        /// like "ABC-100 (2)" still selects the entry named "ABC-100".
        /// </summary>
        private void SetDeviceToCombobox(string plcName)
        {
            // All objects of ComboBox are DeviceDescriptionEntry, but if that changes in future
            // the method OfType will discard any invalid object.
            var result = cbDeviceModel.Items.OfType<DeviceDescriptionEntry>()
                .Select(device => new { device, devDesc = CodeObject.Devicer.GetDeviceDescription(device.DeviceIdentification) })
                .Where(a => plcName.Contains(a.devDesc.DeviceInfo.Name))
                .Select(a => a.device);

            // Picks the first sorted entry whose description name is contained in plcName, or else
            // index 0, or none when the list is empty. Setting the index raises
            // OnSelectDeviceChanged, which fills the RTS fields.
            cbDeviceModel.SelectedIndex = result.Any() ? cbDeviceModel.Items.IndexOf(result.FirstOrDefault()) : cbDeviceModel.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>
        /// The RTS combo box and its label are shown only when FIllComboBox enabled the combo, that
        /// is, when it got items. The current-RTS expressions reduce to defaultCheck: they are
        /// shown when the current PLC id has any allowed RTS. This must run after
        /// RefreshRtsComboBox because it reads RtsCb.Enabled.
        /// </summary>
        private void RefreshRtsFields()
        {
            var rtss = WizardRtsHelper.GetRtsAllowed(plcDevObj.DeviceIdentification.Id);
            var defaultCheck = rtss.Any();
            RtsCb.Visible = RtsCb.Enabled;
            RtsLbl.Visible = RtsCb.Enabled;
            currentRtsLbl.Visible = RtsCb.Enabled && defaultCheck || defaultCheck;
            currentRtsPl.Visible = RtsCb.Enabled && defaultCheck || defaultCheck;
            currentRts.Visible = RtsCb.Enabled && defaultCheck || defaultCheck;
        }

        /// <summary>
        /// Rebuilds the items and keeps the previous selection if an equal item is still present,
        /// else selects the first. Example: previous "X", new items ["Y","X"] keeps "X"; new items
        /// ["Y"] select "Y". An empty list leaves no selection and disables the combo box.
        /// </summary>
        private static void FIllComboBox(ComboBox comboBox, object[] items)
        {
            var currentValue = comboBox.SelectedItem;
            comboBox.Items.Clear();
            comboBox.Items.AddRange(items);

            // set current value to be the previous selected value if that still is a valid value
            var comboBoxIsNotEmpty = comboBox.Items.Count > 0;

            if (comboBoxIsNotEmpty)
            {
                if (currentValue != null)
                    comboBox.SelectedItem = currentValue; // this corresponds to the the previous selected combo box item IF that is still available

                if (comboBox.SelectedIndex < 0) // only when there is not valid value set the first value of the list as selected one
                    comboBox.SelectedIndex = 0;
            }

            comboBox.Enabled = comboBoxIsNotEmpty;
        }

        /// <summary>
        /// The result array is always ordered id, version, profile. The device identity comes from
        /// the selected device entry unless an RTS is selected.
        /// </summary>
        private void BtnApplyUpdate_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Yes;

            IDeviceIdentification deviceItemIdentification = (cbDeviceModel.SelectedItem as DeviceDescriptionEntry).DeviceIdentification;
            if (RtsCb.SelectedItem != null)
            {
                // The RTS entry is found by the text shown in RtsCb for the selected device's id,
                // and the first match is used.
                var rtsSelected = WizardRtsHelper.GetRtsByValue(deviceItemIdentification.Id, RtsCb.SelectedItem.ToString()).FirstOrDefault();
                // Replaces the device identity with the newest device description found within the
                // version range of the chosen RTS.
                deviceItemIdentification = DeviceHelper.GetNewestDeviceDescriptionByVersionRange(4096, rtsSelected.Id, rtsSelected.Version).DeviceIdentification;
            }

            // Stays empty when the profile combo box has no value, as for non-Nexto projects where
            // it is never filled.
            var profileId = string.Empty;

            if (cbSelectProfile.SelectedValue != null)
            {
                profileId = cbSelectProfile.SelectedValue.ToString();
            }

            ProjectUpdateArguments = new string[]
            {
                deviceItemIdentification.Id,
                deviceItemIdentification.Version,
                profileId
            };
        }

        /// <summary>
        /// KeyPreview is on, so Escape reaches the form even while a child control has focus.
        /// </summary>
        private void ProjectUpdateForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// With no device selected, the RTS list is left as it was.
        /// </summary>
        private void RefreshRtsComboBox()
        {
            var device = cbDeviceModel.SelectedItem as DeviceDescriptionEntry;
            if (device == null)
            {
                return;
            }

            var rtsDescription = WizardRtsHelper.GetRtsValues(device.DeviceIdentification.Id);
            FIllComboBox(RtsCb, rtsDescription.ToArray());
        }

        /// <summary>
        /// Shows the first RTS defined for the current id and version; otherwise currentRts keeps
        /// its designer text.
        /// </summary>
        private void FillCurrentRts(IDeviceObject plcDevObj)
        {
            var ident = plcDevObj.DeviceIdentification;
            var rtsCurrent = WizardRtsHelper.GetRtsDefinedById(ident.Id, ident.Version).ToList();

            if (rtsCurrent.Count > 0)
            {
                currentRts.Text = rtsCurrent.First().Value;
            }
        }

        /// <summary>
        /// Represents the entry in the combobox. The <see cref="ToString"/> method helps to get the correct
        /// value to be displayed by the combobox.
        /// </summary>
        private class DeviceDescriptionEntry
        {
            /// <summary>
            /// Section and key of the target setting read by WithRedundancy.
            /// </summary>
            private const string TargetSectionName = "mastertool_configuration";
            private const string TargetSettingName = "allow_redundancy";

            private IDeviceDescription _deviceDescription;

            public DeviceDescriptionEntry(IDeviceDescription deviceDescription)
            {
                _deviceDescription = deviceDescription;
            }

            public IDeviceIdentification DeviceIdentification
            {
                get
                {
                    return _deviceDescription.DeviceIdentification;
                }
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Rule not apply.")]
            public bool WithRedundancy
            {
                // A missing setting falls back to false. Otherwise the value's text is parsed as a
                // bool, so "True" gives true and text such as "yes" gives false.
                get
                {
                    var defaultValueForRedundancy = false;
                    var valueInTargetSettings = TargetDevice.GetTargetSetting(_deviceDescription.DeviceIdentification, TargetSectionName, TargetSettingName) ?? defaultValueForRedundancy;
                    bool converted;
#pragma warning disable S1066 // Collapsible "if" statements should be merged
#pragma warning disable CA1031
                    if (!bool.TryParse(valueInTargetSettings.ToString(), out converted))
                    {
                        return defaultValueForRedundancy;
                    }
#pragma warning restore CA1031
#pragma warning restore S1066 // Collapsible "if" statements should be merged

                    return converted;
                }
            }

            /// <summary>
            /// The text shown in the combo box and also the key that cbDeviceModel.Sorted sorts by.
            /// </summary>
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}", _deviceDescription.DeviceInfo.Name);
            }
        }

        private void OnSelectDeviceChanged(object sender, EventArgs e)
        {
            // The RTS list is refreshed first because RefreshRtsFields reads the enabled state it
            // sets.
            RefreshRtsComboBox();
            RefreshRtsFields();
        }
    }
}
