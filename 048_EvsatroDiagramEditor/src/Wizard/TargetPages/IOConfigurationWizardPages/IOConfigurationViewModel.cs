/*
 * Drives the I/O configuration wizard page. It lists the target's I/O module families and makes
 * selecting one deselect the rest. For the selected family it builds one field view model per I/O
 * module. It turns the fields' module counts into required-module entries stored under the
 * "IoConfig" key of the page service. The page service reports the new usage text back through
 * PropertyChanged, and this class then refreshes UsedModulesInfo and stores or clears the
 * "IoConfig" error against MaximumModulesCount.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using CommunityToolkit.Diagnostics;
using NetExtensions;
using NextoSet;
using TargetWizard.TargetModels;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.Hardware;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Services;
using Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.Strings;
using Evsatro.DiagramEditor.Wizard.TargetPages.Services.NextoWizardPage;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages;

public class IOConfigurationViewModel : INotifyPropertyChanged
{
    private readonly INextoWizardPageService wizardPageService;
    private readonly IIoConfigurationManager ioConfigurationManager;
    private readonly IIOFieldViewModelFactory ioFieldViewModelFactory;
    private readonly IHardwareFactory hardwareFactory;
    /// <summary>
    /// Read once at construction: when the target has the cluster redundancy option,
    /// HasIOConfiguration is false even if families exist.
    /// </summary>
    private readonly bool isClusterRedundancy;

    private IIOModuleFamilyModel selectedModuleFamily;

    /// <summary>
    /// Takes every other collaborator, including the module limit source, from Deps.
    /// </summary>
    public IOConfigurationViewModel(INextoWizardPageService wizardPageService)
        : this(wizardPageService, Deps.IoConfigurationManager, Deps.IOFieldViewModelFactory, Deps.GetIoModulesLimit, Deps.HardwareFactory)
    {
    }

    public ObservableCollection<IIOModuleFamilyModel> ModuleFamilies { get; } = new ObservableCollection<IIOModuleFamilyModel>();

    public ObservableCollection<IIOFieldViewModel> IoFieldViewModel { get; private set; } = new ObservableCollection<IIOFieldViewModel>();

    /// <summary>
    /// Family handlers are attached before the first family is selected, so that selection goes
    /// through OnFamilyPropertyChanged and builds the fields.
    /// </summary>
    internal IOConfigurationViewModel(INextoWizardPageService wizardPageService, IIoConfigurationManager ioConfigurationManager, IIOFieldViewModelFactory ioFieldViewModelFactory, IGetIoModulesLimit getIoModulesLimit, IHardwareFactory hardwareFactory)
    {
        Guard.IsNotNull(wizardPageService, "wizardPageService");
        Guard.IsNotNull(ioConfigurationManager, "ioConfigurationManager");
        Guard.IsNotNull(ioFieldViewModelFactory, "ioFieldViewModelFactory");
        Guard.IsNotNull(getIoModulesLimit, "getIoModulesLimit");
        Guard.IsNotNull(hardwareFactory, "hardwareFactory");
        ITargetModel targetModel = wizardPageService.TargetModel;
        this.wizardPageService = wizardPageService;
        this.ioConfigurationManager = ioConfigurationManager;
        this.ioFieldViewModelFactory = ioFieldViewModelFactory;
        this.hardwareFactory = hardwareFactory;
        this.wizardPageService.PropertyChanged += OnWizardPageServicePropertyChanged;
        isClusterRedundancy = targetModel.Options.Contains(TargetCpuFeatures.ClusterRedundancy);
        // Each family the manager returns for this device is wrapped in an IOModuleFamilyModel,
        // which adds the selection flag.
        List<IOModuleFamilyModel> list = (from f in ioConfigurationManager.GetIoConfigurationModuleFamilies(targetModel.DeviceIdentification)
            select new IOModuleFamilyModel(f)).ToList();
        ModuleFamilies.AddRange(list);
        foreach (IIOModuleFamilyModel moduleFamily in ModuleFamilies)
        {
            moduleFamily.PropertyChanged += OnFamilyPropertyChanged;
        }
        // Set before the first family is selected, as that selection already validates against it.
        MaximumModulesCount = getIoModulesLimit.Execute(targetModel);
        // With no families nothing is selected, IoFieldViewModel stays empty and the call below
        // stores an empty required-module set. With families, the selection has already stored the
        // modules once and the call repeats it.
        if (ModuleFamilies.Count > 0)
        {
            ModuleFamilies[0].IsSelected = true;
        }
        UpdateModules();
    }

    public IIOModuleFamilyModel SelectedModuleFamily
    {
        get
        {
            return selectedModuleFamily;
        }
        set
        {
            // There is no equality check, so assigning the same family again still rebuilds every
            // field from the factory.
            selectedModuleFamily = value;
            BuildFields();
            UpdateModules();
            OnPropertyChanged("SelectedModuleFamily");
        }
    }

    public string UsedModulesInfo => wizardPageService.UsedIoModulesText;

    public event PropertyChangedEventHandler PropertyChanged;

    public bool HasIOConfiguration => ModuleFamilies.Count > 0 && !isClusterRedundancy;

    public int MaximumModulesCount { get; private set; }

    /// <summary>
    /// The family chooser shows only when there is a choice, i.e. two or more families.
    /// </summary>
    public bool ShowModuleFamilies => ModuleFamilies.Count > 1;

    private void OnPropertyChanged(string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    private void OnFamilyPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Only a family turning selected is handled. The false events raised while clearing the
        // others fail this check, so the loop does not recurse. Deselecting a family on its own
        // leaves SelectedModuleFamily unchanged.
        if (sender is IIOModuleFamilyModel family && e.PropertyName == "IsSelected" && family.IsSelected)
        {
            foreach (IIOModuleFamilyModel otherFamily in ModuleFamilies.Where((IIOModuleFamilyModel f) => f != family))
            {
                otherFamily.IsSelected = false;
            }
            SelectedModuleFamily = family;
        }
    }

    private void OnWizardPageServicePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        // Changes to the stored required modules arrive here through the page service's usage
        // text, so the limit check runs after each such change.
        if (e.PropertyName == "UsedIoModulesText")
        {
            OnPropertyChanged("UsedModulesInfo");
            ValidateIoLimits();
        }
    }

    private void ValidateIoLimits()
    {
        // The count comes from the fields themselves, not from the store. Example: fields needing
        // 3 and 9 modules against a limit of 10 sum to 12, so the error is formatted with 10 and
        // 12.
        int usedModules = IoFieldViewModel.Sum((IIOFieldViewModel module) => module.ModuleCount);
        if (usedModules > MaximumModulesCount)
        {
            string error = string.Format(CultureInfo.InvariantCulture, Strings.Strings.IOConfiguration_IOsExceededError, MaximumModulesCount, usedModules);
            // The "IoConfig" key is shared with UpdateModules and the page service; cleaning it
            // once back within the limit removes the error.
            wizardPageService.Errors.Store("IoConfig", new string[1] { error });
        }
        else
        {
            wizardPageService.Errors.Clean("IoConfig");
        }
    }

    private void BuildFields()
    {
        // Old fields are unhooked before they are dropped, so they no longer trigger
        // UpdateModules.
        Cleanup();
        if (SelectedModuleFamily != null)
        {
            foreach (IIoModuleModel ioModule in SelectedModuleFamily.Family.IoModules)
            {
                IIOFieldViewModel ioField = ioFieldViewModelFactory.Create(ioModule);
                ioField.PropertyChanged += OnIoFieldPropertyChanged;
                IoFieldViewModel.Add(ioField);
            }
        }
    }

    /// <summary>
    /// Any property change on a field republishes the modules, not only a count change; a
    /// SelectedValue change raises two notifications and so republishes twice.
    /// </summary>
    private void OnIoFieldPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        UpdateModules();
    }

    private void UpdateModules()
    {
        // Fields with a zero count are left out. The query is deferred, so it reads the fields'
        // counts each time it is enumerated.
        IEnumerable<IRequiredModule> items = from ioField in IoFieldViewModel
            let moduleModel = ioField.IoModuleModel.ModuleModel
            let moduleCount = ioField.ModuleCount
            where moduleCount > 0
            select hardwareFactory.CreateRequiredModule(moduleModel, moduleCount);
        wizardPageService.RequiredModules.Store("IoConfig", items);
    }

    private void Cleanup()
    {
        foreach (IIOFieldViewModel item in IoFieldViewModel)
        {
            item.PropertyChanged -= OnIoFieldPropertyChanged;
        }
        IoFieldViewModel.Clear();
    }
}
