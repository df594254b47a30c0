// Stand-in for the host platform: the part the textual declaration and implementation share: their text, owner and positions in the text.
using System;
using _3S.ElreVia.Core.Objects;

namespace _3S.ElreVia.TextDocument
{
    public abstract class EmbeddedText : IEmbeddedObject
    {
        public IMetaObject MetaObject { get; set; }

        public IObject OwnerObject { get; set; }

        public ITextDocument TextDocument { get; } = new TextDocument();

        /// <summary>The text at a character position (the whole word there when bWord is set).</summary>
        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            string text = TextDocument.Text ?? string.Empty;
            int start = (int)Math.Max(0, Math.Min(nPosition, text.Length));
            int end = Math.Min(text.Length, start + Math.Max(0, nLength));
            if (bWord)
            {
                while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_')) start--;
                while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')) end++;
            }
            nPosition = start;
            nLength = end - start;
            return text.Substring(start, end - start);
        }

        /// <summary>The line of a character position, counted from 1.</summary>
        public string GetPositionText(long nPosition)
        {
            string text = TextDocument.Text ?? string.Empty;
            int end = (int)Math.Max(0, Math.Min(nPosition, text.Length));
            int line = 1;
            for (int i = 0; i < end; i++)
                if (text[i] == '\n') line++;
            return "Line " + line;
        }
    }
}
