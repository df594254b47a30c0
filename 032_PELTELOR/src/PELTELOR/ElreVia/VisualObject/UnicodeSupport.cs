namespace PELTELOR.ElreVia.VisualObject
{
    /// <summary>
    /// How a visualisation manager stands to the option of Unicode strings: as the option is (optional) or active
    /// when stored, the option to be switched on or off when merged in, or a project that forces one mode.
    /// </summary>
    public enum UnicodeSupport
    {
        Optional,
        Active,
        EnableUnicode,
        DisableUnicode,
        ForceUnicodeMode,
        ForceANSIMode
    }
}
