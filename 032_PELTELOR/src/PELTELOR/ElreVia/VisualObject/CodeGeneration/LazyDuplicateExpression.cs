using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// An access expression taken from the instance path, duplicated only where it is put into the generated code, so
	/// the path's own node is never shared with the generated tree. Written from its callers (VarAssignGeneratorVisitor).
	/// </summary>
	internal class LazyDuplicateExpression
	{
		private readonly IExpression _expr;
		private readonly LanguageModelHelper _lmHelp;

		internal LazyDuplicateExpression(IExpression expr, LanguageModelHelper lmHelp)
		{
			_expr = expr;
			_lmHelp = lmHelp;
		}

		/// <summary>A fresh copy of the expression.</summary>
		internal IExpression DuplicatedExpression
		{
			get { return _lmHelp.Duplicate(_expr); }
		}

		/// <summary>A fresh copy of the expression that carries the given source position (where the builder can set one).</summary>
		internal IExpression DuplicatedExpressionWithSourcePos(ISourcePosition position)
		{
			IExpression dup = DuplicatedExpression;
			ILanguageModelBuilder6 builder6 = _lmHelp.Builder as ILanguageModelBuilder6;
			if (position != null && builder6 != null)
				builder6.SetExprementPosition(builder6.CreateExprementPosition(position.PositionCombination), dup);
			return dup;
		}

	}
}
