namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>A parameter list that is given its assignments, where its messages go and the visualisation's data.</summary>
	public interface IVisualisationParameters3 : IVisualisationParameters2
	{
		void Initialize(IFrameParameterAssignment[] assignments, IVisuMessageManager messageManager, IVisualizationData visualizationData);
	}
}
