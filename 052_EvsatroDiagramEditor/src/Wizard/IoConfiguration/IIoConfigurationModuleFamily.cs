/*
 * A named family that holds a mutable list of I/O module models.
 */
namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using System.Collections.Generic;

    public interface IIoConfigurationModuleFamily
    {
        string FamilyName { get; }
        IList<IIoModuleModel> IoModules { get; }
    }
}
