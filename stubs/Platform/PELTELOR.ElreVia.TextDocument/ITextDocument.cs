// Stand-in for the host platform: a text document whose lines carry ids.
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TextDocument
{
    public interface ITextDocument
    {
        int Length { get; }
        int LineCount { get; }
        string Text { get; set; }
        int FindLineByOffset(int nOffset);
        int GetLineStartOffset(int nLine);
        int GetLineEndOffset(int nLine);
        int GetLineLength(int nLine);
        string GetLineText(int nLine);
        string GetText(int nOffset, int nLength);
        void Insert(int nOffset, string stText);
        void Remove(int nOffset, int nLength);
        void AppendEmptyLine(long nLineId);
        long GetLineId(int nLine);
        int FindLineById(long nLineId);
        IArchivable GetLineTag(int nLine);
        void SetLineTag(int nLine, IArchivable tag);
        void SetUniqueIdGenerator(IUniqueIdGenerator idGen);
    }

    public interface ITextDocument2 : ITextDocument
    {
        void SetLineId(int nLine, long nLineId);
    }
}
