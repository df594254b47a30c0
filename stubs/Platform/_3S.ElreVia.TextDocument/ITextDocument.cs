// Stand-in for the host platform: the text of a textual object.
namespace _3S.ElreVia.TextDocument
{
    public interface ITextDocument
    {
        string Text { get; set; }

        int Length { get; }

        string GetText(int nOffset, int nLength);
    }
}
