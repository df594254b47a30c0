// Stand-in for the host platform: a parsed direct IEC address such as %IX1.2.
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
