/*
 * Accumulates XML snippets and writes them to an XmlTextWriter, either as snippet content or as
 * attributes.
 */
using PELTELOR.ElreVia.VisualElem;
using System.Xml;

namespace PELTELOR.ElreVia.VisualObject.WebVisualization.XmlSnippetProvider
{
	internal interface IXmlSnippetProvider
	{
		void Add(IXmlSnippet xmlSnippet);
		void AppendXmlSnippet(XmlTextWriter xmlwriter);
		void AppendXmlAttributes(XmlTextWriter xmlwriter);
	}
}
