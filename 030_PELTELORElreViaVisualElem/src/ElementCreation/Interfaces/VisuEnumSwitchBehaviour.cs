namespace PELTELOR.ElreVia.VisualElem
{
    /// <summary>How a switching element behaves on input.</summary>
    public enum VisuEnumSwitchBehaviour
    {

    }
}
