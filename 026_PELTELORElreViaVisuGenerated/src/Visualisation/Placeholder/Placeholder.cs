using System;
using System.Collections.Generic;
using System.Text;

using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisuGenerated.Assignments;
using PELTELOR.ElreVia.VisuGenerated.IEC;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation.Placeholder
{
	/// <summary>
	/// This class should be used to qulify all identifiers ,except predefined identifiers and identifiers in visualization parameter list, within an expression
	/// with the concrete namespace prefix.
	/// </summary>
	internal sealed class NamespaceQualifier
	{
		/// <summary>
		/// This dictionary stores all library functions in the ST Library, which should not be qualified.
		/// </summary>
		private static Dictionary<string, object> s_htPredefinedIdentifiers;
		
		/// <summary>
		/// Initialize all predefined identifiers which have to be ignored by prefixing operation.
		/// </summary>
		static NamespaceQualifier()
		{
			// Names are matched without regard to case, as is done for the parameter names below.
			s_htPredefinedIdentifiers = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
			s_htPredefinedIdentifiers.Add("CONCAT", null);
			s_htPredefinedIdentifiers.Add("WCONCAT", null);
			s_htPredefinedIdentifiers.Add("LEN", null);
			s_htPredefinedIdentifiers.Add("WLEN", null);
			s_htPredefinedIdentifiers.Add("LEFT", null);
			s_htPredefinedIdentifiers.Add("WLEFT", null);
			s_htPredefinedIdentifiers.Add("RIGHT", null);
			s_htPredefinedIdentifiers.Add("WRIGHT", null);
			s_htPredefinedIdentifiers.Add("MID", null);
			s_htPredefinedIdentifiers.Add("WMID", null);
			s_htPredefinedIdentifiers.Add("INSERT", null);
			s_htPredefinedIdentifiers.Add("WINSERT", null);
			s_htPredefinedIdentifiers.Add("DELETE", null);
			s_htPredefinedIdentifiers.Add("WDELETE", null);
			s_htPredefinedIdentifiers.Add("REPLACE", null);
			s_htPredefinedIdentifiers.Add("WREPLACE", null);
			s_htPredefinedIdentifiers.Add("FIND", null);
			s_htPredefinedIdentifiers.Add("WFIND", null);
		}

		/// <summary>
		/// Non-instantiable
		/// </summary>
		private NamespaceQualifier()
		{
		}

		/// <summary>
		/// Qualify all identifiers within the expression whith the namespace prefix, 
		/// except so called predefined identifiers which represents functions in ST Library and FrameParameter names.
		/// <param name="stExpression">The expression which needs to qualify; required</param>
		/// <param name="visualisationParameter">The visualization parameter list; optional</param>
		/// <param name="stNamespacePrefix">The namespace prefix which will be used to qualify identifiers; required</param>
		/// <returns>The qualified expression in a specific namespace</returns>
		/// </summary>
		internal static string Qualify(
			string stExpression, 
			IVisualisationParameters2 visualisationParameter,
			string stNamespacePrefix)
		{
			// A parameter name given twice makes Add throw.
			Dictionary<string, object> htVisualisationParameter = new Dictionary<string, object>( StringComparer.OrdinalIgnoreCase );
			if (null != visualisationParameter)
			{
				IFrameParameterAssignment[] parameters = visualisationParameter.Assignments;
				if (parameters != null)
				{
					foreach (IFrameParameterAssignment assignment in parameters)
						htVisualisationParameter.Add(assignment.Parameter, null);
				}
			}

			string stResult = stExpression;
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner( stExpression, false, false, false, false );

			bool bCheckForNewIdentifier = true;
			List<ITokenProcessing> tokenProcessings = new List< ITokenProcessing >();
			string stIdentifier = null;
			IToken token = null;
			bool bFirstToken = true;		// correctly handles strings beginning with something like "\i".

			TokenType tt = scanner.GetNext( out token );
			while (TokenType.Eot != tt)
			{
				bool bGetNext = true;

				if (tt == TokenType.Identifier)
				{
					if (bCheckForNewIdentifier)
					{
						// Only an identifier that starts a name is checked; one after a period is
						// a member and stays unprefixed.
						stIdentifier = scanner.GetTokenText(token);
						bFirstToken = false;
						int iPosition = token.PositionOffset;

						if (!htVisualisationParameter.ContainsKey( stIdentifier ) 
							&& !s_htPredefinedIdentifiers.ContainsKey(stIdentifier))
						{
							// The prefix is inserted in front of the identifier, so the expression
							// text itself is not changed until all tokens are read.
							tokenProcessings.Add( new NamespaceQualifying( iPosition, stNamespacePrefix ) );
						}
					}
					else
						bCheckForNewIdentifier = true;
				}
				else if (tt == TokenType.Operator)
				{
					// A period makes the next identifier a member access; any other operator
					// starts a new name.
					bCheckForNewIdentifier = (Operator.Period != scanner.GetOperator(token));
				}
				else
				{
					bCheckForNewIdentifier = true;
				}

				if (bGetNext)
					tt = scanner.GetNext(out token);
			}

			if (tokenProcessings.Count > 0)
			{
				ITokenProcessing[] arrayTokenProcessings = tokenProcessings.ToArray();
				StringBuilder sb = new StringBuilder(stExpression);
				// Insertions run from the last position backwards, so earlier offsets stay valid.
				// Example: prefix "N." at 0 and 4 in "a + b" gives "N.a + N.b".
				for (int i = tokenProcessings.Count - 1; i >= 0; i--)
				{
					ITokenProcessing tokenProcessing = arrayTokenProcessings[i];
					bool bFirsttoken = false;
					tokenProcessing.Perform(sb, out bFirsttoken);
				}
				stResult = sb.ToString();
			}

			return stResult;
		}
	}

	/// <summary>
	/// Within this token processing the string of an expression will be prefixed with a given namespace prefix at a given position.
	/// </summary>
	internal sealed class NamespaceQualifying : ITokenProcessing
	{
		private int _iPosition;
		private string _stNamespacePrefix;

		/// <summary>
		/// Creates an instance of NamespaceQualifying with a position and a namespace prefix in which the expression should be qualfied.
		/// </summary>
		/// <param name="iPosition">The position which should be qualified</param>
		/// <param name="stNamespacePrefix">The namespace prefix which will be used to qualify an idntifier</param>
		internal NamespaceQualifying( int iPosition, string stNamespacePrefix )
		{
			_iPosition = iPosition;
			_stNamespacePrefix = stNamespacePrefix;
		}

		/// <summary>
		/// Prefix an expression with a given given namespace prefix.
		/// </summary>
		/// <param name="sb">The StringBuilder with the string, which should be prefixed</param>
		/// <param name="bFirstTokenReplaced">An out variable not used in this case</param>
		public void Perform(StringBuilder sb, out bool bFirstTokenReplaced)
		{
			//in this case is not requrired, because no placeholders in in Qualifying
			bFirstTokenReplaced = false;
			// The position is an offset into the original expression; it stays correct only while
			// later positions are processed first.
			sb.Insert(_iPosition, _stNamespacePrefix);
		}

	}

	/// <summary>
	/// This class replaces placeholders within an expressions.
	/// </summary>
	internal sealed class PlaceholderResolver
	{
		/// <summary>
		/// Non-instantiable static class
		/// </summary>
		private PlaceholderResolver()
		{
		}

		///<overloads>
		///<summary>
		/// Replace all placeholders with their corresponded replacements within an expression.
		/// In case of ShowPlaceholders=false all superfluous placeholders will be removed.
		/// </summary>
		/// <param name="stExpression">The expression, where the replacement part should be removed; required</param>
		/// <param name="stPlaceholder">The placeholder which will be replaced; required</param>
		/// <param name="stPlaceholderReplacement">The replacement which will be inserted instead of placeholders; required</param>
		/// <param name="bAllowReplacementWithinStringLiterals">Flag to decide if replacement should happen in string literal constants. This is required if title or tooltip bound in dialogs shall be replaced.</param>
		///<returns>The expression string with all replaced placeholders</returns>
		/// </overloads>
		internal static string ReplacePlaceholder(
			string stExpression,
			string stPlaceholder,
			string stPlaceholderReplacement,
			bool bAllowReplacementWithinStringLiterals)
		{
			bool bDummy;
			return ReplacePlaceholder( stExpression, stPlaceholder, stPlaceholderReplacement, bAllowReplacementWithinStringLiterals,
				out bDummy, out bDummy );
		}

		/// <summary>
		/// Replace all placeholders with their corresponded replacements within an expression.
		/// In case of ShowPlaceHolders=false all superfluous placeholders will be removed.
		/// </summary>
		/// <param name="stExpression">The expression, where the replacement part should be removed; required</param>
		/// <param name="stPlaceholder">The placeholder which will be replaced; required</param>
		/// <param name="stPlaceholderReplacement">The replacement which will be inserted instead of placeholders; required</param>
		/// <param name="bAllowReplacementWithinStringLiterals">Flag to decide if replacement should happen in string literal constants. This is required if title or tooltip bound in dialogs shall be replaced.</param>
		/// <param name="bReplacementPerformed">Is set if at least one placeholder was replaced</param>
		/// <param name="bFirstTokenReplaced">Is set if the first token of the expression was replaced</param>
		/// <returns>The expression string with all replaced placeholders</returns>
		internal static string ReplacePlaceholder(
			string stExpression,
			string stPlaceholder,
			string stPlaceholderReplacement,
			bool bAllowReplacementWithinStringLiterals,
			out bool bReplacementPerformed,
			out bool bFirstTokenReplaced)
		{
			// For a quoted literal the quotes are stripped so the scanner sees the content as
			// tokens, and they are put back at the end.
			bool bIsStringLiteralValue = bAllowReplacementWithinStringLiterals && stExpression.StartsWith( "\'" ) && stExpression.EndsWith( "\'" );
			if (bIsStringLiteralValue)
			{
				stExpression = stExpression.Substring( 1, stExpression.Length - 2 );
			}

			string stResult = stExpression;
			bReplacementPerformed = false;
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner( stExpression, false, false, false, false );

			bool bCheckForNewToken = true;
			List<ITokenProcessing> tokenProcessings = new List< ITokenProcessing >();
			Operator op = Operator.None;
			IToken token = null;
			bool bFirst = true;		// correctly handles strings beginning with something like "\i", in which the initial backslash must not be regarded as an operator

			TokenType tt = scanner.GetNext( out token );
			while (TokenType.Eot != tt)
			{
				bool bIsFunctionNameReplaced = false;
				bool bGetNext = true;

				if (tt == TokenType.Identifier)
				{
					if (bCheckForNewToken)
					{
						string stIdentifier = scanner.GetTokenText(token);
						// Remembers whether this identifier was the first one in the expression,
						// so callers learn the first token was replaced.
						bool bFirstKeyword = bFirst;
						bFirst = false;
						int iPosition = token.PositionOffset;

						if (Utilities.EqualsIgnoreCase(stIdentifier, stPlaceholder))
						{
							int nTokenLen = token.Length;
							// The token after the placeholder is read here to decide on brackets,
							// and is then handled by the loop without reading again.
							tt =  scanner.GetNext( out token );
							bGetNext = false;

							bIsFunctionNameReplaced = false;
							//check if the next token is an operator
							if (TokenType.Operator == tt)
							{
								op = scanner.GetOperator(token);
								// After anything but a period, a closing bracket or NOT, the
								// replacement is bracketed so that, for example, a following
								// operator binds to the whole replacement.
								if (op != Operator.Period && op != Operator.RightBracket && op != Operator.Not)
									bIsFunctionNameReplaced = true;
							}

							// Identifiers after a period are never replaced, so a member with the
							// placeholder's name is kept.
							tokenProcessings.Add(new TokenReplacement(iPosition, nTokenLen, bFirstKeyword, bIsFunctionNameReplaced, stPlaceholderReplacement));
						}
					}
					else
						bCheckForNewToken = true;
				}
				else if (tt == TokenType.Operator)
				{
					op = scanner.GetOperator(token);
					bCheckForNewToken = (op != Operator.Period);
				}
				else
				{
					bCheckForNewToken = true;
				}

				if (bGetNext)
					tt = scanner.GetNext(out token);
			}

			bFirstTokenReplaced = false;
			if (tokenProcessings.Count > 0)
			{
				ITokenProcessing[] arrayTokenProcessings = tokenProcessings.ToArray();
				StringBuilder sb = new StringBuilder(stExpression);
				// Replacements run from the end backwards, so the positions of earlier tokens
				// remain valid after lengths change.
				for (int i = tokenProcessings.Count - 1; i >= 0; i--)
				{
					ITokenProcessing tokenProcessing = arrayTokenProcessings[i];
					bool bFirsttoken = false;
					tokenProcessing.Perform(sb, out bFirsttoken);
					if (bFirsttoken)
						bFirstTokenReplaced = true;
				}
				stResult = sb.ToString();
				bReplacementPerformed = true;
			}

			if (bIsStringLiteralValue)
			{
				// The quotes removed at the start are restored around the result, whether or not
				// anything was replaced.
				stResult = String.Format( "\'{0}\'", stResult );
			}

			return stResult;
		}
	}

	/// <summary>
	/// This class represents a token and the position where it needs to to be replaced by 
	/// a certin string. All occuring tokens  will be replaced in a descending order.
	/// </summary>
	internal sealed class TokenReplacement : ITokenProcessing
	{
		private int _iPosition;
		private int _iLength;
		private bool _bFirstToken;
		private bool _bUseBrackets;
		private string _stPlaceholderReplacement;

		/// <summary>
		/// Initialize current instance of TokenReplacement
		/// </summary>
		/// <param name="iPosition">The begin of the string identifier</param>
		/// <param name="iLength">The lenght of the string identifier</param>
		/// <param name="bFirstToken">Is this the first token in the expression?</param>
		/// <param name="bUseBrackets">Do the replaced string contains a function name?</param>
		/// <param name="stPlaceholderReplacement">The replacement which will be inserted instead of the placeholder</param>
		internal TokenReplacement(int iPosition, int iLength, bool bFirstToken, bool bUseBrackets, string stPlaceholderReplacement)
		{
			_iPosition = iPosition;
			_iLength = iLength;
			_bFirstToken = bFirstToken;
			_bUseBrackets = bUseBrackets;
			_stPlaceholderReplacement = stPlaceholderReplacement;
		}

		/// <summary>
		/// Replace the string repesenting the identifier and replace it with the replacement-string
		/// </summary>
		/// <param name="sb">The StringBuilder which contains the string which should be prified</param>
		/// <param name="bFirstTokenReplaced">Is the first token replaced?</param>
		public void Perform(StringBuilder sb, out bool bFirstTokenReplaced)
		{
			bFirstTokenReplaced = false;
			if (_bFirstToken)
				bFirstTokenReplaced = true;
			string stReplacement = _stPlaceholderReplacement;
			if (_bUseBrackets)
			{
				// Brackets keep a replacement made of several tokens together when an operator
				// follows.
				stReplacement = "(" +_stPlaceholderReplacement + ")";
			}
			// The placeholder text is removed first and the replacement inserted at the same
			// offset.
			sb.Remove(_iPosition, _iLength);
			sb.Insert(_iPosition, stReplacement);
		}
	}
}
