using System;

namespace Protocols.AdjustingMappings
{
    /// <summary>When the generated mapping adjustment runs besides after an online change.</summary>
    [Flags]
    public enum AdjustingOptions
    {
        None = 0,

        /// <summary>The mapping table is initialised with the global initialisation.</summary>
        InitAtStart = 1,

        /// <summary>The adjusting function is also called after the global initialisation.</summary>
        CallAfterGlobalInit = 2
    }
}
