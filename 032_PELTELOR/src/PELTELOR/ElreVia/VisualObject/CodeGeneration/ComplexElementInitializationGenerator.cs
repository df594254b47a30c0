using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisualObject.CodeGeneration
{
	/// <summary>
	/// Hands a complex element (table, trend, chart...) its initializer: the member whose type node
	/// names the initializer (attribute ComplexElementInitProvider) is set to the initializer's
	/// instance, which the element then calls. The variable assignment generator leaves these members
	/// to it. Written from its caller (the init code generation of the visualisation's elements).
	/// </summary>
	internal class ComplexElementInitializationGenerator : IAdditionalGeneration, ITypeNodeFilter
	{
		public ITypeNodeFilter Filter
		{
			get { return this; }
		}

		public bool AcceptsTypeNode(ICurrentGenerationInfoProvider infoProv, ITypeNode tn)
		{
			return tn is IBasicTypeNode
				&& Utilities.NodeHasOldAttribute(tn, CommonAttributes.ComplexElementInitProvider, "ComplexElementInitProvider")
				&& infoProv.DynamicInstances.GetComplexInitInstance(infoProv.CurrentVisualElement, tn) != null;
		}

		/// <summary>instance.member := initializer;</summary>
		public string Generate(ICurrentGenerationInfoProvider infoProv, ITypeNode tn)
		{
			string stInitInstance = infoProv.DynamicInstances.GetComplexInitInstance(infoProv.CurrentVisualElement, tn);
			return string.Format("{0}.{1} := {2};\r\n", infoProv.CurrentInstanceName, tn.CompletePath, stInitInstance);
		}
	}
}
