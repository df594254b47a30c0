/*
 * Expression token holding its text, a separate text for address info, and the XML snippets
 * attached to it.
 */
using PELTELOR.ElreVia.VisualElem;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisualObject.WebVisualization.Token
{
	internal interface IExpressionToken
	{
		ICollection<IXmlSnippet> XmlSnippets { get; }

		string TokenText { get; }
		string TokenTextForAddressInfo { get; }
	}
}
