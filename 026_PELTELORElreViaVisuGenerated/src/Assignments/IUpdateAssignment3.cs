using System;
using PELTELOR.ElreVia.Core.LanguageModel;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>An update assignment that is initialized with the expression it monitors.</summary>
	public interface IUpdateAssignment3 : IUpdateAssignment
	{
		void Initialize(Guid gdOnlineApplication, long lId, object value, string stCompletePath, IVisualisationIEC visualisationIEC,
			IVisuMessageManager messageManager, IVisualizationData visualizationData, long lSourcePosition, TypeClass resultType,
			bool bIgnoreOnlineExpressionErrors, bool bExpressionAllowed, string stType);

		void Initialize(Guid gdOnlineExpression, long lId, object value, string stCompletePath, bool bExpressionAllowed, long lSourcePosition, string stType);

		void Initialize(long lId, object value, string stCompletePath, IVisualizationData visualizationData, bool bExpressionAllowed, long lSourcePosition, string stType);
	}

	/// <summary>A frame parameter's assignment with its value and the type node it was taken from.</summary>
	public interface IFrameParameterAssignment3 : IFrameParameterAssignment
	{
		short TypeNodeId { get; }

		long TypeNodeCRCId { get; }
	}

	/// <summary>Turns an exception of an element into the element's error code.</summary>
	public interface IElementErrorHandling
	{
		uint RegisterException(Exception exception);
	}
}
