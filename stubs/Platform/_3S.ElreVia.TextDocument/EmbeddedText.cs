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

        /// <summary>The text from the position on, nLength characters, or the word there when bWord; null outside the text.</summary>
        public string GetContentString(ref long nPosition, ref int nLength, bool bWord)
        {
            string text = TextDocument.Text;
            if (nPosition < 0 || nPosition >= text.Length)
                return null;
            int start = (int)nPosition;
            if (bWord)
            {
                int end = start;
                while (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_'))
                    end++;
                nLength = end - start;
            }
            nLength = Math.Min(nLength, text.Length - start);
            return text.Substring(start, nLength);
        }

        /// <summary>"Line n" of the position, null outside the text.</summary>
        public string GetPositionText(long nPosition)
        {
            string text = TextDocument.Text;
            if (nPosition < 0 || nPosition > text.Length)
                return null;
            int line = 1;
            for (int i = 0; i < nPosition; i++)
            {
                if (text[i] == '\n')
                    line++;
            }
            return "Line " + line;
        }
    }
}
