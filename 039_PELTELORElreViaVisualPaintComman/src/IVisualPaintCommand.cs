namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>One drawing command of a visualization, executed on a graphics surface for the renderer that paints it.</summary>
    public interface IVisualPaintCommand
    {
        void Execute(System.Drawing.Graphics g, object renderer);
    }
}
