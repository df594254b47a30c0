// Stand-in for the host platform: a direct IEC address (%IX1.2, %QW4, ...) as the compiler parses it.
namespace _3S.ElreVia.Core.LanguageModel
{
    public enum DirectVariableLocation
    {
        Input,
        Output,
        Memory
    }

    public enum DirectVariableSize
    {
        Bit,
        Byte,
        Word,
        DWord,
        LWord
    }

    public interface IDirectVariable
    {
        DirectVariableLocation Location { get; }

        DirectVariableSize Size { get; }

        int[] Components { get; }
    }
}
