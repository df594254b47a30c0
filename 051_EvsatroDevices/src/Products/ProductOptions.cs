using System;

namespace Evsatro.Devices.Products
{
    /// <summary>
    /// Used for the filtering through the component database.
    /// When database is created, the component for product appears with or without
    /// additional options
    /// </summary>
    [Flags]
    public enum ProductOptions
    {
        /// <summary>
        /// Default. Otionless
        /// </summary>
        None = 0,
        /// <summary>
        /// Includes one of keying clips, backplane connector, ect...
        /// </summary>
        IncludeCablesAndAccessories = 1,
        /// <summary>
        /// Includes connector cover
        /// </summary>
        IncludeConnectorCover = 1 << 1,
        /// <summary>
        /// Includes left and right side rack ends
        /// </summary>
        IncludeLeftRightSideRackEnds = 1 << 2,
        /// <summary>
        /// Includes extra redundancy modules such as carrier connection accessories
        /// </summary>
        IncludeRedundancy = 1 << 3,
        /// <summary>
        /// Used for media converter modules
        /// </summary>
        UseSingleModeTransceiver = 1 << 4,
        /// <summary>
        /// Used for modules that provide both a coax and fiber
        /// </summary>
        IncludeFoTransceiver = 1 << 5,
        /// <summary>
        /// Includes blind modules (bill of materials); number chosen, no file gives it
        /// </summary>
        IncludeBlindModules = 1 << 6,
        /// <summary>
        /// Excludes the spacing of blind modules (bill of materials); number chosen, no file gives it
        /// </summary>
        ExcludeBlindModulesSpacing = 1 << 7,
        /// <summary>
        /// Every module, unfiltered (rack checks); number chosen, no file gives it
        /// </summary>
        AllModulesNoFilter = 1 << 8
    }
}
