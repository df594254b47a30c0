namespace PELTELOR.ElreVia.PLCopenXML
{
    /// <summary>
    /// What the import does with an object whose name is already taken.
    /// </summary>
    public enum ConflictResolve
    {
        Skip,
        Replace,
        AddToStructuredView
    }
}
