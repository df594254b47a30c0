namespace PELTELOR.ElreVia.VisuGenerated.ComplexElementCall
{
	/// <summary>
	/// What a complex element call is handed before its first call, written from its caller (026's
	/// TypeNodeCollectorComplete, which sets it up for an element's init provider): no file held it.
	/// </summary>
	public sealed class ComplexElementCallInitializeParameters : IComplexElementCallInitializeParameters
	{
		/// <summary>The element's IEC instance is not made yet while the collector runs (null then).</summary>
		public void Initialize(IVisualisationFactoryCreateArguments createArguments, IVisualElementIEC optVisualElementIEC, ITypeNodeCollector typeNodeCollector,
			IVisuOnlineManagerInitialized visuOnlineManager, int iTopLevelPosition, long lSourcePosition)
		{
			VisualizationInstance = createArguments.VisualizationInstance;
			VisuMessageManager = createArguments.VisuMessageManager;
			TypeNodeCollector = typeNodeCollector;
			VisuOnlineManager = visuOnlineManager;
			TopLevelPosition = iTopLevelPosition;
			SourcePosition = lSourcePosition;
		}

		public IVisualizationData VisualizationData
		{
			get { return VisualizationInstance != null ? VisualizationInstance.VisualizationData : null; }
		}

		public IVisuMessageManager VisuMessageManager { get; private set; }

		public long SourcePosition { get; private set; }

		public ITypeNodeCollector TypeNodeCollector { get; private set; }

		public int TopLevelPosition { get; private set; }

		public IVisuOnlineManager VisuOnlineManager { get; private set; }

		public IVisualizationInstance VisualizationInstance { get; private set; }
	}
}
