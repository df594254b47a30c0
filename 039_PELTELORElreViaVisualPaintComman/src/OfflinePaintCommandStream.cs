/*
 * Runs a fixed array of paint commands in array order, each with the same Graphics and renderer
 * object.
 */
namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>A sequence of drawing commands, executed in their order.</summary>
    public class OfflinePaintCommandStream : IOfflinePaintCommandStream
    {
        private readonly IVisualPaintCommand[] _commands;

        public OfflinePaintCommandStream(IVisualPaintCommand[] commands)
        {
            // The caller's array is stored, not copied, so later changes to it affect Execute.
            _commands = commands;
        }

        public void Execute(System.Drawing.Graphics g, object renderer)
        {
            foreach (IVisualPaintCommand command in _commands)
                command.Execute(g, renderer);
        }
    }
}
