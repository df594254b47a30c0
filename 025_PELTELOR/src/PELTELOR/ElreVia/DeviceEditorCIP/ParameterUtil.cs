/*
 * Turns IEC integer literal text into a long using the language model's scanner. Only the first
 * token is read, or a leading minus and the token after it; text that does not start with an
 * integer yields 0.
 */
namespace _3S.ElreVia.DeviceEditorCIP
{
	using System;
	using _3S.ElreVia.Core;
	using _3S.ElreVia.Core.LanguageModel;

	internal abstract class ParameterUtil
	{
		/// <summary>
		/// The sign comes from the scanner's own negative flag instead of a separate minus token.
		/// </summary>
		public static long GetNumeric(string stvalue)
		{
			IToken token = null; ulong lvalue = 0; bool bValueIsNegative = false;
			Operator oper = Operator.Plus; bool bVarMinValues = false;

			IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stvalue, false, false, false, false);
			scanner.GetNext(out token);
			if (token.Type == TokenType.Integer)
			{
				scanner.GetInteger(token, out lvalue, out bValueIsNegative, out oper, out bVarMinValues);
			}
			if (bValueIsNegative)
				return (int)lvalue;
			else
				return (long)lvalue;
		}

		/// <summary>
		/// A leading minus arrives as an operator token and is applied here, so "-5" gives -5.
		/// </summary>
		public static long GetNumeric(string stvalue, bool bSigned)
		{
			IToken token = null; ulong lvalue = 0; bool bValueIsNegative = false; bool bNeg = false;
			Operator oper = Operator.Plus; bool bVarMinValues = false;

			IScanner scanner = APEnvironment.LanguageModelMgr.CreateScanner(stvalue, false, false, false, false);
			scanner.GetNext(out token);
			if (token.Type == TokenType.Operator
				&& (scanner.GetOperator(token) == Operator.Minus))
			{
				bNeg = true;
				scanner.GetNext(out token);
			}
			if (token.Type == TokenType.Integer)
			{
				scanner.GetInteger(token, out lvalue, out bValueIsNegative, out oper, out bVarMinValues);
			}
			if (bNeg)
				return -(long)lvalue;
			else
				return (long)lvalue;
		}
	}
}
