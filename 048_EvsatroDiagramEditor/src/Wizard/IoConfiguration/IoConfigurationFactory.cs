/*
 * Builds IoConfigurationModuleFamily instances so callers can create families through the
 * IIoConfigurationFactory interface.
 */
using System.Collections.Generic;
using _3S.ElreVia.Core.Components;

namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    [TypeGuid("{61c10263-7a25-4503-b02b-b046ef0820c3}")]
    public class IoConfigurationFactory : IIoConfigurationFactory
    {
        public IIoConfigurationModuleFamily CreateIoConfigurationModuleFamily(
            string familyName,
            IEnumerable<IIoModuleModel> ioModules)
        {
            // Argument checks happen in the family's constructor.
            return new IoConfigurationModuleFamily(familyName, ioModules);
        }
    }
}
