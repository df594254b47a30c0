/*
 * Holds the value entered for one I/O module and derives how many physical modules that value
 * needs, using the point count of an IIOField the factory builds from the module model.
 */
using System.ComponentModel;
using CommunityToolkit.Diagnostics;
using static Evsatro.DiagramEditor.AP;
using Evsatro.DiagramEditor.Wizard.IoConfiguration;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields;

public class IOFieldViewModel : IIOFieldViewModel, INotifyPropertyChanged
{
    private readonly IIOFieldFactory iIOFieldFactory;

    private int selectedValue;

    public IOFieldViewModel(IIoModuleModel ioModule)
        : this(Deps.IOFieldFactory, ioModule)
    {
    }

    public IOFieldViewModel(IIOFieldFactory iIOFieldFactory, IIoModuleModel ioModuleModel)
    {
        Guard.IsNotNull(iIOFieldFactory, "iIOFieldFactory");
        Guard.IsNotNull(ioModuleModel, "ioModuleModel");
        IoModuleModel = ioModuleModel;
        this.iIOFieldFactory = iIOFieldFactory;
        IOField = this.iIOFieldFactory.Create(ioModuleModel);
        DisplayName = ioModuleModel.Text;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public int ModuleCount => GetModuleCount();

    public IIOField IOField { get; }

    public string DisplayName { get; }

    public IIoModuleModel IoModuleModel { get; }

    public int SelectedValue
    {
        get
        {
            return selectedValue;
        }
        set
        {
            // ModuleCount is derived from SelectedValue, so both notifications are raised, and
            // only on a real change.
            if (selectedValue != value)
            {
                selectedValue = value;
                OnPropertyChanged("SelectedValue");
                OnPropertyChanged("ModuleCount");
            }
        }
    }

    internal int GetModuleCount()
    {
        int numberOfIOPoints = IOField.NumberOfIOPoints;
        // Zero or negative points or value give no modules, which also keeps the division below
        // from dividing by zero.
        if (numberOfIOPoints <= 0 || SelectedValue <= 0)
        {
            return 0;
        }
        // Ceiling division: a value of 10 on an 8-point module gives (10 + 7) / 8 = 2, and 17
        // gives 24 / 8 = 3.
        return (SelectedValue + numberOfIOPoints - 1) / numberOfIOPoints;
    }

    protected void OnPropertyChanged(string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
