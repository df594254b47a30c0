using Evsatro.Devices.Configurations.Helpers;

namespace Evsatro.Forms.Wizard
{
    /// <summary>
    /// The ids of the bus parameters the I/O configuration page reads from a module's device
    /// description (its slots and currents).
    /// </summary>
    internal static class ParameterIDs
    {
        /// <summary>The slots the module takes in the rack.</summary>
        public const long NumberOfSlotsTaken = ParameterHelper.ParameterSlotsId;

        /// <summary>The current a module consumes, or a power supply gives.</summary>
        public const long SupplyCurrent = ParameterHelper.ParameterCurrentId;

        /// <summary>The current a power supply with redundancy gives.</summary>
        public const long CurrentConsumption = ParameterHelper.ParameterRedundantCurrentId;

        /// <summary>
        /// The current of a power module of the first family; no file gives its number, so it was
        /// chosen here: the next free one after the bus connector's others (ParameterHelper).
        /// </summary>
        public const long AmbiesPowerModuleType = 2231369746L;
    }
}
