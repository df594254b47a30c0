using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	/// <summary>
	/// Registered by this GUID; changing it makes the element call no longer resolve to this class.
	/// </summary>
	[TypeGuidAttribute("{13E6DA2F-EB3C-43b0-9C84-D75D02C68711}")]
	public sealed class ArrayComplexElementCall : IComplexElementCall, IComplexElementCallInitialized
	{
		#region constants
		/// <summary>
		/// Numeric member ids used as keys of the hashtable handed to SetValuesGeneric on the IEC
		/// element; they must match the ids that element expects.
		/// </summary>
		private static readonly long ARRAY_VARIABLE = 2700714660;
		private static readonly long STARTINDEX_MEMBER = 3474540816;
		private static readonly long ENDINDEX_MEMBER = 48782508;

		/// <summary>
		/// Gets the visual element member id of the start index member of the array type with the id 'm_DataArrayType'.
		/// </summary>
		public const string ARRAY_START_INDEX_MEMBER = "m_DataArrayType.iStartIndex";

		/// <summary>
		/// Gets the visual element member id of the end index member of the array type with the id 'm_DataArrayType'.
		/// </summary>
		public const string ARRAY_END_INDEX_MEMBER = "m_DataArrayType.iEndIndex";

		/// <summary>
		/// Gets the visual element member id of the m_DataArrayVarName member.
		/// </summary>
		public const string ARRAY_VAR_AS_STRING = "m_DataArrayVarName";
		#endregion


		private IComplexElementCallInitializeParameters _initParams;
		private bool _bInitialized = false;
		private IVisualElem _visualElem;


		#region IComplexElementCall Members


		/// <summary>
		/// Passes the start index, end index and variable name of the array to the IEC element on initialization.
		/// </summary>
		public bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, long dwFlags, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Only flag value 0 does any work; every other flag value falls through and still
			// reports success.
			switch (dwFlags)
			{
				case 0:
					Initialize(pVisElement);
					// Nothing is passed if the editor element lacks IVisualElem5 or the IEC
					// element lacks generic access, so the element keeps its current bounds.
					if (_visualElem is IVisualElem5 && pVisElement is IVisualElementIECGenericAccess)
					{
						bool bValid = true;
						IVisualElem5 visualElem = (IVisualElem5)_visualElem;
						int iStartIndex = 0;
						int iEndIndex = 0;
						IVisualElemMember member = visualElem.GetVisualElemMember(ARRAY_START_INDEX_MEMBER);
						// A missing start index member also suppresses reading the end index, so
						// both bounds stay 0 together.
						bValid = bValid && member != null;
						if (bValid)
						{
							// The cast assumes the member value is a boxed int; any other boxed
							// type throws here.
							iStartIndex = (int)member.Value;
						}
						member = visualElem.GetVisualElemMember(ARRAY_END_INDEX_MEMBER);
						if (bValid && member != null)
						{
							iEndIndex = (int)member.Value;
						}
						IVisualElementIECGenericAccess visualElemIEC = pVisElement as IVisualElementIECGenericAccess;
						System.Collections.Hashtable setValues = new System.Collections.Hashtable();
						// Both bounds are always written, defaulting to 0, whereas the array
						// variable is only written when its member exists.
						setValues.Add(STARTINDEX_MEMBER, iStartIndex);
						setValues.Add(ENDINDEX_MEMBER, iEndIndex);
						member = visualElem.GetVisualElemMember(ARRAY_VAR_AS_STRING);
						if (member != null)
							setValues.Add(ARRAY_VARIABLE, member.Value);
						visualElemIEC.SetValuesGeneric(setValues);
					}
					break;
			}
			return true;
		}

		/// <summary>
		/// Element call with call parameters; nothing to do.
		/// </summary>
		public bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, object callParams, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return true;
		}


		/// <summary>
		/// Initialize the object.
		/// </summary>
		public void Initialize(IComplexElementCallInitializeParameters initParams)
		{
			_initParams = initParams;
		}
		#endregion

		/// <summary>
		/// Leaves the dynamic array unchanged.
		/// </summary>
		/// <param name="array">The dynamic array.</param>
		public void PreprocessDynamicArray(ref object[] array)
		{
		}


		/// <summary>
		/// Runs its body once per instance; _visualElem stays null when no visualization data was
		/// supplied, which skips the transfer in ElementCall.
		/// </summary>
		private void Initialize(IVisualElementIEC visualElementIEC)
		{
			if (!_bInitialized)
			{
				if (_initParams.VisualizationData != null)
				{
					IVisualizationData visualizationData = _initParams.VisualizationData;
					_visualElem = visualizationData.GetVisualElem(visualElementIEC);
				}
				_bInitialized = true;
			}
		}


		#region Error Handling

		private void AddError(string stErrorMsg)
		{
			if (!string.IsNullOrEmpty(stErrorMsg))
			{
				// Requires Initialize(IComplexElementCallInitializeParameters) to have run first,
				// since _initParams is dereferenced.
				_initParams.VisuMessageManager.AddError(stErrorMsg, _initParams.SourcePosition);
			}
		}
		#endregion
	}
}
