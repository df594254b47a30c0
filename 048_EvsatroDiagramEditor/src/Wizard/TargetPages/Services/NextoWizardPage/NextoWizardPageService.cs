/*
 * Holds shared state for the wizard page: the target, the I/O module limit, and two keyed value
 * stores for errors and required modules. Each time the required-module store reports Changed, it
 * recomputes UsedIoModulesText, which the I/O view model watches to refresh its text and check the
 * limit.
 */
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using TargetWizard.TargetPages.PageService;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Strings;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

internal class NextoWizardPageService : INextoWizardPageService, INotifyPropertyChanged
{
    private string usedIoModulesText;

    public NextoWizardPageService(ITargetModel targetModel, int maxIoModulesCount, IWizardPageValueStore<string> errors, IWizardPageValueStore<IRequiredModule> requiredModules)
    {
        Guard.IsNotNull(targetModel, "targetModel");
        Guard.IsNotNull(errors, "errors");
        Guard.IsNotNull(requiredModules, "requiredModules");
        // A limit of zero is accepted; a negative limit throws.
        Guard.IsGreaterThanOrEqualTo(maxIoModulesCount, 0, "maxIoModulesCount");
        TargetModel = targetModel;
        MaxIoModulesCount = maxIoModulesCount;
        Errors = errors;
        RequiredModules = requiredModules;
        RequiredModules.Changed += delegate
        {
            UpdateUsedIoModules();
        };
        // Sets the text once up front, before anything has been stored.
        UpdateUsedIoModules();
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public ITargetModel TargetModel { get; }

    public int MaxIoModulesCount { get; }

    public string UsedIoModulesText
    {
        get
        {
            return usedIoModulesText;
        }
        private set
        {
            UpdateField(ref usedIoModulesText, value, "UsedIoModulesText");
        }
    }

    public IWizardPageValueStore<string> Errors { get; }

    public IWizardPageValueStore<IRequiredModule> RequiredModules { get; }

    private void UpdateUsedIoModules()
    {
        // Only entries under "IoConfig" are summed. Example: counts 2 and 3 with a limit of 10
        // format as 5 and 10. The limit here is this service's own value, separate from the view
        // model's MaximumModulesCount.
        int usedIoModulesCount = RequiredModules.Retrieve("IoConfig").Sum((IRequiredModule m) => m.Count);
        UsedIoModulesText = string.Format(CultureInfo.CurrentCulture, Strings.IOConfiguration_UsedLimit, usedIoModulesCount, MaxIoModulesCount);
    }

    private bool UpdateField<TField>(ref TField field, TField value, [CallerMemberName] string propertyName = null)
    {
        // Hands this object and its PropertyChanged handler to MvvmHelper. The property name comes
        // from CallerMemberName unless the caller passes it, as UsedIoModulesText does.
        return MvvmHelper.UpdateField(this, this.PropertyChanged, ref field, value, propertyName);
    }
}
