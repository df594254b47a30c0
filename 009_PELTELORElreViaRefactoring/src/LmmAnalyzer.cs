/*
 * Finds the part of a parsed statement or expression that holds a variable occurrence at a given
 * source position, and measures text around parameter assignments and calls. Position checks first
 * try a cheap span-containment test. If that fails, they visit all variables of the node with a
 * CheckVariableVisitor, which needs an exact match on position, offset and length. LmmMatcher
 * descends through control statements in a fixed order and returns the first sub-expression that
 * contains the variable. The scanning helpers tokenize a slice of the text document and return
 * absolute offsets, computed as startOffset plus the token offset inside the slice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.TextDocument;

namespace PELTELOR.ElreVia.Refactoring
{
	static class LmmAnalyzer
	{
		/// <summary>
		/// Returns true early when the cheap span test succeeds. Only otherwise does it build an
		/// LmmMatcher, whose constructor throws if position, signature or pcc is null.
		/// </summary>
		internal static bool ExpressionMatchesVariablePosition(IExprement expression, ISourcePosition position, ISignature4 signature, IPreCompileContext9 pcc)
		{
			if (ExprementCoversVariablePositionQuick(expression, position))
			{
				return true;
			}
			LmmMatcher lmmMatcher = new LmmMatcher(position, signature, pcc);
			return lmmMatcher.ExpressionMatchesVariablePosition(expression);
		}

		/// <summary>
		/// This span test succeeds if the node's own position passes the containment check or, for
		/// an assignment, if its left or right side does so recursively. No other node kind is
		/// descended into.
		/// </summary>
		static bool ExprementCoversVariablePositionQuick(IExprement exprement, ISourcePosition position)
		{
			ISourcePosition exprementPosition = exprement.Position;
			if (ExprementPositionCoversVariablePositionQuick(position, exprementPosition))
			{
				return true;
			}
			IAssignmentExpression assignmentExpression = exprement as IAssignmentExpression;
			if (assignmentExpression != null)
			{
				if (ExprementCoversVariablePositionQuick(assignmentExpression.LValue, position))
				{
					return true;
				}
				if (ExprementCoversVariablePositionQuick(assignmentExpression.RValue, position))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True when both positions exist, both lengths and offsets are non-negative, both share
		/// the same Position value, and the first span encloses the second. For example, offset 10
		/// length 8 encloses offset 12 length 3, since 10 &lt;= 12 and 18 &gt;= 15.
		/// </summary>
		static bool ExprementPositionCoversVariablePositionQuick(ISourcePosition exprPosition, ISourcePosition varPos)
		{
			if (exprPosition != null && varPos != null &&
				exprPosition.Length >= 0 && varPos.Length >= 0 &&
				exprPosition.PositionOffset >= 0 && varPos.PositionOffset >= 0 &&
				exprPosition.Position == varPos.Position &&
				exprPosition.PositionOffset <= varPos.PositionOffset &&
				exprPosition.PositionOffset+exprPosition.Length >= varPos.PositionOffset+varPos.Length)
			{
				return true;
			}
			return false;
		}

		internal static bool IsLineNoise(string lineStart)
		{
			IToken result = null;
			// Null, empty or whitespace-only input counts as noise without scanning.
			if (string.IsNullOrWhiteSpace(lineStart))
			{
				return true;
			}
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner(lineStart, false, false, true, false);
			scanner.AllowMultipleUnderlines = true;
			while (true)
			{
				TokenType next = scanner.GetNext(ref result);
				// Comments, whitespace, newlines and attribute starts are skipped, and the first
				// other token decides: only end of input (TokenType.File) makes the line noise.
				if (next == TokenType.Comment ||
					next == TokenType.Whitespace ||
					next == TokenType.NewLine ||
					next == TokenType.AttributeStart)
				{
					continue;
				}
				return next == TokenType.File;
			}
		}

		/// <summary>
		/// Scans the text from startOffset to maxOffset that follows a parameter assignment. It
		/// decides where the removal ends (cutOffset, absolute in the document) and whether the
		/// caller must still remove a comma before the assignment. Only the last newline and the
		/// first comma seen are kept.
		/// </summary>
		internal static void FindCommaOrBracketAfterParameterAssignment(ITextDocument textDocument, int startOffset, int maxOffset, out int cutOffset, out bool needToSearchPrecedingComma, out bool didCutTrailingNewlines)
		{
			IToken result = null;
			string text = textDocument.GetText(startOffset, maxOffset-startOffset);
			// For a whitespace-only tail, everything up to maxOffset is cut and the preceding
			// comma is requested. Newlines are reported when the tail contains a CR or LF.
			if (string.IsNullOrWhiteSpace(text))
			{
				cutOffset = maxOffset;
				needToSearchPrecedingComma = true;
				didCutTrailingNewlines = (text != null && (text.Contains('\r') || text.Contains('\n')));
				return;
			}
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner(text, false, true, true, false);
			scanner.AllowMultipleUnderlines = true;
			IToken commaToken = null;
			IToken newLineToken = null;
			while (true)
			{
				TokenType next = scanner.GetNext(ref result);
				if (next == TokenType.Comment ||
					next == TokenType.Whitespace ||
					next == TokenType.AttributeStart)
				{
					continue;
				}
				// This is overwritten on each newline, so newLineToken ends up as the last newline
				// before the stopping token.
				if (next == TokenType.NewLine)
				{
					newLineToken = result;
					continue;
				}
				// When only trivia and at most one comma come before the end, the cut runs to
				// maxOffset. The preceding comma is needed only when no comma followed.
				if (next == TokenType.File)
				{
					didCutTrailingNewlines = (newLineToken != null);
					cutOffset = maxOffset;
					needToSearchPrecedingComma = (commaToken == null);
					return;
				}
				// Any non-operator token, such as the next parameter's name, stops the scan.
				if (next != TokenType.Operator)
				{
					break;
				}
				var op = scanner.GetOperator(result);
				// Only the first comma is recorded. A second comma falls through to the checks
				// below and ends the scan via break.
				if (op == Operator.Comma && commaToken == null)
				{
					commaToken = result;
					continue;
				}
				// A closing parenthesis ends the argument list, so the preceding comma must go.
				// The cut stops after the last newline if there was one, or else right at the
				// parenthesis, which keeps it.
				if (op == Operator.RightParentheses)
				{
					if (newLineToken != null)
					{
						cutOffset = startOffset+newLineToken.SourceOffset+newLineToken.Length;
						needToSearchPrecedingComma = true;
						didCutTrailingNewlines = true;
						return;
					}
					cutOffset = startOffset+result.SourceOffset;
					didCutTrailingNewlines = true;
					needToSearchPrecedingComma = true;
					return;
				}
				break;
			}
			// When the loop stopped at some other token, a seen newline takes priority over a
			// comma, and the cut ends just after that newline.
			if (newLineToken != null)
			{
				cutOffset = startOffset+newLineToken.SourceOffset+newLineToken.Length;
				didCutTrailingNewlines = true;
				needToSearchPrecedingComma = (commaToken == null);
				return;
			}
			// On a single line, the cut ends just past the comma, which is removed with the
			// assignment, so no preceding comma is needed.
			if (commaToken != null)
			{
				cutOffset = startOffset + commaToken.SourceOffset + commaToken.Length;
				didCutTrailingNewlines = false;
				needToSearchPrecedingComma = false;
				return;
			}
			// With neither a newline nor a comma, the cut ends one character before the stopping
			// token: a token at slice offset 5 gives startOffset+4. Offsets of 0 or 1 fall back to
			// startOffset.
			if (result.SourceOffset > 1)
			{
				cutOffset = startOffset+result.SourceOffset-1;
			}
			else
			{
				cutOffset = startOffset;
			}
			didCutTrailingNewlines = false;
			needToSearchPrecedingComma = false;
		}

		/// <summary>
		/// Scans the text from startOffset to maxOffset that precedes a parameter assignment and
		/// picks where the removal starts. In some layouts it also returns a comma token that the
		/// caller must cut separately. didCutTrailingNewlines comes from
		/// FindCommaOrBracketAfterParameterAssignment and only matters when the comma directly
		/// precedes the newline.
		/// </summary>
		public static void FindCommaOrBrackedBeforeParameterAssignment(ITextDocument textDocument, int startOffset, int maxOffset, bool didCutTrailingNewlines, out int cutStartOffset, out IToken commaToCut)
		{
			IToken result = null;
			string text = textDocument.GetText(startOffset, maxOffset-startOffset);
			if (string.IsNullOrWhiteSpace(text))
			{
				cutStartOffset = maxOffset;
				commaToCut = null;
				return;
			}
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner(text, true, true, true, false);
			scanner.AllowMultipleUnderlines = true;
			IToken commaToken = null;
			// int.MinValue marks a value as not yet seen, so it compares below any real offset.
			// commaOffset and newLineOffset keep the last comma and newline, tokenEnd the end of
			// the last other token, and triviaEnd the end of the last comment or whitespace.
			int commaOffset = int.MinValue;
			int tokenEnd = int.MinValue;
			int newLineOffset = int.MinValue;
			int triviaEnd = int.MinValue;
			while (true)
			{
				TokenType next = scanner.GetNext(ref result);
				switch (next)
				{
					case TokenType.Comment:
					case TokenType.Whitespace:
						triviaEnd = result.SourceOffset+result.Length;
						continue;
					case TokenType.NewLine:
						newLineOffset = result.SourceOffset;
						continue;
					case TokenType.Operator:
						if (scanner.GetOperator(result) == Operator.Comma)
						{
							commaOffset = result.SourceOffset;
							commaToken = result;
							continue;
						}
						break;
					case TokenType.AttributePragmaStart:
						cutStartOffset = startOffset;
						commaToCut = null;
						return;
					case TokenType.AttributeStart:
						continue;
					case TokenType.File:
						// Without a newline, the cut starts after the last token or trivia if a
						// token follows the last comma, or at a trailing comma. Otherwise,
						// including the case where only trivia was seen, it starts at startOffset.
						if (newLineOffset == int.MinValue)
						{
							if (tokenEnd > commaOffset)
							{
								cutStartOffset = startOffset+Math.Max(triviaEnd, tokenEnd);
								commaToCut = null;
								return;
							}
							if (commaOffset >= 0)
							{
								cutStartOffset = startOffset+commaOffset;
								commaToCut = null;
								return;
							}
							cutStartOffset = startOffset;
							commaToCut = null;
							return;
						}
						// For the layout token, comma, trivia, newline, the cut starts just after
						// the newline and the comma is handed back to be cut on its own.
						if (commaOffset < triviaEnd && triviaEnd < newLineOffset && tokenEnd < newLineOffset && tokenEnd < commaOffset)
						{
							commaToCut = commaToken;
							cutStartOffset = startOffset + newLineOffset + 1;
							return;
						}
						// This covers a comma before the newline with no trivia between them. For
						// example, the slice "a ,\n" gives tokenEnd 1, comma 2 and newline 3. With
						// trailing newlines cut, the start is startOffset+4 plus the comma;
						// otherwise it is startOffset+2, at the comma.
						if (commaOffset < newLineOffset && tokenEnd < newLineOffset && tokenEnd < commaOffset)
						{
							if (didCutTrailingNewlines)
							{
								commaToCut = commaToken;
								cutStartOffset = startOffset+newLineOffset+1;
								return;
							}
							commaToCut = null;
							cutStartOffset = startOffset+commaOffset;
							return;
						}
						else if (tokenEnd < triviaEnd)
						{
							// When trivia follows the last token, the cut starts one character
							// past the token end.
							commaToCut = null;
							cutStartOffset = startOffset+tokenEnd+1;
							return;
						}
						else
						{
							commaToCut = null;
							cutStartOffset = startOffset;
						}
						return;
				}
				// Reached by non-comma operators and by every token type the switch does not list,
				// so tokenEnd tracks the last significant token.
				tokenEnd = result.SourceOffset+result.Length;
			}
		}

		/// <summary>
		/// Returns the document offset just after the first left parenthesis in the range. It
		/// returns startOffset if the range is blank or contains none. maxOffset is clamped to the
		/// document length first.
		/// </summary>
		internal static int FindOpeningParenthesesOfCall(ITextDocument textDocument, int startOffset, int maxOffset)
		{
			IToken result = null;
			maxOffset = Math.Min(maxOffset, textDocument.Length);
			string text = textDocument.GetText(startOffset, maxOffset-startOffset);
			if (string.IsNullOrWhiteSpace(text))
			{
				return startOffset;
			}
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner(text, false, false, false, false);
			scanner.AllowMultipleUnderlines = true;
			while (true)
			{
				TokenType next = scanner.GetNext(ref result);
				if (next == TokenType.File)
				{
					return startOffset;
				}
				if ((next == TokenType.Operator) && (scanner.GetOperator(result) == Operator.LeftParentheses))
				{
					return startOffset+result.SourceOffset+result.Length;
				}
			}
		}

		public static IExpression FindMatchingSubExpressionForControlStatements(IExprement exprement, ISourcePosition position, ISignature4 signature, IPreCompileContext9 precom9)
		{
			// An exprement that already is an IExpression is returned unchanged. Statements go
			// through LmmMatcher, which throws if position, signature or precom9 is null.
			IExpression expression = exprement as IExpression;
			if (expression != null)
			{
				return expression;
			}
			LmmMatcher lmmMatcher = new LmmMatcher(position, signature, precom9);
			expression = lmmMatcher.FindMatchingSubExpressionForControlStatements(exprement);
			return expression;
		}

		/// <summary>
		/// Re-measures a node by reparsing whole lines. MinMaxPositionVisitor gives the first and
		/// last line the node touches, the text from the start of the first line to the end of the
		/// last is scanned and parsed again, and the length is taken from the parse result.
		/// </summary>
		public static int ReparseExprementLength(ITextDocument textDocument, IExprement enclosingExprement, ISignature4 signature, IPreCompileContext9 precom9)
		{
			MinMaxPositionVisitor minMaxPositionVisitor = new MinMaxPositionVisitor(textDocument, signature, precom9);
			minMaxPositionVisitor.RegisterWithTraversal(enclosingExprement);
			int minLineNo = minMaxPositionVisitor.MinLineNo;
			int maxLineNo = minMaxPositionVisitor.MaxLineNo;
			int lineStartOffset = textDocument.GetLineStartOffset(minLineNo);
			int lineEndOffset = textDocument.GetLineEndOffset(maxLineNo);
			if (lineEndOffset > textDocument.Length)
			{
				lineEndOffset = textDocument.Length;
			}
			string text = textDocument.GetText(lineStartOffset, lineEndOffset-lineStartOffset);
			IScanner scanner = ((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateScanner(text, false, false, false, false);
			IParser4 parser = (IParser4)((ILanguageModelManager21)APEnvironment.LanguageModelMgr).CreateParser(scanner);
			if (enclosingExprement is IStatement)
			{
				// For statements, the length of the first parsed statement is used, or the
				// sequence's own length when it holds none. A null parse falls through to the
				// checks below.
				ISequenceStatement sequenceStatement = parser.ParseStatement();
				if (sequenceStatement != null)
				{
					IStatement[] statements = sequenceStatement.Statements;
					if (statements != null && statements.Length != 0)
					{
						return statements[0].Position.Length;
					}
					return sequenceStatement.Position.Length;
				}
			}
			if (enclosingExprement is IExpression)
			{
				IExpression expression = parser.ParseExpression();
				IAssignmentExpression assignmentExpression = expression as IAssignmentExpression;
				// An assignment is measured by MinMaxOffsetVisitor over its parts rather than by
				// its own position length.
				if (assignmentExpression != null)
				{
					MinMaxOffsetVisitor minMaxOffsetVisitor = new MinMaxOffsetVisitor(textDocument, signature, precom9);
					minMaxOffsetVisitor.RegisterWithTraversal(assignmentExpression);
					return minMaxOffsetVisitor.Length;
				}
				return expression.Position.Length;
			}
			// Nodes that are neither statements nor expressions, and statements whose reparse gave
			// nothing, keep their original position length.
			return enclosingExprement.Position.Length;
		}

		internal static ICallExpression FindCallExpressionInStatement(ISignature4 signature, IPreCompileContext9 precom, ISequenceStatement stmt, ICallExpression originalCall)
		{
			// Delegates to FindCallVisitor and returns whatever Candidate it settled on for
			// originalCall inside stmt.
			FindCallVisitor findCallVisitor = new FindCallVisitor(signature, precom, originalCall);
			findCallVisitor.SearchWithTraversal(stmt);
			return findCallVisitor.Candidate;
		}

		/// <summary>
		/// Each check uses a fresh CheckVariableVisitor, so a hit in one check does not carry over
		/// to later checks on the same matcher.
		/// </summary>
		internal struct LmmMatcher
		{
			/// <summary>
			/// All three fields are set once in the constructor, which rejects null for each.
			/// </summary>
			readonly ISignature4 _signature;

			readonly IPreCompileContext9 _pcc;

			readonly ISourcePosition _position;

			public LmmMatcher(ISourcePosition position, ISignature4 signature, IPreCompileContext9 pcc)
			{
				if (position == null)
				{
					throw new ArgumentNullException("position");
				}
				if (signature == null)
				{
					throw new ArgumentNullException("signature");
				}
				if (pcc == null)
				{
					throw new ArgumentNullException("pcc");
				}
				this._signature = signature;
				this._pcc = pcc;
				this._position = position;
			}

			/// <summary>
			/// Passes every variable in expression to a new CheckVariableVisitor through
			/// VisitAllVariables. The result is true only if some variable has exactly the stored
			/// position, offset and length. Because a null expression throws, callers null-check
			/// optional parts first.
			/// </summary>
			internal bool ExpressionMatchesVariablePosition(IExprement expression)
			{
				if (expression == null)
				{
					throw new ArgumentNullException("expression");
				}
				CheckVariableVisitor visitor = new CheckVariableVisitor(this._position);
				((IPreCompileUtilities6)Common.PreCompileUtilities7).VisitAllVariables(visitor, this._signature, this._pcc, expression);
				return visitor.ContainsVariable;
			}

			/// <summary>
			/// Tests node kinds in a fixed order and returns a direct expression part as soon as it
			/// contains the variable. Statement bodies are searched recursively. The result is null
			/// when nothing matches.
			/// </summary>
			internal IExpression FindMatchingSubExpressionForControlStatements(IExprement exprement)
			{
				IExpression expression = exprement as IExpression;
				if (expression != null)
				{
					return expression;
				}
				IExpressionStatement expressionStatement = exprement as IExpressionStatement;
				if (expressionStatement != null && this.ExpressionMatchesVariablePosition(expressionStatement.Expr))
				{
					return expressionStatement.Expr;
				}
				IWhileStatement whileStatement = exprement as IWhileStatement;
				if (whileStatement != null)
				{
					if (this.ExpressionMatchesVariablePosition(whileStatement.Condition))
					{
						return whileStatement.Condition;
					}
					// The loop body is searched without first checking that it contains the
					// variable. A null result lets the search continue to the later type checks.
					expression = this.FindMatchingSubExpressionForControlStatements(whileStatement.Controlled);
					if (expression != null)
					{
						return expression;
					}
				}
				IRepeatStatement repeatStatement = exprement as IRepeatStatement;
				if (repeatStatement != null)
				{
					if (this.ExpressionMatchesVariablePosition(repeatStatement.Condition))
					{
						return repeatStatement.Condition;
					}
					expression = this.FindMatchingSubExpressionForControlStatements(repeatStatement.Controlled);
					if (expression != null)
					{
						return expression;
					}
				}
				IForStatement forStatement = exprement as IForStatement;
				if (forStatement != null)
				{
					// For-loop parts are tried in the order Counter, CounterStart, UpperBound, By
					// and Condition, before the body.
					if (this.ExpressionMatchesVariablePosition(forStatement.Counter))
					{
						return forStatement.Counter;
					}
					if (this.ExpressionMatchesVariablePosition(forStatement.CounterStart))
					{
						return forStatement.CounterStart;
					}
					if (this.ExpressionMatchesVariablePosition(forStatement.UpperBound))
					{
						return forStatement.UpperBound;
					}
					if (this.ExpressionMatchesVariablePosition(forStatement.By))
					{
						return forStatement.By;
					}
					if (this.ExpressionMatchesVariablePosition(forStatement.Condition))
					{
						return forStatement.Condition;
					}
					expression = this.FindMatchingSubExpressionForControlStatements(forStatement.Controlled);
					if (expression != null)
					{
						return expression;
					}
				}
				IEnumerable<IStatement> enumerable = null;
				// ISequenceStatement3 is tested first so that its StatementList is used. Only a
				// plain ISequenceStatement falls back to Statements.
				ISequenceStatement3 sequenceStatement = exprement as ISequenceStatement3;
				if (sequenceStatement != null)
				{
					enumerable = sequenceStatement.StatementList;
				}
				else
				{
					ISequenceStatement sequenceStatement2 = exprement as ISequenceStatement;
					if (sequenceStatement2 != null)
					{
						enumerable = sequenceStatement2.Statements;
					}
				}
				if (enumerable != null)
				{
					foreach (IStatement stmt in enumerable)
					{
						// Only statements containing the variable are descended into, and the
						// first one that yields a sub-expression wins.
						if (this.ExpressionMatchesVariablePosition(stmt))
						{
							expression = this.FindMatchingSubExpressionForControlStatements(stmt);
							if (expression != null)
							{
								return expression;
							}
						}
					}
				}
				IElseIf elseIf = exprement as IElseIf;
				if (elseIf != null)
				{
					if (this.ExpressionMatchesVariablePosition(elseIf.Condition))
					{
						return elseIf.Condition;
					}
					expression = this.FindMatchingSubExpressionForControlStatements(elseIf.Controlled);
					if (expression != null)
					{
						return expression;
					}
				}
				IIfStatement ifStatement = exprement as IIfStatement;
				if (ifStatement != null)
				{
					if (this.ExpressionMatchesVariablePosition(ifStatement.Condition))
					{
						return ifStatement.Condition;
					}
					if (this.ExpressionMatchesVariablePosition(ifStatement.IfThen))
					{
						expression = this.FindMatchingSubExpressionForControlStatements(ifStatement.IfThen);
						if (expression != null)
						{
							return expression;
						}
					}
					// The else branch is null-checked because the matcher throws on null.
					if (ifStatement.IfElse != null && this.ExpressionMatchesVariablePosition(ifStatement.IfElse))
					{
						expression = this.FindMatchingSubExpressionForControlStatements(ifStatement.IfElse);
						if (expression != null)
						{
							return expression;
						}
					}
					IElseIf[] elseIf2 = ifStatement.ElseIf;
					if (elseIf2 != null)
					{
						// Else-if branches are tried in order, after the then and else branches,
						// with each condition checked before its body.
						foreach (IElseIf elseIfBranch in elseIf2)
						{
							if (this.ExpressionMatchesVariablePosition(elseIfBranch.Condition))
							{
								return elseIfBranch.Condition;
							}
							if (this.ExpressionMatchesVariablePosition(elseIfBranch.Controlled))
							{
								expression = this.FindMatchingSubExpressionForControlStatements(elseIfBranch.Controlled);
								if (expression != null)
								{
									return expression;
								}
							}
						}
					}
				}
				IReturnStatement returnStatement = exprement as IReturnStatement;
				if (returnStatement != null && returnStatement.Condition != null && this.ExpressionMatchesVariablePosition(returnStatement.Condition))
				{
					return returnStatement.Condition;
				}
				IJumpStatement jumpStatement = exprement as IJumpStatement;
				if (jumpStatement != null && jumpStatement.Condition != null && this.ExpressionMatchesVariablePosition(jumpStatement.Condition))
				{
					return jumpStatement.Condition;
				}
				IConversionExpression conversionExpression = exprement as IConversionExpression;
				if (conversionExpression != null && this.ExpressionMatchesVariablePosition(conversionExpression.Exp))
				{
					return conversionExpression.Exp;
				}
				ICaseStatement caseStatement = exprement as ICaseStatement;
				if (caseStatement != null)
				{
					if (this.ExpressionMatchesVariablePosition(caseStatement.Switch))
					{
						return caseStatement.Switch;
					}
					// The Else part is tried before the cases. Within each case, its labels are
					// checked before its body, and a matching label is returned as is.
					if (caseStatement.Else != null && this.ExpressionMatchesVariablePosition(caseStatement.Else))
					{
						expression = this.FindMatchingSubExpressionForControlStatements(caseStatement.Else);
						if (expression != null)
						{
							return expression;
						}
					}
					foreach (ICase @case in caseStatement.Cases)
					{
						foreach (IExpression caseLabel in @case.Label.cases)
						{
							if (this.ExpressionMatchesVariablePosition(caseLabel))
							{
								return caseLabel;
							}
						}
						if (this.ExpressionMatchesVariablePosition(@case.Controlled))
						{
							expression = this.FindMatchingSubExpressionForControlStatements(@case.Controlled);
							if (expression != null)
							{
								return expression;
							}
						}
					}
				}
				INewExpression newExpression = exprement as INewExpression;
				if (newExpression != null)
				{
					if (this.ExpressionMatchesVariablePosition(newExpression.Count))
					{
						return newExpression.Count;
					}
					INewExpression2 newExpression2 = newExpression as INewExpression2;
					if (newExpression2 != null)
					{
						IEnumerable<IAssignmentExpression> fbinitParams = newExpression2.FBInitParams;
						if (fbinitParams != null)
						{
							// A matching FB init parameter is returned as the whole assignment,
							// not as its left or right side.
							foreach (IAssignmentExpression assignmentExpression in fbinitParams)
							{
								if (this.ExpressionMatchesVariablePosition(assignmentExpression))
								{
									return assignmentExpression;
								}
							}
						}
					}
				}
				ICastExpression castExpression = exprement as ICastExpression;
				if (castExpression != null)
				{
					if (castExpression.Base != null && this.ExpressionMatchesVariablePosition(castExpression.Base))
					{
						return castExpression.Base;
					}
					if (castExpression.ExprWithType != null && this.ExpressionMatchesVariablePosition(castExpression.ExprWithType))
					{
						return castExpression.ExprWithType;
					}
				}
				IPragmaIfStatement pragmaIfStatement = exprement as IPragmaIfStatement;
				if (pragmaIfStatement != null)
				{
					if (this.ExpressionMatchesVariablePosition(pragmaIfStatement.ConditionExpression))
					{
						return pragmaIfStatement.ConditionExpression;
					}
					if (this.ExpressionMatchesVariablePosition(pragmaIfStatement.IfThenStatement))
					{
						expression = this.FindMatchingSubExpressionForControlStatements(pragmaIfStatement.IfThenStatement);
						if (expression != null)
						{
							return expression;
						}
					}
					if (pragmaIfStatement.IfElseStatement != null && this.ExpressionMatchesVariablePosition(pragmaIfStatement.IfElseStatement))
					{
						expression = this.FindMatchingSubExpressionForControlStatements(pragmaIfStatement.IfElseStatement);
						if (expression != null)
						{
							return expression;
						}
					}
					IElseIf[] elseIfs = pragmaIfStatement.ElseIfs;
					if (elseIfs != null && elseIfs.Length != 0)
					{
						foreach (IElseIf pragmaElseIf in elseIfs)
						{
							if (this.ExpressionMatchesVariablePosition(pragmaElseIf.Condition))
							{
								return pragmaElseIf.Condition;
							}
							if (this.ExpressionMatchesVariablePosition(pragmaElseIf.Controlled))
							{
								expression = this.FindMatchingSubExpressionForControlStatements(pragmaElseIf.Controlled);
								if (expression != null)
								{
									return expression;
								}
							}
						}
					}
				}
				IPragmaAssertion pragmaAssertion = exprement as IPragmaAssertion;
				if (pragmaAssertion != null && this.ExpressionMatchesVariablePosition(pragmaAssertion.ConditionExpression))
				{
					return pragmaAssertion.ConditionExpression;
				}
				return null;
			}
		}

		/// <summary>
		/// Records whether any visited variable has exactly the same Position, PositionOffset and
		/// Length as the target. Once set, ContainsVariable stays true.
		/// </summary>
		sealed class CheckVariableVisitor : IVariableVisitor
		{
			readonly ISourcePosition _position;

			internal bool ContainsVariable
			{
				get;
				private set;
			}

			internal CheckVariableVisitor(ISourcePosition position)
			{
				if (position == null)
				{
					throw new ArgumentNullException("position");
				}
				this._position = position;
			}

			public void visit(IVariableExpression varex, AccessFlag access, IPrecompileScope5 scope)
			{
				// Variables without a position are ignored.
				if (varex.Position != null &&
                    varex.Position.Position == this._position.Position &&
                    varex.Position.PositionOffset == this._position.PositionOffset &&
                    varex.Position.Length == this._position.Length)
				{
					this.ContainsVariable = true;
				}
			}
		}
	}
}
