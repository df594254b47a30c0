/*
 * Groups I/O module models under a family name into one module family object.
 */
namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using System.Collections.Generic;

    public interface IIoConfigurationFactory
    {
        IIoConfigurationModuleFamily CreateIoConfigurationModuleFamily(string familyName, IEnumerable<IIoModuleModel> ioModules);
    }
}
