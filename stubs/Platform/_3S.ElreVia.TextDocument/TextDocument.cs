// Stand-in for the host platform: the text of a textual object.
namespace _3S.ElreVia.TextDocument
{
    public class TextDocument : ITextDocument
    {
        public string Text { get; set; } = string.Empty;
    }
}
