using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Collects the variables IEC expressions or ST code read and write: each access path (a name,
	/// its members, indexes and dereferences, as written) once, in the order met. Names that are
	/// called (functions, methods), keywords and enumeration values (a type name followed by #) are
	/// left out.
	/// </summary>
	internal class VariableExpressionCollector
	{
		private static readonly HashSet<string> s_keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			"AND", "OR", "XOR", "NOT", "MOD", "AND_THEN", "OR_ELSE", "TRUE", "FALSE", "IF", "THEN", "ELSE", "ELSIF", "END_IF",
			"CASE", "OF", "END_CASE", "FOR", "TO", "BY", "DO", "END_FOR", "WHILE", "END_WHILE", "REPEAT", "UNTIL", "END_REPEAT",
			"RETURN", "EXIT", "CONTINUE", "JMP", "THIS", "SUPER", "ADR", "SIZEOF", "REF", "REFERENCE", "POINTER", "ARRAY", "STRING", "WSTRING"
		};

		private readonly IEnumerable<string> _sources;
		private readonly List<string> _collected = new List<string>();

		/// <summary>Collects from expressions, one each.</summary>
		internal VariableExpressionCollector(IEnumerable<string> expressions)
		{
			if (expressions == null)
				throw new ArgumentNullException("expressions");
			_sources = expressions;
		}

		/// <summary>Collects from a piece of ST code; bIsExpression says it is one expression rather than statements (both read the same).</summary>
		internal VariableExpressionCollector(string stCode, bool bIsExpression)
			: this(new string[] { stCode ?? string.Empty })
		{
		}

		/// <summary>What Collect found.</summary>
		internal string[] CollectedExpressions
		{
			get { return _collected.ToArray(); }
		}

		internal void Collect()
		{
			_collected.Clear();
			foreach (string stSource in _sources)
			{
				if (!string.IsNullOrEmpty(stSource))
					CollectFrom(stSource);
			}
		}

		private void CollectFrom(string stSource)
		{
			List<KeyValuePair<TokenType, string>> tokens = new List<KeyValuePair<TokenType, string>>();
			IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stSource, false, false, false, false);
			IToken token = null;
			TokenType type;
			while ((type = scanner.GetNext(ref token)) != TokenType.File)
				tokens.Add(new KeyValuePair<TokenType, string>(type, scanner.GetTokenText(token)));

			int i = 0;
			while (i < tokens.Count)
			{
				bool bMemberOfPrevious = i > 0 && tokens[i - 1].Value == ".";
				if (tokens[i].Key != TokenType.Identifier || bMemberOfPrevious || s_keywords.Contains(tokens[i].Value))
				{
					i++;
					continue;
				}
				int iEnd = ScanPath(tokens, i);
				bool bCalled = iEnd < tokens.Count && tokens[iEnd].Value == "(";
				bool bEnumValue = iEnd < tokens.Count && tokens[iEnd].Value == "#";
				if (!bCalled && !bEnumValue)
				{
					string stPath = Join(tokens, i, iEnd);
					if (!_collected.Contains(stPath))
						_collected.Add(stPath);
				}
				// the indexes of the path are expressions of their own
				i++;
			}
		}

		/// <summary>The end (exclusive) of the access path starting at the name at iStart.</summary>
		private static int ScanPath(List<KeyValuePair<TokenType, string>> tokens, int iStart)
		{
			int i = iStart + 1;
			while (i < tokens.Count)
			{
				string st = tokens[i].Value;
				if (st == "^")
					i++;
				else if (st == "." && i + 1 < tokens.Count && tokens[i + 1].Key == TokenType.Identifier)
					i += 2;
				else if (st == "[")
				{
					int nDepth = 0;
					do
					{
						if (tokens[i].Value == "[")
							nDepth++;
						else if (tokens[i].Value == "]")
							nDepth--;
						i++;
					}
					while (i < tokens.Count && nDepth > 0);
				}
				else
					break;
			}
			return i;
		}

		private static string Join(List<KeyValuePair<TokenType, string>> tokens, int iStart, int iEnd)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for (int i = iStart; i < iEnd; i++)
				sb.Append(tokens[i].Value);
			return sb.ToString();
		}
	}
}
