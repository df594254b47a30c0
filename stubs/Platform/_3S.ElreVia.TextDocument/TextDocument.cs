// Stand-in for the host platform: a text document holding its text.
namespace _3S.ElreVia.TextDocument
{
    public class TextDocument : ITextDocument
    {
        public string Text { get; set; } = string.Empty;

        public int Length => Text.Length;

        public string GetText(int nOffset, int nLength) => Text.Substring(nOffset, nLength);
    }
}
