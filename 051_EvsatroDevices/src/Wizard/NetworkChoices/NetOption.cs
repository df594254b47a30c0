namespace Evsatro.Devices.Wizard.NetworkChoices
{
    /// <summary>
    /// A CPU network's choice in the wizard's network list, numbered as NetworkItem's combo lists them.
    /// </summary>
    public enum NetOption
    {
        Blank = 0,
        Disable = 1,
        Single = 2,
        Redundant = 3,
        Switch = 4,
        AlreadyDefined = 5
    }
}
