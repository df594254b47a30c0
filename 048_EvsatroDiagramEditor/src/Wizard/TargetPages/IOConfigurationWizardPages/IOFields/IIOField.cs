/*
 * Describes an IO field for IO configuration by its display name, description, module name and
 * number of IO points, and a factory builds one from an IO module model.
 */
using Evsatro.DiagramEditor.Wizard.IoConfiguration;

namespace Evsatro.DiagramEditor.Wizard.TargetPages.IOConfigurationWizardPages.IOFields
{
    public interface IIOField
    {
        string DisplayName { get; }
        string Description { get; }
        string ModuleName { get; }
        int NumberOfIOPoints { get; }
    }

    public interface IIOFieldFactory
    {
        IIOField Create(IIoModuleModel ioModuleModel);
    }
}
