using System.Collections.Generic;

namespace OEMSettings
{
    internal interface IDependencies
    {
        IOEMSettingsManager OEMSettingsManager { get; }

        /// <summary>
        /// Every registered loader, each one created anew.
        /// </summary>
        IEnumerable<IOEMSettingsLoader> OEMSettingsLoaders { get; }
    }
}
