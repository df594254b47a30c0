namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>The renderer paint commands draw through: it holds the state shared by the commands of a visualization.</summary>
    public interface IVisualEditorRenderer
    {
        /// <summary>The container of shared and cached visualization state (images, fonts).</summary>
        IVisuState VisuState { get; }
    }
}
