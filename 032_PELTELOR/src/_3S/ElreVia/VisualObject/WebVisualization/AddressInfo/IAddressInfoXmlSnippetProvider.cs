/*
 * Gathers IXmlSnippet items for an address info. It can initialize from an IAddressInfo, collect
 * into another provider of the same kind, and write the result to an XmlTextWriter.
 */
using PELTELOR.ElreVia.Core.LanguageModel;
using PELTELOR.ElreVia.VisualElem;
using System.Xml;

namespace PELTELOR.ElreVia.VisualObject.WebVisualization.AddressInfo
{
	internal interface IAddressInfoXmlSnippetProvider
	{
		void Initialize(IAddressInfo addressInfo);

		void Add(IXmlSnippet xmlSnippet);

		bool CollectXmlSnippet(IAddressInfoXmlSnippetProvider collectingInstance, IAddressInfo2 baseAddressInfo, VisualizationParameters visualizationParameters);

		void AppendXmlSnippet(XmlTextWriter xmlwriter);
	}
}
