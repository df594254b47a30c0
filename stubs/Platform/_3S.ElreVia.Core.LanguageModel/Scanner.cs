// Stand-in for the host platform: a plain scanner of structured text: words, keywords, literals, comments and pragmas skipped.
using System;
using System.Collections.Generic;

namespace _3S.ElreVia.Core.LanguageModel
{
    public class Scanner : IScanner
    {
        private static readonly Dictionary<string, Operator> Keywords = new Dictionary<string, Operator>(StringComparer.OrdinalIgnoreCase)
        {
            { "PROGRAM", Operator.Program },
            { "FUNCTION", Operator.Function },
            { "FUNCTION_BLOCK", Operator.FunctionBlock },
            { "TYPE", Operator.Type },
            { "VAR", Operator.Var },
            { "END_VAR", Operator.EndVar },
        };

        private readonly string _text;
        private int _position;

        public Scanner(string text)
        {
            _text = text ?? string.Empty;
        }

        public TokenType GetNext(ref IToken token)
        {
            SkipBlanksAndComments();
            if (_position >= _text.Length)
            {
                token = new Token(TokenType.Eof, string.Empty);
                return TokenType.Eof;
            }
            int start = _position;
            char c = _text[_position];
            TokenType type;
            if (char.IsLetter(c) || c == '_')
            {
                while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '_'))
                    _position++;
                type = Keywords.ContainsKey(_text.Substring(start, _position - start)) ? TokenType.Operator : TokenType.Identifier;
            }
            else if (char.IsDigit(c))
            {
                while (_position < _text.Length && (char.IsLetterOrDigit(_text[_position]) || _text[_position] == '.' || _text[_position] == '#'))
                    _position++;
                type = TokenType.Literal;
            }
            else
            {
                _position++;
                type = TokenType.Operator;
            }
            token = new Token(type, _text.Substring(start, _position - start));
            return type;
        }

        public Operator GetOperator(IToken token) => Keywords.TryGetValue(((Token)token).Text, out Operator op) ? op : Operator.None;

        public string GetIdentifier(IToken token) => ((Token)token).Text;

        private void SkipBlanksAndComments()
        {
            while (_position < _text.Length)
            {
                if (char.IsWhiteSpace(_text[_position]))
                    _position++;
                else if (At("(*"))
                    SkipTo("*)");
                else if (At("//"))
                    SkipTo("\n");
                else if (At("{"))
                    SkipTo("}");
                else
                    return;
            }
        }

        private bool At(string s) => string.CompareOrdinal(_text, _position, s, 0, s.Length) == 0;

        private void SkipTo(string end)
        {
            int i = _text.IndexOf(end, _position + 1, StringComparison.Ordinal);
            _position = i < 0 ? _text.Length : i + end.Length;
        }

        private sealed class Token : IToken
        {
            internal Token(TokenType type, string text)
            {
                Type = type;
                Text = text;
            }

            public TokenType Type { get; }

            internal string Text { get; }
        }
    }
}
