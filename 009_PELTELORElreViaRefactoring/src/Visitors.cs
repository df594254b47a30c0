/*
 * Measures where the parts of a parsed statement stand in a text document. ExprementTraversal
 * yields an exprement and everything below it, depth-first. MinMaxOffsetVisitor turns each
 * position it meets into document character offsets and keeps the smallest start and the largest
 * end. MinMaxPositionVisitor does the same with line numbers. FindCallVisitor searches a freshly
 * parsed statement for the call at the same place as a known call. A position is read as a line
 * id, resolved through the document, plus an offset within that line.
 */
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.LanguageModelUtilities;
using PELTELOR.ElreVia.TextDocument;
using PELTELOR.ElreVia.Utilities;

namespace PELTELOR.ElreVia.Refactoring
{
	/// <summary>
	/// Walks an exprement and the exprements it is made of.
	/// </summary>
	internal static class ExprementTraversal
	{
		internal static IEnumerable<IExprement> Walk(IExprement exprement)
		{
			// Null children, such as a call without a condition, end here, so Children may yield
			// null freely.
			if (exprement == null)
				yield break;
			// Pre-order: a node comes before its children, and the children come in the order
			// Children gives them.
			yield return exprement;
			// Each level adds a nested iterator, so the cost of each yielded item grows with the
			// depth of the tree.
			foreach (IExprement child in Children(exprement))
				foreach (IExprement inner in Walk(child))
					yield return inner;
		}

		private static IEnumerable<IExprement> Children(IExprement exprement)
		{
			// The type tests do not exclude each other: an exprement that implements several of
			// these interfaces yields the children of each, in the order of the checks below.
			ISequenceStatement sequence = exprement as ISequenceStatement;
			if (sequence?.Statements != null)
				foreach (IStatement statement in sequence.Statements)
					yield return statement;
			IExpressionStatement expressionStatement = exprement as IExpressionStatement;
			if (expressionStatement != null)
				yield return expressionStatement.Expr;
			IAssignmentExpression assignment = exprement as IAssignmentExpression;
			if (assignment != null)
			{
				yield return assignment.LValue;
				yield return assignment.RValue;
			}
			ICallExpression call = exprement as ICallExpression;
			if (call != null)
			{
				yield return call.Callee;
				yield return call.Condition;
				// Input assignments come before output assignments.
				foreach (IAssignmentExpression param in call.InputAssigns.ConcatNullable(call.OutputAssigns))
					yield return param;
			}
			ICompoAccessExpression compoAccess = exprement as ICompoAccessExpression;
			if (compoAccess != null)
			{
				yield return compoAccess.Left;
				yield return compoAccess.Right;
			}
		}
	}

	/// <summary>
	/// The smallest and largest document offsets the registered exprements and variables cover.
	/// </summary>
	internal class MinMaxOffsetVisitor : IVariableVisitor
	{
		private readonly ITextDocument _textDocument;
		private readonly ISignature4 _signature;
		private readonly IPreCompileContext9 _precom;

		internal MinMaxOffsetVisitor(ITextDocument textDocument, ISignature4 signature, IPreCompileContext9 precom)
		{
			_textDocument = textDocument;
			_signature = signature;
			_precom = precom;
			// These start values show that nothing has been registered yet; the first registration
			// replaces both.
			MinOffset = int.MaxValue;
			MaxOffset = int.MinValue;
		}

		internal int MinOffset { get; private set; }

		internal int MaxOffset { get; private set; }

		internal int Length => MaxOffset - MinOffset;

		internal void RegisterWithTraversal(IExprement exprement)
		{
			foreach (IExprement inner in ExprementTraversal.Walk(exprement))
				Register(inner.Position);
		}

		/// <summary>
		/// The variable visitor callback registers just the variable's own position; access and
		/// scope do not affect the range.
		/// </summary>
		public void visit(IVariableExpression varex, AccessFlag access, IPrecompileScope5 scope)
		{
			Register(varex.Position);
		}

		private void Register(ISourcePosition position)
		{
			// A position without a valid offset, or whose line id is not in the document, is
			// skipped and leaves the range unchanged.
			if (position == null || position.PositionOffset < 0)
				return;
			int nLine = _textDocument.FindLineById(position.Position);
			if (nLine < 0)
				return;
			// For example, a line starting at offset 100 with an in-line offset of 4 and a length
			// of 6 covers 104 to 110.
			int nStart = _textDocument.GetLineStartOffset(nLine) + position.PositionOffset;
			MinOffset = Math.Min(MinOffset, nStart);
			MaxOffset = Math.Max(MaxOffset, nStart + position.Length);
		}

		/// <summary>The parameter assignments of the call in the order they stand in the text.</summary>
		internal List<AssignmentExpressionWithOffset> OrderParameterExpressions(ICallExpression call)
		{
			List<AssignmentExpressionWithOffset> result = new List<AssignmentExpressionWithOffset>();
			foreach (IAssignmentExpression assignment in call.InputAssigns.ConcatNullable(call.OutputAssigns))
			{
				// Each side of an assignment gets fresh visitors, so the range measured for one
				// parameter does not mix with those of the others.
				MinMaxOffsetVisitor left = new MinMaxOffsetVisitor(_textDocument, _signature, _precom);
				MinMaxOffsetVisitor right = new MinMaxOffsetVisitor(_textDocument, _signature, _precom);
				left.RegisterWithTraversal(assignment.LValue);
				right.RegisterWithTraversal(assignment.RValue);
				result.Add(new AssignmentExpressionWithOffset(assignment, left, right));
			}
			// The order comes from AssignmentExpressionWithOffset's own comparison of the measured
			// ranges.
			result.Sort();
			return result;
		}
	}

	/// <summary>
	/// The first and last document lines the registered exprements cover.
	/// </summary>
	internal class MinMaxPositionVisitor
	{
		private readonly ITextDocument _textDocument;

		internal MinMaxPositionVisitor(ITextDocument textDocument, ISignature4 signature, IPreCompileContext9 precom)
		{
			_textDocument = textDocument;
			MinLineNo = int.MaxValue;
			MaxLineNo = int.MinValue;
		}

		internal int MinLineNo { get; private set; }

		internal int MaxLineNo { get; private set; }

		internal void RegisterWithTraversal(IExprement exprement)
		{
			foreach (IExprement inner in ExprementTraversal.Walk(exprement))
			{
				if (inner.Position == null)
					continue;
				int nLine = _textDocument.FindLineById(inner.Position.Position);
				if (nLine < 0)
					continue;
				// The end line is the line of the last character. Offset 4 with length 10 on a
				// line starting at 100 looks up offset 113; a length of zero looks up the start
				// itself.
				int nEndLine = _textDocument.FindLineByOffset(_textDocument.GetLineStartOffset(nLine) + inner.Position.PositionOffset + Math.Max(0, inner.Position.Length - 1));
				MinLineNo = Math.Min(MinLineNo, nLine);
				// Taking the larger of the start and end lines keeps a not-found or earlier end
				// line from lowering the maximum.
				MaxLineNo = Math.Max(MaxLineNo, Math.Max(nLine, nEndLine));
			}
		}
	}

	/// <summary>
	/// Finds, in a statement parsed anew, the call that stands where the original call stands.
	/// </summary>
	internal class FindCallVisitor
	{
		private readonly ICallExpression _originalCall;

		internal FindCallVisitor(ISignature4 signature, IPreCompileContext9 precom, ICallExpression originalCall)
		{
			_originalCall = originalCall;
		}

		internal ICallExpression Candidate { get; private set; }

		internal void SearchWithTraversal(IExprement exprement)
		{
			foreach (IExprement inner in ExprementTraversal.Walk(exprement))
			{
				ICallExpression call = inner as ICallExpression;
				// Calls without a position are skipped, and nothing matches when the original call
				// has none.
				if (call == null || call.Position == null || _originalCall.Position == null)
					continue;
				// A match needs the same line id, the same in-line offset and callee texts that
				// are equal ignoring case; Convert.ToString turns a null callee into an empty
				// string.
				if (call.Position.Position == _originalCall.Position.Position && call.Position.PositionOffset == _originalCall.Position.PositionOffset
					&& string.Equals(Convert.ToString(call.Callee), Convert.ToString(_originalCall.Callee), StringComparison.OrdinalIgnoreCase))
				{
					// The first match in traversal order wins. Candidate is not reset, so a later
					// search that finds nothing keeps the earlier result.
					Candidate = call;
					return;
				}
			}
		}
	}
}
