/*
 * Holds the module families offered for a target, and Match decides whether this set applies to a
 * given device identification.
 */
namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using System.Collections.Generic;
    using global::_3S.ElreVia.Core.Device;

    public interface IIoConfigurationTarget
    {
        IList<IIoConfigurationModuleFamily> IoConfigurationModuleFamilies { get; }

        bool Match(IDeviceIdentification targetIdentification);
    }
}
