using System;

namespace CodeBase.Customization
{
    /// <summary>
    /// The kinds a project profile is of.
    /// </summary>
    [Flags]
    public enum ProjectProfileKinds
    {
        None = 0,
        Custom = 1,
        Machine = 2,
        Rtu = 4,
        Plc = 8,
        Safety = 16,
        Redundancy = 32,
        ModbusTcpHead = 64,
        User = 128,
    }
}
