using System.Collections;
using PELTELOR.ElreVia.VisualElem;

namespace PELTELOR.ElreVia.VisuGenerated
{
	/// <summary>
	/// The code behind a complex element; the visualisation runtime calls it for the element's IEC
	/// instance, with a flag value or with call parameters.
	/// </summary>
	public interface IComplexElementCall
	{
		bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, long dwFlags, ConvertedIECCode.IGlobalContext globalContext);

		bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, object callParams, ConvertedIECCode.IGlobalContext globalContext);
	}

	/// <summary>A complex element call that is handed its parameters before the first call.</summary>
	public interface IComplexElementCallInitialized
	{
		void Initialize(IComplexElementCallInitializeParameters initParams);

		/// <summary>Prepares the dynamic array the element's collection made (the collector calls it after collecting).</summary>
		void PreprocessDynamicArray(ref object[] array);
	}

	/// <summary>A complex element call that is also handed the value of its init provider's node.</summary>
	public interface IComplexElementCallInitialized2 : IComplexElementCallInitialized
	{
		void Initialize(IComplexElementCallInitializeParameters initParams, object value);
	}

	/// <summary>What the runtime hands a complex element call: the visualisation's data and where to report.</summary>
	public interface IComplexElementCallInitializeParameters
	{
		IVisualizationData VisualizationData { get; }

		IVisuMessageManager VisuMessageManager { get; }

		long SourcePosition { get; }

		/// <summary>The collector of the element's assignments.</summary>
		ITypeNodeCollector TypeNodeCollector { get; }

		/// <summary>The element's position among the visualisation's top-level elements.</summary>
		int TopLevelPosition { get; }

		/// <summary>Monitors the variables the element reads.</summary>
		IVisuOnlineManager VisuOnlineManager { get; }

		/// <summary>The running visualisation the element belongs to.</summary>
		IVisualizationInstance VisualizationInstance { get; }
	}

	/// <summary>A running visualisation: its data and the global context its calls get.</summary>
	public interface IVisualizationInstance
	{
		IVisualizationData VisualizationData { get; }

		ConvertedIECCode.IGlobalContext GlobalContext { get; }
	}

	/// <summary>The data of a running visualisation: the editor element behind each IEC element.</summary>
	public interface IVisualizationData
	{
		IVisualElem GetVisualElem(IVisualElementIEC visualElementIEC);
	}

	/// <summary>Collects the messages of a visualisation, each at a source position.</summary>
	public interface IVisuMessageManager
	{
		void AddError(string stMessage, long lSourcePosition);

		void AddWarning(string stMessage, long lSourcePosition);

		/// <summary>The messages from now on concern the visualisation (a frame's referenced one), until it is removed.</summary>
		void SetCurrentVisualization(IVisualisationIEC visualisation);

		void RemoveCurrentVisualization();
	}

	/// <summary>The IEC instance of a visualisation.</summary>
	public interface IVisualisationIEC
	{
	}

	/// <summary>The IEC instance of a visual element.</summary>
	public interface IVisualElementIEC
	{
	}

	/// <summary>An IEC element whose members can be set by their member ids.</summary>
	public interface IVisualElementIECGenericAccess : IVisualElementIEC
	{
		void SetValuesGeneric(Hashtable values);
	}
}
