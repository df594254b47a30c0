// Stand-in for the host platform: a text document, the text of a textual declaration or implementation.
namespace _3S.ElreVia.TextDocument
{
    public class TextDocument : ITextDocument
    {
        public string Text { get; set; } = string.Empty;
    }
}
