using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>A frame parameter whose value is the instance path another parameter names, as a string literal (its ParameterStringOf attribute).</summary>
	public interface IInstancePathFrameParameterAssignment : IFrameParameterAssignment
	{
	}
}

namespace PELTELOR.ElreVia.VisuGenerated.Assignments
{
	/// <summary>
	/// The assignment of such a parameter, written from its caller (026's FrameParametersCollector): no file held it.
	/// </summary>
	class InstancePathFrameParameterAssignment : FrameParameterAssignment, IInstancePathFrameParameterAssignment
	{
		internal InstancePathFrameParameterAssignment(string stParameter, string stValue, BasicTypeNodeFlags parameterType)
			: base(stParameter, stValue, parameterType)
		{
		}
	}
}
