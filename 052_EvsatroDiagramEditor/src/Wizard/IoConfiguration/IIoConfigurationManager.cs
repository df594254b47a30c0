namespace Evsatro.DiagramEditor.Wizard.IoConfiguration
{
    using System.Collections.Generic;
    using global::_3S.ElreVia.Core.Device;

    /// <summary>
    /// Provides Io configuration information about families and IO Module models.
    /// </summary>
    public interface IIoConfigurationManager
    {
        /// <summary>
        /// Returns the I/O module families available for the given target.
        /// </summary>
        IEnumerable<IIoConfigurationModuleFamily> GetIoConfigurationModuleFamilies(IDeviceIdentification targetIdentification);
    }
}
