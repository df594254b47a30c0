namespace Evsatro.DiagramEditor.Wizard.Hardware
{
    /// <summary>
    /// Kinds of module, used to sort modules on the wizard device page.
    /// </summary>
    public enum ModuleType
    {
        /// <summary>
        /// Other is the first member and so the default value (0).
        /// </summary>
        Other,
        PowerSupply,
        Cpu,
        Network,
        IO,
        BusExpansion,
        /// <summary>A module of the I/O configuration (IoModuleModelFactory); its place (after the others) was chosen.</summary>
        Local
    }
}
