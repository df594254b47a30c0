namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>Data a renderer keeps for the visualization it paints.</summary>
    public interface IVisuStateData
    {
    }
}
