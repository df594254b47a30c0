/*
 * Wraps a module family with a selection flag that notifies listeners, so the view model can tie
 * family selection to the fields it builds.
 */
using System.ComponentModel;
using CommunityToolkit.Diagnostics;
using TargetWizard.TargetModels;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields;

internal class IOModuleFamilyModel : IIOModuleFamilyModel, INotifyPropertyChanged
{
    private bool isSelected;

    public IOModuleFamilyModel(IIoConfigurationModuleFamily family)
    {
        Guard.IsNotNull(family, "family");
        Family = family;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public IIoConfigurationModuleFamily Family { get; }

    public bool IsSelected
    {
        get
        {
            return isSelected;
        }
        set
        {
            // Raising only on a real change keeps the view model's deselection loop from firing
            // for families that were already unselected.
            if (value != isSelected)
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }
    }

    protected virtual void OnPropertyChanged(string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
