namespace CodeBase.Enuns
{
    /// <summary>The expansion cable between the racks of a Nexto bus.</summary>
    public enum ExpansionCableInfoEnum
    {
        NX9202,
        NX9205,
        NX9210,
        Custom
    }
}
