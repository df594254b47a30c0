namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// A boolean held as an enum, with False at 0 and True at 1.
    /// </summary>
    public enum TrueFalseEnum
    {
        False = 0,
        True = 1
    }
}
