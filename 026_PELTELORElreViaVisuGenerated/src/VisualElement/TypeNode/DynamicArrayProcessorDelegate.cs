// Written from its callers (032's VisualizationChecker creates it by its type GUID through the dependency bag and hands
// it to the type-node collector, which calls nothing on it; no file held it): the handler of a visualisation's dynamic
// arrays, set up with the arguments of the visualisation they belong to (it keeps none: nothing asks for them).
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement.TypeNode
{
	[TypeGuid("{E8C08507-531D-4659-96E6-BB46C8E8AD81}")]
	public sealed class DynamicArrayProcessorDelegate : IDynamicArrayProcessorDelegate
	{
		public void Initialize(IVisualisationFactoryCreateArguments createArguments)
		{
		}
	}
}
