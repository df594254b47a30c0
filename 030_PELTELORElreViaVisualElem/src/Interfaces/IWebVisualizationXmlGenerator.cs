using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>Writes a visualisation's configuration for the web visualisation; an input action adds its own part.</summary>
	public interface IWebVisualizationXmlGenerator
	{
		/// <summary>The expression as the web visualisation evaluates it, in reverse Polish notation.</summary>
		IEnumerable<IXmlSnippet> GetRPN(string stExpression);
	}

	public interface IWebVisualizationXmlGenerator2 : IWebVisualizationXmlGenerator
	{
		/// <summary>The expression with its complex variables normalized.</summary>
		string AddNormalizedComplexVariable(string stExpression);
	}
}
