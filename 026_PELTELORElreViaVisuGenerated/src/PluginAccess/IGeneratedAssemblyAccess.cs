namespace PELTELOR.ElreVia.VisuGenerated
{
    /// <summary>
    /// The entry of a generated visualisation assembly: its "AssemblyAccess" class (one per
    /// profile), created by its parameterless constructor when the assembly is loaded.
    /// </summary>
    public interface IGeneratedAssemblyAccess
    {
    }
}
