using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.ImplementationObject;
using CodeBase.Customization;
using Evsatro.Forms.BaseForms.Wizard;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Wizard page for choosing the project profile, from the OEM customization's profiles the
    /// selected PLC accepts, and the default language of the POUs, from the implementation
    /// languages the host has.
    /// </summary>
    public partial class ProfileConfigurationControl : UserControl, IWizardPage
    {
        private Func<string, bool> _acceptProfile = profile => true;
        private string _redundantProfile = string.Empty;
        private string _profile;
        private Guid _defaultLanguage = CodeBase.Guids.ObjectGuids.STImplementationObjectFactoryGuid;

        public ProfileConfigurationControl()
        {
            InitializeComponent();

            // In the designer no languages are looked up.
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                FillLanguages();
                WizardUtil.SelectLanguageComboBoxValue(languageCombo, _defaultLanguage);
            }
        }

        public event EventHandler ProfileChanged;

        public event EventHandler DefaultLanguageChanged;

        public static Guid WizardPageId => new Guid("{6E0B2F4C-31A7-4D8E-9C55-0B7E2A41D6F3}");

        public bool IsHiddenPage { get; set; }

        /// <summary>Gets a value indicating whether no profile can be chosen.</summary>
        public bool HasError => profileCombo.Items.Count == 0;

        public bool IsPageEmpty => false;

        /// <summary>Gets or sets the name of the chosen profile.</summary>
        public string Profile
        {
            get => (profileCombo.SelectedItem as ProfileEntry)?.Profile.Name ?? _profile;
            set
            {
                _profile = value;
                SelectProfile(value);
            }
        }

        /// <summary>Gets or sets the factory guid of the POUs' default language.</summary>
        public Guid DefaultLanguageForAllPous
        {
            get => (languageCombo.SelectedItem as ImplObjectFactoryEntry)?.FactoryGuid ?? _defaultLanguage;
            set
            {
                _defaultLanguage = value;
                if (languageCombo.Items.Count == 0)
                {
                    FillLanguages();
                }

                WizardUtil.SelectLanguageComboBoxValue(languageCombo, value);
            }
        }

        /// <summary>Fills the profiles with those the given test accepts.</summary>
        public void FillProfilesComboBox(Func<string, bool> acceptProfile)
        {
            _acceptProfile = acceptProfile ?? (profile => true);
            RefreshProfilesComboBox(_redundantProfile);
        }

        /// <summary>
        /// Refills the profiles: only the redundant profile when one is given, else every accepted
        /// profile; the chosen one stays when it is still there.
        /// </summary>
        public void RefreshProfilesComboBox(string redundantProfile)
        {
            _redundantProfile = redundantProfile ?? string.Empty;
            var last = Profile;
            var profiles = Oem.Profiles.GetProfiles(name => _acceptProfile(name)
                && (_redundantProfile.Length == 0 || name == _redundantProfile));

            profileCombo.Items.Clear();
            profileCombo.Items.AddRange(profiles.Select(profile => (object)new ProfileEntry(profile)).ToArray());
            SelectProfile(last);
        }

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            if (languageCombo.Items.Count == 0)
            {
                FillLanguages();
                WizardUtil.SelectLanguageComboBoxValue(languageCombo, _defaultLanguage);
            }
        }

        private void SelectProfile(string name)
        {
            var entry = profileCombo.Items.OfType<ProfileEntry>().FirstOrDefault(e => e.Profile.Name == name);
            if (entry != null)
            {
                profileCombo.SelectedItem = entry;
            }
            else if (profileCombo.Items.Count > 0)
            {
                profileCombo.SelectedIndex = 0;
            }
        }

        private void FillLanguages()
        {
            WizardUtil.FillHostLanguages(languageCombo);
        }

        private void OnProfileSelectedChanged(object sender, EventArgs e)
        {
            ProfileChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnLanguageSelectedChanged(object sender, EventArgs e)
        {
            DefaultLanguageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Combo item of a profile; shows its localized name.
        /// </summary>
        private class ProfileEntry
        {
            public ProfileEntry(LocalizedProfile profile)
            {
                Profile = profile;
            }

            public LocalizedProfile Profile { get; }

            public override string ToString() => Profile.LocalizedName;
        }
    }
}
