using _3S.ElreVia.VisualElem;
using System.Collections.Generic;

namespace _3S.ElreVia.VisualObject.WebVisualization.Token
{
	internal interface IExpressionToken
	{
		/// <summary>
		/// XML snippets produced for this token; TokenTextForAddressInfo can differ from TokenText.
		/// </summary>
		ICollection<IXmlSnippet> XmlSnippets { get; }

		string TokenText { get; }
		string TokenTextForAddressInfo { get; }
	}
}
