// Written from its caller (032's VisualizationChecker, no file held it): the description tree of an element for a kind of
// target, its member paths prefixed (a sub-element's instance name and "."); the element library implements it.
namespace PELTELOR.ElreVia.VisualElem
{
	public interface IVisualElem11 : IVisualElem8
	{
		ITypeNodeTree GetDescriptionTreeWithPrefix(VisualTargetType targetType, string stPrefix);
	}

	/// <summary>The kind of visualisation a description is given for (the checker asks for the target's).</summary>
	public enum VisualTargetType
	{
		VisualTarget,
	}
}
