// Stand-in for the host platform: the text document. Lines are separated by '\n' and each line has an id;
// new lines take the next free id (from the unique id generator where one is set).
using System;
using System.Collections.Generic;
using System.Linq;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.Core.Objects;

namespace PELTELOR.ElreVia.TextDocument
{
    [TypeGuid("{f3878285-8e4f-490b-bb1b-9acbb7eb04db}")]
    public class TextDocument : ITextDocument2
    {
        private readonly List<string> _lines = new List<string> { string.Empty };
        private readonly List<long> _ids = new List<long> { 0 };
        private readonly Dictionary<int, IArchivable> _tags = new Dictionary<int, IArchivable>();
        private IUniqueIdGenerator _idGen;

        public int Length => _lines.Sum(l => l.Length) + _lines.Count - 1;

        public int LineCount => _lines.Count;

        public string Text
        {
            get { return string.Join("\n", _lines); }
            set
            {
                _lines.Clear();
                _ids.Clear();
                foreach (string stLine in (value ?? string.Empty).Split('\n'))
                {
                    _lines.Add(stLine);
                    _ids.Add(NextId());
                }
            }
        }

        public void SetUniqueIdGenerator(IUniqueIdGenerator idGen)
        {
            _idGen = idGen;
        }

        private long NextId() => _idGen != null ? _idGen.GetNext(true) : (_ids.Count == 0 ? 0 : _ids.Max() + 1);

        public int FindLineByOffset(int nOffset)
        {
            if (nOffset < 0 || nOffset > Length)
                return -1;
            int nStart = 0;
            for (int i = 0; i < _lines.Count; i++)
            {
                if (nOffset <= nStart + _lines[i].Length)
                    return i;
                nStart += _lines[i].Length + 1;
            }
            return _lines.Count - 1;
        }

        public int GetLineStartOffset(int nLine)
        {
            int nStart = 0;
            for (int i = 0; i < nLine; i++)
                nStart += _lines[i].Length + 1;
            return nStart;
        }

        public int GetLineEndOffset(int nLine) => GetLineStartOffset(nLine) + _lines[nLine].Length;

        public int GetLineLength(int nLine) => _lines[nLine].Length;

        public string GetLineText(int nLine) => _lines[nLine];

        public string GetText(int nOffset, int nLength) => Text.Substring(nOffset, nLength);

        public void Insert(int nOffset, string stText)
        {
            int nLine = FindLineByOffset(nOffset);
            if (nLine < 0)
                throw new ArgumentOutOfRangeException(nameof(nOffset));
            int nColumn = nOffset - GetLineStartOffset(nLine);
            string stLine = _lines[nLine];
            string[] parts = stText.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            string stRest = stLine.Substring(nColumn);
            _lines[nLine] = stLine.Substring(0, nColumn) + parts[0];
            for (int i = 1; i < parts.Length; i++)
            {
                _lines.Insert(nLine + i, parts[i]);
                _ids.Insert(nLine + i, NextId());
            }
            _lines[nLine + parts.Length - 1] += stRest;
        }

        /// <summary>Removes text; where line ends go with it, the joined line keeps the id of the first.</summary>
        public void Remove(int nOffset, int nLength)
        {
            if (nLength <= 0)
                return;
            int nFirst = FindLineByOffset(nOffset);
            int nLast = FindLineByOffset(nOffset + nLength);
            if (nFirst < 0 || nLast < 0)
                throw new ArgumentOutOfRangeException(nameof(nLength));
            string stHead = _lines[nFirst].Substring(0, nOffset - GetLineStartOffset(nFirst));
            string stTail = _lines[nLast].Substring(nOffset + nLength - GetLineStartOffset(nLast));
            _lines[nFirst] = stHead + stTail;
            _lines.RemoveRange(nFirst + 1, nLast - nFirst);
            _ids.RemoveRange(nFirst + 1, nLast - nFirst);
        }

        /// <summary>Ends the text with a new line that has the id; text inserted at Length - 1 goes into it.</summary>
        public void AppendEmptyLine(long nLineId)
        {
            Insert(Length, "\n");
            SetLineId(LineCount - 2, nLineId);
        }

        public long GetLineId(int nLine) => _ids[nLine];

        public void SetLineId(int nLine, long nLineId)
        {
            _ids[nLine] = nLineId;
        }

        public int FindLineById(long nLineId) => _ids.IndexOf(nLineId);

        public IArchivable GetLineTag(int nLine)
        {
            IArchivable tag;
            return _tags.TryGetValue(nLine, out tag) ? tag : null;
        }

        public void SetLineTag(int nLine, IArchivable tag)
        {
            _tags[nLine] = tag;
        }
    }
}
