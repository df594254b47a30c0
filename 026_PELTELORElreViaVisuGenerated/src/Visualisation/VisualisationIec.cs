using PELTELOR.ElreVia.VisualObject;

namespace PELTELOR.ElreVia.VisuGenerated.Visualisation
{
	/// <summary>
	/// A running screen of a visualisation, as the factory builds it: the arguments it was created
	/// with, the visual object it shows and the factory that creates the screens it references.
	/// </summary>
	public class VisualisationIec : IVisualisationIEC
	{
		internal VisualisationIec(IVisualisationFactoryCreateArguments createArguments, IVisualObjectWrapper visualObjectWrapper, IVisualisationFactory visualisationFactory)
		{
			CreateArguments = createArguments;
			VisualObjectWrapper = visualObjectWrapper;
			VisualisationFactory = visualisationFactory;
		}

		internal IVisualisationFactoryCreateArguments CreateArguments { get; }

		internal IVisualObjectWrapper VisualObjectWrapper { get; }

		internal IVisualisationFactory VisualisationFactory { get; }

		/// <summary>The parameters the visualisation is shown with (a frame's or a dialog's); null for a screen shown on its own.</summary>
		internal IVisualisationParameters3 VisualisationParameters { get; set; }
	}

	/// <summary>A visualisation opened as a dialog; its frame parameters are the variables the dialog is handed.</summary>
	public sealed class VisualizationDialogIec : VisualisationIec, IVisualisationDialogIEC
	{
		internal VisualizationDialogIec(IVisualisationFactoryCreateArguments createArguments, IVisualObjectWrapper visualObjectWrapper, IVisualisationFactory visualisationFactory)
			: base(createArguments, visualObjectWrapper, visualisationFactory)
		{
		}

		/// <summary>The dialog's parameters; null where the visualisation has none.</summary>
		public IVisualisationParameters3 FrameParameters { get; internal set; }
	}

	/// <summary>
	/// What stands in a frame's array for a visualisation it references and that is not found (written from its
	/// caller, TypeNodeCollectorComplete: no file held it); it shows nothing.
	/// </summary>
	public sealed class DummyVisualization : IVisualisationIEC
	{
		internal DummyVisualization(IVisualisationFactoryCreateArguments createArguments)
		{
			CreateArguments = createArguments;
		}

		internal IVisualisationFactoryCreateArguments CreateArguments { get; }
	}
}
