// Stand-in for the host platform: the scanner of the language model for structured text. Line ids can be
// given in the source as markers "\u0001id\u0002" at the start of a line; without them a line's id is its index.
using System;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.Core.LanguageModel
{
    public class StToken : IToken
    {
        public TokenType Type { get; internal set; }
        public int SourceOffset { get; internal set; }
        public int Length { get; internal set; }
        public string Text { get; internal set; }
        public Operator Operator { get; internal set; }
        public long LineId { get; internal set; }

        /// <summary>The offset in the source without the line id markers.</summary>
        public int DocumentOffset { get; internal set; }
        public int LineOffset { get; internal set; }
        public int PositionOffset => SourceOffset;
    }

    public class StScanner : IScanner2
    {
        internal const char LINE_ID_START = '\u0001';
        internal const char LINE_ID_END = '\u0002';

        private static readonly Dictionary<string, Operator> s_operators = new Dictionary<string, Operator>
        {
            { ":=", Operator.Assign }, { "=>", Operator.OutputAssign }, { "<=", Operator.LessEqual }, { ">=", Operator.GreaterEqual }, { "<>", Operator.NotEqual },
            { ",", Operator.Comma }, { ";", Operator.Semicolon }, { "(", Operator.LeftParentheses }, { ")", Operator.RightParentheses }, { ".", Operator.Dot },
            { ":", Operator.Colon }, { "+", Operator.Plus }, { "-", Operator.Minus }, { "*", Operator.Multiply }, { "/", Operator.Divide }, { "=", Operator.Equal },
            { "<", Operator.Less }, { ">", Operator.Greater }, { "[", Operator.LeftBracket }, { "]", Operator.RightBracket }, { "..", Operator.Range }, { "^", Operator.Dereference }
        };

        private string _stSource = string.Empty;
        private int _nPos;
        private long _lLineId;
        private int _nLineStart;
        private int _nLineIndex;
        private bool _bMarkers;
        private int _nMarkerChars;

        public StScanner(string stSource, bool bIncludeComments, bool bIncludePragmas, bool bIncludeWhitespaces, bool bIncludeEndOfLines)
        {
            IncludeComments = bIncludeComments;
            IncludePragmas = bIncludePragmas;
            IncludeWhitespaces = bIncludeWhitespaces;
            IncludeEndOfLines = bIncludeEndOfLines;
            Initialize(stSource ?? string.Empty);
        }

        public bool AllowMultipleUnderlines { get; set; }
        public bool IncludeComments { get; set; }
        public bool IncludePragmas { get; set; }
        public bool IncludeWhitespaces { get; set; }
        public bool IncludeEndOfLines { get; set; }

        public void Initialize(string stSource)
        {
            _stSource = stSource;
            _nPos = 0;
            _nLineIndex = 0;
            _nMarkerChars = 0;
            _bMarkers = stSource.IndexOf(LINE_ID_START) >= 0;
            StartLine();
        }

        TokenType IScanner.GetNext(ref IToken token)
        {
            StToken result;
            TokenType type = Next(out result);
            token = result;
            return type;
        }

        TokenType IScanner2.GetNext(out IToken token)
        {
            StToken result;
            TokenType type = Next(out result);
            token = result;
            return type;
        }

        /// <summary>The next token the include flags let through.</summary>
        public TokenType Next(out StToken token)
        {
            while (true)
            {
                StToken next = Scan();
                bool bSkip = (next.Type == TokenType.Comment && !IncludeComments) || ((next.Type == TokenType.AttributeStart || next.Type == TokenType.AttributePragmaStart) && !IncludePragmas)
                    || (next.Type == TokenType.Whitespace && !IncludeWhitespaces) || (next.Type == TokenType.NewLine && !IncludeEndOfLines);
                if (!bSkip)
                {
                    token = next;
                    return next.Type;
                }
            }
        }

        public Operator GetOperator(IToken token) => (token as StToken)?.Operator ?? Operator.None;

        public string GetTokenText(IToken token) => (token as StToken)?.Text;

        private void StartLine()
        {
            _lLineId = _nLineIndex;
            if (_bMarkers && _nPos < _stSource.Length && _stSource[_nPos] == LINE_ID_START)
            {
                int nEnd = _stSource.IndexOf(LINE_ID_END, _nPos);
                _lLineId = long.Parse(_stSource.Substring(_nPos + 1, nEnd - _nPos - 1));
                _nMarkerChars += nEnd + 1 - _nPos;
                _nPos = nEnd + 1;
            }
            _nLineStart = _nPos;
        }

        private StToken Scan()
        {
            StToken token = new StToken { SourceOffset = _nPos, DocumentOffset = _nPos - _nMarkerChars, LineId = _lLineId, LineOffset = _nPos - _nLineStart };
            if (_nPos >= _stSource.Length)
            {
                token.Type = TokenType.File;
                return token;
            }
            char c = _stSource[_nPos];
            int nStart = _nPos;
            if (c == '\r' || c == '\n')
            {
                _nPos += c == '\r' && Peek(1) == '\n' ? 2 : 1;
                token.Type = TokenType.NewLine;
                token.Length = _nPos - nStart;
                token.Text = _stSource.Substring(nStart, token.Length);
                _nLineIndex++;
                StartLine();
                return token;
            }
            if (c == ' ' || c == '\t')
            {
                while (_nPos < _stSource.Length && (_stSource[_nPos] == ' ' || _stSource[_nPos] == '\t'))
                    _nPos++;
                token.Type = TokenType.Whitespace;
            }
            else if (c == '/' && Peek(1) == '/')
            {
                while (_nPos < _stSource.Length && _stSource[_nPos] != '\r' && _stSource[_nPos] != '\n')
                    _nPos++;
                token.Type = TokenType.Comment;
            }
            else if (c == '(' && Peek(1) == '*')
            {
                int nEnd = _stSource.IndexOf("*)", _nPos + 2, StringComparison.Ordinal);
                _nPos = nEnd < 0 ? _stSource.Length : nEnd + 2;
                token.Type = TokenType.Comment;
            }
            else if (c == '{')
            {
                int nEnd = _stSource.IndexOf('}', _nPos);
                _nPos = nEnd < 0 ? _stSource.Length : nEnd + 1;
                token.Type = _stSource.Substring(nStart, _nPos - nStart).StartsWith("{attribute") ? TokenType.AttributePragmaStart : TokenType.AttributeStart;
            }
            else if (char.IsLetter(c) || c == '_')
            {
                while (_nPos < _stSource.Length && (char.IsLetterOrDigit(_stSource[_nPos]) || _stSource[_nPos] == '_'))
                    _nPos++;
                // typed literals such as T#5s or INT#3
                if (_nPos < _stSource.Length && _stSource[_nPos] == '#')
                {
                    _nPos++;
                    while (_nPos < _stSource.Length && (char.IsLetterOrDigit(_stSource[_nPos]) || _stSource[_nPos] == '_' || _stSource[_nPos] == '.'))
                        _nPos++;
                    token.Type = TokenType.Literal;
                }
                else
                    token.Type = TokenType.Identifier;
            }
            else if (char.IsDigit(c))
            {
                while (_nPos < _stSource.Length && (char.IsLetterOrDigit(_stSource[_nPos]) || _stSource[_nPos] == '.' || _stSource[_nPos] == '#' || _stSource[_nPos] == '_'))
                    _nPos++;
                token.Type = TokenType.Literal;
            }
            else if (c == '\'' || c == '"')
            {
                int nEnd = _stSource.IndexOf(c, _nPos + 1);
                _nPos = nEnd < 0 ? _stSource.Length : nEnd + 1;
                token.Type = TokenType.Literal;
            }
            else
            {
                string stTwo = _nPos + 1 < _stSource.Length ? _stSource.Substring(_nPos, 2) : null;
                Operator op;
                if (stTwo != null && s_operators.TryGetValue(stTwo, out op))
                    _nPos += 2;
                else if (!s_operators.TryGetValue(c.ToString(), out op))
                    throw new FormatException("Unexpected character '" + c + "' at offset " + _nPos);
                else
                    _nPos++;
                token.Type = TokenType.Operator;
                token.Operator = op;
            }
            token.Length = _nPos - nStart;
            token.Text = _stSource.Substring(nStart, token.Length);
            return token;
        }

        private char Peek(int n) => _nPos + n < _stSource.Length ? _stSource[_nPos + n] : '\0';
    }
}
