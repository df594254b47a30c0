namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>The drawing commands of one element, painted in the editor.</summary>
    public interface IOfflinePaintCommandStream
    {
        void Execute(System.Drawing.Graphics g, object renderer);
    }
}
