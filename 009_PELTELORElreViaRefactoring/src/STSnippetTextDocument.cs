/*
 * Presents one ST snippet string as a text document with at most one line, so code written against
 * ITextDocument can read and edit it. The line-based queries ignore their line argument and map to
 * the whole string: line index 0, line id 1, start offset 0, end offset the string length. Edits
 * rebuild the string through StringBuilder. A null or empty snippet behaves as an empty document
 * with no lines. Line ids are fixed constants, and a single tag is kept for the one line.
 */
using System;
using System.Diagnostics;
using System.Text;
using PELTELOR.ElreVia.Core;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.Refactoring
{
    /// <summary>
    /// interpretes the IST of a st snippet as an ITextDocument
    /// respects the one line of code semantic of ST snippets
    /// </summary>
    internal sealed class STSnippetTextDocument : ITextDocument
    {
        internal STSnippetTextDocument(string stSTSnippet)
        {
            _stSTSnippet = stSTSnippet;
        }

        public void SetUniqueIdGenerator(IUniqueIdGenerator idGen)
        {
            // Ids here are fixed constants, so a generator is rejected in debug builds and ignored
            // otherwise.
            Debug.Fail("Don't use LID for STSnippetTextDocument.");
        }

        public int Length
        {
            get { return _stSTSnippet == null ? 0 : _stSTSnippet.Length; }
        }

        public int LineCount
        {
            // LINE_ID is 1, so a non-empty snippet reports one line and an empty or null one
            // reports none.
            get { return Length == 0 ? 0 : LINE_ID; }
        }

        public int FindLineByOffset(int nOffset)
        {
            int nLine = -1;
            if (!String.IsNullOrEmpty(_stSTSnippet) && 0 <= nOffset && nOffset < _stSTSnippet.Length)
                nLine = LINE_NUMBER;
            return nLine;
        }

        public int GetLineStartOffset(int nLine)
        {
            return 0;
        }

        public int GetLineEndOffset(int nLine)
        {
            // Every line starts at 0; for an empty or null snippet the end offset also stays 0.
            int nResult = GetLineStartOffset(nLine);
            if (!String.IsNullOrEmpty(_stSTSnippet))
                nResult = _stSTSnippet.Length;
            return nResult;
        }

        public int GetLineLength(int nLine)
        {
            return Length;
        }

        public string GetLineText(int nLine)
        {
            return _stSTSnippet;
        }

        public string GetText(int nOffset, int nLength)
        {
            // An empty or null snippet is returned unchanged without range checks; otherwise
            // Substring throws on a range past the end.
            string text = _stSTSnippet;
            if (!String.IsNullOrEmpty(text))
                text = text.Substring(nOffset, nLength);
            return text;
        }

        public void Insert(int nOffset, string stText)
        {
            StringBuilder sb = new StringBuilder();
            // Inserting into an empty or null snippet makes the inserted text the whole snippet.
            if (!String.IsNullOrEmpty(_stSTSnippet))
            {
                sb.Append(_stSTSnippet);
                sb.Insert(nOffset, stText);
            }
            else
                sb.Append(stText);
            _stSTSnippet = sb.ToString();
        }

        /// <summary>
        /// Nothing to append, since the snippet keeps its single line.
        /// </summary>
        public void AppendEmptyLine(long nLineId)
        {
        }

        public void Remove(int nOffset, int nLength)
        {
            if (!String.IsNullOrEmpty(_stSTSnippet))
            {
                StringBuilder sb = new StringBuilder(_stSTSnippet);
                // StringBuilder.Remove throws ArgumentOutOfRangeException, a subclass of
                // ArgumentException, for a range past the end. The catch below then leaves the
                // snippet unchanged.
                try
                {
                    sb.Remove(nOffset, nLength);
                    _stSTSnippet = sb.ToString();
                }
                // Internal information is okay
                // because we are creating the string we are passing
                // just returning something silly seems okay
                // and avoid crashing an assert in this method anyway
                catch (ArgumentException) { }
            }
        }

        public string Text
        {
            get { return _stSTSnippet; }
            set { _stSTSnippet = value; }
        }

        public long GetLineId(int nLine)
        {
            return LINE_ID;
        }

        public int FindLineById(long nLineId)
        {
            return LINE_NUMBER;
        }

        public IArchivable GetLineTag(int nLine)
        {
            return _lineTag;
        }

        public void SetLineTag(int nLine, IArchivable tag)
        {
            _lineTag = tag;
        }

        /// <summary>
        /// One tag for the single line; the line argument of the tag accessors is not checked.
        /// </summary>
        private IArchivable _lineTag;
        private string _stSTSnippet;
        /// <summary>
        /// LINE_ID doubles as the line count of a non-empty snippet; LINE_NUMBER is the zero-based
        /// index of that line.
        /// </summary>
        private const int LINE_ID = 1;
        private const int LINE_NUMBER = 0;
    }
}
