/*
 * Pairs an assignment with the smallest and largest offsets taken from two MinMaxOffsetVisitor
 * results, so that assignments can be sorted by their source span.
 */
using System;

using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.Refactoring
{
	struct AssignmentExpressionWithOffset : IComparable<AssignmentExpressionWithOffset>
	{
		internal readonly IAssignmentExpression Assignment;
		
		internal readonly int MinOffset, MaxOffset;
		
		internal int Length
		{
			get { return this.MaxOffset - this.MinOffset; }
		}
		
		/// <summary>
		/// The span covers both visitors: for example, left 10–14 and right 17–25 give MinOffset
		/// 10, MaxOffset 25 and Length 15.
		/// </summary>
		internal AssignmentExpressionWithOffset(IAssignmentExpression exprement, MinMaxOffsetVisitor left, MinMaxOffsetVisitor right)
		{
			this.Assignment = exprement;
			this.MinOffset = Math.Min(left.MinOffset, right.MinOffset);
			this.MaxOffset = Math.Max(left.MaxOffset, right.MaxOffset);
		}
		
		public int CompareTo(AssignmentExpressionWithOffset other)
		{
			int result = this.MinOffset.CompareTo(other.MinOffset);
			if (result == 0)
				result = this.MaxOffset.CompareTo(other.MaxOffset);
			// Equal spans on distinct assignments are ordered by an ordinal comparison of
			// ToString, and the same reference compares as equal.
			if (result == 0 && this.Assignment != other.Assignment)
				result = StringComparer.Ordinal.Compare(this.Assignment.ToString(), other.Assignment.ToString());
			return result;
		}
	}
}
