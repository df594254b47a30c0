/*
 * Two implementations of IStStatement hold structured-text source: StatementList gathers lines and
 * joins them, and Statement returns one fixed text. Neither declares local variables, and both
 * pass themselves to the visitor in Generate.
 */
using System.Collections.Generic;
using System.Linq;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration.Obsolete
{
	/// <summary>Statements of generated structured text, one line each, in the order added.</summary>
	public class StatementList : IStStatement
	{
		private readonly List<string> _statements = new List<string>();

		public void AddStatement(string stStatement)
		{
			_statements.Add(stStatement);
		}

		public IEnumerable<VarInfo> GetLocalVars()
		{
			return Enumerable.Empty<VarInfo>();
		}

		public string GenerateST()
		{
			// Lines are joined with CR LF, so "a" and "b" give "a\r\nb", a single line comes back
			// as itself, and an empty list gives an empty string.
			return string.Join("\r\n", _statements);
		}

		public void Generate(IStGeneratorVisitor visitor)
		{
			visitor.visit(this);
		}
	}

	/// <summary>Generated structured text given as one piece.</summary>
	public class Statement : IStStatement
	{
		private readonly string _stText;

		public Statement(string stText)
		{
			_stText = stText;
		}

		public IEnumerable<VarInfo> GetLocalVars()
		{
			return Enumerable.Empty<VarInfo>();
		}

		public string GenerateST()
		{
			return _stText;
		}

		public void Generate(IStGeneratorVisitor visitor)
		{
			visitor.visit(this);
		}
	}
}
