namespace Evsatro.Devices.ModuleBindings.Enums
{
    /// <summary>
    /// Power-up hot swap options at values 0, 2 and 3; no member takes 1.
    /// </summary>
    public enum SystemPowerUp
    {
        WithoutHotSwapping = 0,
        HotSwappingWithoutConsistency = 2,
        HotSwappingWithConsistency = 3,
    }
}
