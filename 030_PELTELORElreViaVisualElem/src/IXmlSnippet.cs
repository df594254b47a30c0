using System.Xml;

namespace PELTELOR.ElreVia.VisualElem
{
	/// <summary>One piece of the web visualisation's XML, such as one token of an expression in RPN, that writes itself.</summary>
	public interface IXmlSnippet
	{
		void AppendXmlSnippet(XmlTextWriter xmlwriter);
	}
}
