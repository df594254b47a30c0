/*
 * Builds and runs a combo-box table element. Initialize creates the cell elements and text
 * analyzers for each column and records their assignments. ElementCall then acts on a call type
 * read from the call parameters. Initialize makes two passes over the same selected columns. The
 * first creates one selection-text analyzer for each column that has a text-variable assignment,
 * and the second fills the visible cells of each column. On a selection-index call, the selected
 * row's text is pushed into those analyzers, and the formatted text of the selected column is
 * passed back through the call parameters. The dictionaries are created by Initialize, so
 * selection calls expect the INITIALIZE call to have run first.
 */
using PELTELOR.ElreVia.ConvertedIECCode;
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated;
using PELTELOR.ElreVia.VisuInterfaceExtensions.ComboBoxArray;
using System.Collections;
using System.Collections.Generic;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions
{
	[TypeGuidAttribute("{338AD3A1-4164-43D9-9895-E5A6F2172002}")]
	public class ComboBoxComplexElementCall : TableComplexElementCall
	{
		/// <summary>
		/// Three characters ending in the NUL terminator. Initialize copies them into sFormat,
		/// which becomes each analyzer's effective text when the selection text is refreshed.
		/// </summary>
		private string Format = "%s\0";
		/// <summary>
		/// Initialize replaces this with the characters of Format. That same array instance is
		/// stored as the starting selection text of every column.
		/// </summary>
		private char[] sFormat = new char[3];
		/// <summary>
		/// Maps each column's text analyzer to that column's text-variable assignment. It is filled
		/// only in Initialize and read on every selection call.
		/// </summary>
		private Dictionary<IGenericSetterProvider, IAssignment> _selectionTextAssignments;
		/// <summary>
		/// Keyed by the column's loop position, not its column index: 0 is the first selected
		/// column. Holds the last formatted selection text. It gains an entry exactly when
		/// _selectionTextAssignments does, so both have the same count.
		/// </summary>
		private Dictionary<int, char[]> _selectionText;

		/// <summary>
		/// Stays true until the first UPDATESELECTIONINDEX call, so that first call refreshes the
		/// row text even when the row equals the stored _iSelectedRow.
		/// </summary>
		private bool _initialUpdateSelectionCall = true;



		/// <summary>
		/// Runs on the INITIALIZE call. It recreates every dictionary, so calling it again discards
		/// all assignments recorded before.
		/// </summary>
		public override void Initialize(IVisualElementIECGenericAccess visualElementIECGenericAccess, IDynamicArrayElementGetterProvider dynamicArrayElementGetterProvider, ITypeNode columnsNode, IVisualElemList subelements, IGlobalContext globalContext)
		{
			int iColumnIndex = -1;
			ITypeNode columnRootNode = TypeNodeUtilities.GetColumnRootNode(columnsNode);

			// set number of columns
			long crc = TypeNodeUtilities.GetCountColumnsNodeCRCIdNumber(columnsNode, _visualElem);
			// The column count and the first row index are sent to the element in one
			// SetValuesGeneric call, each keyed by the CRC id that the utilities derive, and both
			// are written as short values.
			Hashtable ht = new Hashtable();
			ht.Add(crc, (short)_iCountColumns);

			// set index of first row
			long iCRCId = 0;
			// The out parameter also stores the first row index in _iFirstRowIndex for later
			// calls.
			TypeNodeUtilities.GetFirstRowIndex(_tableComplexElementDelegate, _visualElem, out _iFirstRowIndex, out iCRCId);
			ht.Add(iCRCId, (short)_iFirstRowIndex);
			visualElementIECGenericAccess.SetValuesGeneric(ht);

			_updateAssignments = new Dictionary<IVisualElementIECGenericAccess[], IUpdateAssignment[]>();
			_adjustedUpdateAssignments = new Dictionary<IVisualElementIECGenericAccess, IUpdateAssignment[]>();
			_textVarAssignments = new Dictionary<IGenericSetterProvider[], IAssignment>();
			_initializeAssignments = new Dictionary<IVisualElementIECGenericAccess[], IAssignment[]>();
			_inputDelegates = new Dictionary<IVisualElementIEC, IInputDelegate>();
			_inputDelegatesForElements = new Dictionary<IInputDelegate, IVisualisationElement[]>();
			_visualElems = new Dictionary<IVisualElementIEC, IVisualElem>();
			_selectionTextAssignments = new Dictionary<IGenericSetterProvider, IAssignment>();
			_selectionText = new Dictionary<int, char[]>();

			object[] textVarProviders = null;
			object[] objArrayCells = null;
			IAssignment[] initializeAssignments = null;
			IUpdateAssignment[] updateAssignments = null;

			System.Collections.Generic.Dictionary<object, int> columnRootElementsCalled = _initParams.TypeNodeCollector;


			sFormat = this.Format.ToCharArray();

			// Records all initial Assignments (Text etc.)
			object oProvider;
			IAssignment[] aTextVarAssignments;
			for (int iColumn = 0; iColumn < _iCountColumns; iColumn++)
			{
				// Starting from -1 gives the first selected column, and each call moves to the
				// next one. So iColumn counts positions while iColumnIndex holds the real column
				// index.
				iColumnIndex = ((ITableComplexElementDelegate)_tableComplexElementDelegate).GetNextSelectedColumnIndex(iColumnIndex);
				oProvider = _initParams.AssemblyObjectFactory.CreateInstance("VisuFbAnalyzeTextVarsConverted", globalContext);

				// get assignments of column root node
				object initAssArray = null;
				object updAssArray = null;
				((ITableComplexElementDelegate2)_tableComplexElementDelegate).CollectAssignments(columnRootNode, iColumnIndex, ref initAssArray, ref updAssArray, _initParams, (ITableComplexElementDelegate)_tableComplexElementDelegate);
				aTextVarAssignments = (IAssignment[])initAssArray;

				if (null != oProvider && oProvider is IGenericSetterProvider)
				{
					IAssignment textVarAssignment = null;

					// look for text variable assignment
					int iIndex = 0;
					bool found = false;
					// Stops at the first text-variable assignment; any later ones in the same
					// column are ignored.
					while (!found && iIndex < aTextVarAssignments.Length)
					{
						if (TypeNodeUtilities.IsTextVariable(aTextVarAssignments[iIndex]))
						{
							found = true;
							textVarAssignment = aTextVarAssignments[iIndex];
						}
						else
						{
							iIndex++;
						}
					}

					if (null != textVarAssignment)
					{
						IGenericSetterProvider setterProvider = (IGenericSetterProvider)oProvider;
						// _owningElement
						setterProvider.SetValueGeneric("_owningElement", GetRealOwningElement(visualElementIECGenericAccess, globalContext));
						_selectionTextAssignments.Add(setterProvider, textVarAssignment);
						// Every column starts with the shared sFormat array until
						// UpdateSelectionText replaces its entry.
						_selectionText.Add(iColumn, sFormat);
					}
				}
			}

			// Elements and initial text var analysis
			iColumnIndex = -1;
			// Second pass: the reset to -1 above makes it visit the same columns in the same order
			// as the first pass, so iColumn again matches the keys of _selectionText.
			for (int iColumn = 0; iColumn < _iCountColumns; iColumn++)
			{
				iColumnIndex = ((ITableComplexElementDelegate)_tableComplexElementDelegate).GetNextSelectedColumnIndex(iColumnIndex);
				// one column consists of several items which are represented by _iCountVisibleRows element instances
				objArrayCells = _initParams.AssemblyObjectFactory.CreateArray("VisuFbElemSimple", _iCountVisibleRows, globalContext);
				// allocate column item
				IGenericSetterProvider columnContainer = dynamicArrayElementGetterProvider.GetDynamicArrayElementGeneric("Columns.column", iColumn);
				// set items to column item
				columnContainer.SetValueGeneric("m_arrCells", objArrayCells);
				columnContainer.SetValueGeneric("m_icountcells", (short)_iCountVisibleRows);

				//allocate container for text assignment "Text"
				textVarProviders = _initParams.AssemblyObjectFactory.CreateArray("VisuFbAnalyzeTextVarsConverted", _iCountVisibleRows, globalContext);
				//set container/array as element of column item
				columnContainer.SetValueGeneric("m_arrVisuFbAnalyzeTextVars", textVarProviders);

				// get assignments
				object initAssArray = null;
				object updAssArray = null;
				((ITableComplexElementDelegate2)_tableComplexElementDelegate).CollectAssignments(columnRootNode, iColumnIndex, ref initAssArray, ref updAssArray, _initParams, (ITableComplexElementDelegate)_tableComplexElementDelegate);
				initializeAssignments = (IAssignment[])initAssArray;
				updateAssignments = (IUpdateAssignment[])updAssArray;

				// Rewrites the CRC ids of the collected assignments for this column index before
				// they are applied to the cells.
				TypeNodeUtilities.AdjustCRCId(initializeAssignments, iColumnIndex, _tableComplexElementDelegate);
				TypeNodeUtilities.AdjustCRCId(updateAssignments, iColumnIndex, _tableComplexElementDelegate);


				// Cells are set up only when the factory returned a non-empty array of generically
				// accessible elements. Otherwise the column keeps its empty containers and no
				// assignments are recorded for it.
				if (null != objArrayCells && 0 != objArrayCells.Length && objArrayCells[0] is IVisualElementIECGenericAccess)
				{
					// create an array of visual elements
					IVisualElementIECGenericAccess[] elems = new IVisualElementIECGenericAccess[objArrayCells.Length];
					IAssignment[] adjustedInitAssignments;
					IAssignment[] initActive;
					// Splits the initialize assignments into two sets. The first is written to
					// each cell right away; the second, when not null, is stored in
					// _initializeAssignments.
					SplitInitializeAssignments(initializeAssignments, out adjustedInitAssignments, out initActive);

					IAssignmentTools visuUtilities = _initParams.VisualizationData.AssignmentTools;
					IVisualElementIECGenericAccess visuElem;

					// item variable /////////////////////////////////////////////////////////////////
					Hashtable ht2 = null;
					// Every visible row gets the same assignments. Animation and multiple-usage
					// instances come from the full initialize and update sets, and values come
					// from the adjusted set.
					for (int i = 0; i < objArrayCells.Length; i++)
					{
						// assigments row items
						visuElem = (IVisualElementIECGenericAccess)objArrayCells[i];
						elems[i] = visuElem;

						// animations row items
						ht2 = visuUtilities.GetAssignments(initializeAssignments);
						visuElem.CreateAnimationInstances(ht2, globalContext);

						// assign multiple usages IEC of visElems row items

						visuElem.CreateMultipleUsageInstances(ht2, globalContext);

						ht2 = visuUtilities.GetAssignments(updateAssignments);
						visuElem.CreateMultipleUsageInstances(ht2, globalContext);

						ht2 = visuUtilities.GetAssignments(adjustedInitAssignments);
						visuElem.SetValuesGeneric(ht2);



						if (null != updateAssignments)
						{
							ht2 = visuUtilities.GetAssignments(updateAssignments);
							visuElem.CreateAnimationInstances(ht2, globalContext);
						}

						// Registers the cell with the parent visualization that ElementCall stored
						// before calling Initialize.
						_initParams.VisualizationInstance.VisualizationData.AddMapping(visuElem, _parentVisu);

					}//for

					// create an array of visual elements as keys for the update assignments
					if (null != updateAssignments)
					{
						// The column's whole cell array is the key, so update and active
						// initialize assignments are kept per column.
						_updateAssignments.Add(elems, updateAssignments);
					}
					if (null != initActive)
					{
						_initializeAssignments.Add(elems, initActive);
					}

					// text variable assignment for the text analyzers of the column items
					if (null != textVarProviders && 0 != textVarProviders.Length && textVarProviders[0] is IGenericSetterProvider)
					{
						IGenericSetterProvider[] providers = new IGenericSetterProvider[textVarProviders.Length];
						IAssignment textVarAssignment = null;
						// Same first-match rule as the first pass, but these assignments already
						// have their CRC ids adjusted for the column.
						for (int a = 0; null == textVarAssignment && a < initializeAssignments.Length; a++)
						{
							if (TypeNodeUtilities.IsTextVariable(initializeAssignments[a]))
							{
								textVarAssignment = initializeAssignments[a];
							}
						}
						for (int p = 0; p < textVarProviders.Length; p++)
						{
							providers[p] = (IGenericSetterProvider)textVarProviders[p];
						}
						if (null != textVarAssignment)
						{
							// All row analyzers of a column share one text-variable assignment.
							_textVarAssignments.Add(providers, textVarAssignment);
						}
					}
				}
			}
		}


		/// <summary>
		/// Initializes lazily, then acts on the call type. It returns false only for an unknown
		/// call type. Parameters without IGenericGetterProvider are reported as an interface error
		/// but still return true.
		/// </summary>
		public override bool ElementCall(IVisualElementIEC pVisElement, IVisualisationIEC parentVis, object callParams, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// get visual element
			_parentVisu = parentVis;
			string stErrorMsg = null;

			// This is the one-argument Initialize, distinct from the INITIALIZE case below, which
			// builds the columns.
			Initialize(pVisElement);

			System.Diagnostics.Debug.Assert(null != _tableComplexElementDelegate);
			// update number and type of visibles
			bool handled = true;

			if (callParams is IGenericGetterProvider)
			{
				IGenericGetterProvider param = (IGenericGetterProvider)callParams;

				_iCallType = GetShortValue(param, ELEMENT_CALL_PARAM_CALLTYPE);
				switch (_iCallType)
				{
					case VisuElems.DynamicArrayElementCallType.UNINITIALIZE:
						break;
					case VisuElems.DynamicArrayElementCallType.INITIALIZE:
						Initialize(pVisElement, globalContext);
						break;
					case VisuElems.DynamicArrayElementCallType.UPDATE:
						// _updateAssignments is null until Initialize has run, so an UPDATE call
						// before INITIALIZE does nothing.
						if (null != _updateAssignments)
						{
							IAssignmentTools visuUtilities = _initParams.VisualizationData.AssignmentTools;
							IUpdateAssignment[] updateAssignments;
							long error;
							Hashtable ht;
							foreach (IVisualElementIECGenericAccess visuElem in _adjustedUpdateAssignments.Keys)
							{
								updateAssignments = _adjustedUpdateAssignments[visuElem];
								// Reset for each element, so an error code from one element is not
								// carried to the next.
								error = 0;
								ht = visuUtilities.GetAssignments(updateAssignments, globalContext, _initParams.VisualizationData.ErrorHandling, ref error);
								visuElem.SetValuesGeneric(ht);
								visuElem.SetErrorState(error);
							}
						}
						break;
					case VisuElems.DynamicArrayElementCallType.INPUT:
						HandleInput(param, globalContext);
						break;
					case VisuElems.DynamicArrayElementCallType.REGISTER_VARIABLES:
						_iFirstVisibleRow = GetShortValue(param, ELEMENT_CALL_PARAM_STARTROW);
						RegisterVariables(pVisElement, globalContext);
						break;
					case VisuElems.DynamicArrayElementCallType.UPDATE_MAXROWINDEX:
						_iMaxArrayRowIndex = GetShortValue(param, ELEMENT_CALL_PARAM_ROW);
						break;
					case VisuElems.DynamicArrayElementCallType.UPDATESELECTIONINDEX:
						{
							int iSelectedRow = GetShortValue(param, ELEMENT_CALL_PARAM_SELECTED_ROW);
							// Example: with stored row 2, a call for row 2 fires only if it is the
							// first call, while a call for row 3 fires.
							bool fireSelectionChanged = (iSelectedRow != _iSelectedRow) || _initialUpdateSelectionCall;
							_initialUpdateSelectionCall = false;
							_iSelectedRow = iSelectedRow;
							_iSelectedColumn = GetShortValue(param, ELEMENT_CALL_PARAM_COLUMN);

							IVisuStructElementCallParam visuParams = null;
							if (callParams is IVisuStructElementCallParam)
							{
								visuParams = ((IVisuStructElementCallParam)callParams);
							}
							if (fireSelectionChanged)
							{
								SelectedRowChanged(pVisElement, globalContext, visuParams);
							}
							// Runs on every selection call, so a change of column alone also
							// refreshes the returned text.
							UpdateSelectionText(pVisElement, globalContext, visuParams);
						}
						break;
					default:
						// An unknown call type produces a warning and makes the method return
						// false.
						stErrorMsg = string.Format(StringsVisuElementImplementationExtensions.UnknownTableComplexElementCallType_Warning, ELEMENT_CALL_PARAM_CALLTYPE, _iCallType);
						_initParams.VisuMessageManager.AddWarning(stErrorMsg, _initParams.SourcePosition);
						handled = false;
						break;
				}
			}
			else
			{
				AddInterfaceError("callParams", "IGenericGetterProvider");
			}
			return handled;
		}



		/// <summary>
		/// Points each stored text-variable assignment at the selected row (offset 0) and gives its
		/// value to the analyzer as pVarText, marked valid with wTextVarValid = 1. The analyzer's
		/// variables are reset first when it implements IVariableResetter.
		/// </summary>
		private void SelectedRowChanged(IVisualElementIEC pVisElement, IGlobalContext globalContext, IVisuStructElementCallParam elemCallParams)
		{
			IAssignment[] assignments = null;
			IAssignment[] adjustedAssignments = null;
			foreach (IGenericSetterProvider provider in _selectionTextAssignments.Keys)
			{
				// A one-element array, because AdjustInitializeAssignments works on arrays.
				assignments = new IAssignment[1];
				assignments[0] = _selectionTextAssignments[provider];
				adjustedAssignments = AdjustInitializeAssignments(assignments, 0, _iSelectedRow);

				IVariableResetter resetter = provider as IVariableResetter;
				if (resetter != null)
				{
					resetter.ResetVariables(globalContext);
				}

				provider.SetValueGeneric("pVarText", adjustedAssignments[0].Value);
				provider.SetValueGeneric("wTextVarValid", 1);
			}
		}



		/// <summary>
		/// Updates only the analyzer of the selected column. It receives sFormat as effective text,
		/// and its format result replaces that column's stored text. The result is also passed on
		/// when the call parameters implement IVisuStructElementCallParam.
		/// </summary>
		private void UpdateSelectionText(IVisualElementIEC pVisElement, IGlobalContext globalContext, IVisuStructElementCallParam elemCallParams)
		{
			IVisuFbAnalyzeTextVarsConverted analyzer = null;
			// Pairs each provider with the column key stored alongside it and compares that key to
			// the selected column; this relies on enumeration following insertion order.
			int[] columnKeys = new int[_selectionText.Count];
			_selectionText.Keys.CopyTo(columnKeys, 0);
			int position = 0;
			foreach (IGenericSetterProvider provider in _selectionTextAssignments.Keys)
			{
				// Example: analyzers stored at positions 0 and 2 give keys [0, 2]; with
				// _iSelectedColumn 2, only the second analyzer is updated.
				int columnIndex = columnKeys[position++];
				if (columnIndex == _iSelectedColumn && (analyzer = provider as IVisuFbAnalyzeTextVarsConverted) != null)
				{
					if (_selectionText.ContainsKey(columnIndex))
					{
						analyzer.Seteffectivetext(sFormat, globalContext);
						_selectionText[columnIndex] = analyzer.Getpstformat(globalContext);
						if (null != elemCallParams)
						{
							elemCallParams.Set_pstseltext(_selectionText[columnIndex]);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the owner of an embedded element, or the element itself otherwise. Initialize
		/// uses it for _owningElement.
		/// </summary>
		protected override IVisualElementIEC GetRealOwningElement(IVisualElementIEC elem, IGlobalContext globalContext)
		{
			IEmbeddedVisualElement embeddedVisualElement = elem as IEmbeddedVisualElement;
			if (embeddedVisualElement != null)
			{
				return embeddedVisualElement.GetOwner(globalContext);
			}
			return elem;
		}		
	}
}
