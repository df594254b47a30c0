using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using _3S.ElreVia.ImplementationObject;
using CodeBase.Customization;
using CodeBase.Customization.Serializable;
using Evsatro.Devices;
using Evsatro.Forms.BaseForms.Wizard;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// Wizard page of the PLCs that are no Nexto devices: their project gets one program,
    /// PLC_PRG, which the main task calls; the page chooses its language.
    /// </summary>
    public partial class NonNextoTaskProgramsControl : UserControl, IWizardPage, IWizardPageRequiresModel, IProgramWizardPage
    {
        private readonly IWizardObject _program = new Pou(new OemPou { ProgramName = "PLC_PRG" });

        public NonNextoTaskProgramsControl()
        {
            InitializeComponent();

            // In the designer no languages are looked up.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
            {
                FillLanguages();
            }
        }

        public static Guid WizardPageId => new Guid("{C3D1A6E2-5B84-4F0A-8E27-9A6D4C1B7F52}");

        public bool IsHiddenPage { get; set; }

        public bool HasError => false;

        /// <summary>Gets a value indicating whether the page is empty: it is for Nexto PLCs and while no PLC is chosen.</summary>
        public bool IsPageEmpty => WizardModel?.PlcIdentification == null || CoDeSysDeviceHelper.IsNextoPlcDevice(WizardModel.PlcIdentification);

        public IWizardModel WizardModel { get; set; }

        public void AddProgramsToList(Dictionary<IWizardObject, IImplementationObjectFactory> programs)
        {
            // A hidden page adds no programs.
            if (IsHiddenPage)
            {
                return;
            }

            WizardUtil.AddProgramToList(programs, _program, languageCombo);
        }

        public void SetDefaultLanguage(Guid languageGuid, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            FillLanguages();
            WizardUtil.SelectLanguageComboBoxValue(languageCombo, languageGuid);
        }

        public void LoadObjects(IEnumerable<IWizardObject> wizardObjects, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            // The page's program is fixed; the OEM objects go to the other program pages.
            FillLanguages();
        }

        public void ReloadLanguages(bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            FillLanguages();
        }

        public void UpdateControlsState(string profileName, bool isClusterRedundantEnabled, bool isCpuRedundancyEnabled)
        {
            FillLanguages();
        }

        private void FillLanguages()
        {
            if (languageCombo.Items.Count > 0)
            {
                return;
            }

            WizardUtil.FillHostLanguages(languageCombo);
            WizardUtil.SelectLanguageComboBoxValue(languageCombo, CodeBase.Guids.ObjectGuids.STImplementationObjectFactoryGuid);
        }
    }
}
