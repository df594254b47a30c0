namespace PELTELOR.ElreVia.VisualEditor
{
    /// <summary>Paints a visualization (its elements), offline, into a given rectangle.</summary>
    public interface IVisualizationRenderer
    {
        /// <summary>Takes the visualization to paint.</summary>
        void Initialize(PELTELOR.ElreVia.Core.Objects.IMetaObject metaObjectToVisual);

        /// <summary>Paints the visualization scaled into the rectangle.</summary>
        void PaintScaled(System.Drawing.Graphics g, System.Drawing.Rectangle rect);
    }
}
