using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.ModulePages
{
    /// <summary>
    /// The ids of the project parameters of the CPU's MasterTool connector the CPU page reads and
    /// writes (the numbers are ParameterHelper's, where it gives them).
    /// </summary>
    internal static class ParameterIdEx
    {
        /// <summary>An error when the watchdog expires.</summary>
        public const long WatchDogPAEActive = ParameterHelper.ParameterGenerateErrorWatchDog;

        /// <summary>Consistent access to the retain and persistent areas (their check).</summary>
        public const long ConsistRetainPersistent = ParameterHelper.ParameterCheckAreaRetainPersistent;

        /// <summary>
        /// Init code of the retain and persistent function blocks. No file gives its number: it was
        /// chosen here, after the connector's others (ParameterHelper, the I/O page's ParameterIDs).
        /// </summary>
        public const long GenerateFBInitCode = 2231369747L;

        /// <summary>The I/O mappings in big-endian (Motorola bit field) format.</summary>
        public const long BigEndian = ParameterHelper.ParameterForceMotorolaBitfieldSetting;
    }
}
