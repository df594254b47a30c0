namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>Reads the paint commands of a command buffer (as the client would get them).</summary>
    public interface ICommandReaderUtility
    {
        /// <summary>Sets the buffer the next read reads.</summary>
        void Initialize(ICommandBuffer buffer);

        /// <summary>The buffer's commands, in their order.</summary>
        IOnlinePaintCommand[] ReadOnlineCommands();
    }
}
