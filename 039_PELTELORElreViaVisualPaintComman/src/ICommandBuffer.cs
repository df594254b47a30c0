namespace PELTELOR.ElreVia.VisualPaintCommands
{
    /// <summary>
    /// Paint commands as the client gets them: their bytes, how many they are and the byte order of
    /// their values. Written from its callers (the command reader utility and the static elements'
    /// shape generation of the visualisation's code).
    /// </summary>
    public interface ICommandBuffer
    {
        byte[] Bytes { get; }

        int CommandCount { get; }

        PELTELOR.ElreVia.Core.LanguageModel.ByteOrder ByteOrder { get; }
    }
}
