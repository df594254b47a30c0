/*
 * Adapts a VisualElem trace variable to both the Core.Online ITraceMgrVariable3 and the extension
 * ITraceMgrVariable5 interfaces. The constructor probes the newer VisualElem versions once with
 * "as", and the members that need them fall back to defaults when they are missing. Colour
 * properties prefer style colours resolved through TraceComplexElementCall2 with the
 * visualization's global context, while the GetXxxColor methods return the raw colours. The
 * handle, the Y axis index, the additional Y axis and the sample buffers live only in this object
 * and are never written to the wrapped variable. Several legacy members throw
 * NotImplementedException when read and ignore writes.
 */
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	internal sealed class TraceMgrVariable: PELTELOR.ElreVia.Core.Online.ITraceMgrVariable3,
													   ITraceMgrVariable5
	{
		private VisualElem.ITraceMgrVariable _traceMgrVariable;
		/// <summary>
		/// Null when the variable has no style colours; the graph, min and max colour getters then
		/// use the plain colours.
		/// </summary>
		private VisualElem.ITraceMgrVariable2 _traceMgrVariable2;
		private VisualElem.ITraceMgrVariable3 _traceMgrVariable3;
		private VisualElem.ITraceMgrVariable4 _traceMgrVariable4;
		/// <summary>
		/// When null, GetLineStyle and GetLineWidth return 0 and 1 and the line setters do nothing.
		/// </summary>
		private VisualElem.ITraceMgrVariable5 _traceMgrVariable5;
		private Core.Objects.IMetaObjectStub _mosApplication;
		private VisuGenerated.IComplexElementCallInitializeParameters _initParams;
		private VisualElem.IVisualElem _visualElem;
		
		/// <summary>
		/// Created empty in the constructor and handed out by reference, so callers fill the
		/// timestamp and value buffers directly; nothing here keeps their lengths in step.
		/// </summary>
		private System.Collections.Generic.List<ulong> _lstTimeStamps;
		private System.Collections.Generic.List<object> _lstValues;
		
		/// <summary>
		/// Kept locally; setting it does not affect the wrapped variable.
		/// </summary>
		private int _nHandle;
		private int _nYAxis;
		private PELTELOR.ElreVia.VisuInterfaceExtensions.Trace.IAdditionalYAxis _additionalYAxis;
		private TraceComplexElementCall2 _traceComplexElementCall2;
		
		internal TraceMgrVariable(VisualElem.ITraceMgrVariable traceMgrVariable, Core.Objects.IMetaObjectStub mosApplication, VisuGenerated.IComplexElementCallInitializeParameters initParams, VisualElem.IVisualElem visualElem, TraceComplexElementCall2 traceComplexElementCall2)
		{
			_traceMgrVariable = traceMgrVariable;
			_traceMgrVariable2 = traceMgrVariable as VisualElem.ITraceMgrVariable2;
			_traceMgrVariable3 = traceMgrVariable as VisualElem.ITraceMgrVariable3;
			_traceMgrVariable4 = traceMgrVariable as VisualElem.ITraceMgrVariable4;
			_traceMgrVariable5 = traceMgrVariable as VisualElem.ITraceMgrVariable5;
			
			_mosApplication = mosApplication;
			_initParams = initParams;
			_visualElem = visualElem;
			_traceComplexElementCall2 = traceComplexElementCall2;
			
			_lstTimeStamps = new System.Collections.Generic.List<ulong>();
			_lstValues = new System.Collections.Generic.List<object>();
		}
		#region ITraceMgrVariable Members

		public string stVariableName
		{
			get
			{
				return _traceMgrVariable.VariableName;
			}
			set
			{
				_traceMgrVariable.VariableName = value;
			}
		}

		public PELTELOR.ElreVia.Core.Online.ITraceMgrInfo tmiVariableInfo
		{
			get
			{
				// Each read builds a new TraceMgrInfo from the current variable name, the
				// application GUID, the init parameters and the visual element; assignments are
				// discarded.
				return new TraceMgrInfo(_traceMgrVariable.VariableName, _mosApplication.ObjectGuid, _initParams, _visualElem);
			}
			set
			{
				// nop
			}
		}

		public int nGraphColor
		{
			get
			{
				if (null != _traceMgrVariable2 && null != _traceMgrVariable2.GraphStyleColor)
				{
					// The global context comes from the init parameters' visualization instance,
					// and the nullable result is cast only after the null check.
					int? color = _traceComplexElementCall2.RetrieveStyleColorValue(_traceMgrVariable2.GraphStyleColor, _initParams.VisualizationInstance.GlobalContext);
					if (color != null)
					{
						return (int)color;
					}
				}
				return _traceMgrVariable.GraphColor;
			}
			set
			{
				// Writes only the plain colour, so while a style colour resolves, the getter still
				// returns the style value after this set.
				_traceMgrVariable.GraphColor = value;
			}
		}

		public int nGraphType
		{
			get
			{
				return (int)_traceMgrVariable.GraphType;
			}
			set
			{
				// The int is cast straight to EGraphType with no range check.
				_traceMgrVariable.GraphType = (VisualElem.EGraphType)value;
			}
		}

		public float fMaxWarningArea
		{
			get
			{
				return _traceMgrVariable.MaxWarningArea;
			}
			set
			{
				_traceMgrVariable.MaxWarningArea = value;
			}
		}

		public bool bActivateMaxWarning
		{
			get
			{
				return _traceMgrVariable.ActivateMaxWarning;
			}
			set
			{
				_traceMgrVariable.ActivateMaxWarning = value;
			}
		}

		public int nMaxColor
		{
			get
			{
				if (null != _traceMgrVariable2 && null != _traceMgrVariable2.MaxStyleColor)
				{
					int? color = _traceComplexElementCall2.RetrieveStyleColorValue(_traceMgrVariable2.MaxStyleColor, _initParams.VisualizationInstance.GlobalContext);
					if (color != null)
					{
						return (int)color;
					}
				}
				return _traceMgrVariable.MaxColor;
			}
			set
			{
				_traceMgrVariable.MaxColor = value;
			}
		}

		public float fMinWarningArea
		{
			get
			{
				return _traceMgrVariable.MinWarningArea;
			}
			set
			{
				_traceMgrVariable.MinWarningArea = value;
			}
		}

		public bool bActivateMinWarning
		{
			get
			{
				return _traceMgrVariable.ActivateMinWarning;
			}
			set
			{
				_traceMgrVariable.ActivateMinWarning = value;
			}
		}

		public int nMinColor
		{
			get
			{
				if (null != _traceMgrVariable2 && null != _traceMgrVariable2.MinStyleColor)
				{
					int? color = _traceComplexElementCall2.RetrieveStyleColorValue(_traceMgrVariable2.MinStyleColor, _initParams.VisualizationInstance.GlobalContext);
					if (color != null)
					{
						return (int)color;
					}
				}
				return _traceMgrVariable.MinColor;
			}
			set
			{
				_traceMgrVariable.MinColor = value;
			}
		}

		public int nYAxis
		{
			get
			{
				return _nYAxis;
			}
			set
			{
				_nYAxis = value;
			}
		}

		public int nHandle
		{
			get
			{
				return _nHandle;
			}
			set
			{
				_nHandle = value;
			}
		}

		public object[] Times
		{
			get
			{
				// Reading throws; the setter discards any assignment.
				throw new System.NotImplementedException("Times");
			}
			set
			{
				// nop
			}
		}

		public object[] Values
		{
			get
			{
				throw new System.NotImplementedException("Values");
			}
			set
			{
				// nop
			}
		}

		public System.Collections.Hashtable htPlotLib
		{
			get
			{
				throw new System.NotImplementedException("Hashtable");
			}
			set
			{
				// nop
			}
		}

		#endregion

		#region ITraceMgrVariable2 Members

		public bool bVisible
		{
			get
			{
				throw new System.NotImplementedException("bVisible");
			}
			set
			{
				// nop
			}
		}

		#endregion

		#region ITraceMgrVariable3 Members

		public System.Collections.Generic.List<ulong> TimeStampBuffer
		{
			get
			{
				// Returns the same list instance on every call, the one created in the
				// constructor.
				return _lstTimeStamps;
			}
		}

		public System.Collections.Generic.List<object> ValueBuffer
		{
			get
			{
				return _lstValues;
			}
		}

		#endregion

		#region ITraceMgrVariable2 Members


		/// <summary>
		/// Unlike nGraphColor, this skips the style lookup and returns the raw GraphColor.
		/// </summary>
		public int GetGraphColor(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.GraphColor;
		}

		public short GetGraphType(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (short)_traceMgrVariable.GraphType;
		}

		public float GetMinWarningArea(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.MinWarningArea;
		}

		/// <summary>
		/// Raw MinColor with no style lookup, unlike nMinColor.
		/// </summary>
		public int GetMinColor(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.MinColor;

		}

		public bool IsActivateMinWarning(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.ActivateMinWarning;
		}

		public float GetMaxWarningArea(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.MaxWarningArea;
		}

		/// <summary>
		/// Raw MaxColor with no style lookup, unlike nMaxColor.
		/// </summary>
		public int GetMaxColor(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.MaxColor;
		}

		public bool IsActivateMaxWarning(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.ActivateMaxWarning;
		}

		public string GetVariableName(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _traceMgrVariable.VariableName;
		}

		/// <summary>
		/// Always true, whatever the state of the wrapped variable.
		/// </summary>
		public bool IsVisible(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return true;
		}


		#endregion

		#region ITraceMgrVariable2 Members


		/// <summary>
		/// Always true, so the variable name is always reported as displayed.
		/// </summary>
		public bool IsDisplayVariableName(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return true;
		}

		#endregion

		#region ITraceMgrVariable2 Members


		/// <summary>
		/// Always returns an empty ID.
		/// </summary>
		public string GetDescriptionTextID(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return string.Empty;
		}

		#endregion

		#region ITraceMgrVariable2 Members

		/// <summary>
		/// Stores the reference only; GetYAxis returns it unchanged and the nYAxis index is left
		/// alone.
		/// </summary>
		public void SetYAxis(PELTELOR.ElreVia.VisuInterfaceExtensions.Trace.IAdditionalYAxis itfAdditionalYAxis, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_additionalYAxis = itfAdditionalYAxis;
		}

		public PELTELOR.ElreVia.VisuInterfaceExtensions.Trace.IAdditionalYAxis GetYAxis(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _additionalYAxis;
		}

		#endregion	 
		
		#region ITraceMgrVariable5 Members
		
		/// <summary>
		/// Returns style 0 when the wrapped variable lacks ITraceMgrVariable5.
		/// </summary>
		public short GetLineStyle(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			if (null == _traceMgrVariable5)
			{
				return 0;
			}
			return (short)_traceMgrVariable5.LineStyle;
		}
		
		public short GetLineWidth(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			if (null == _traceMgrVariable5)
			{
				return 1;
			}
			// The wrapped width is widened to short on return.
			return _traceMgrVariable5.LineWidth;
		}

		public void SetLineStyle(short sLineStyle)
		{
			if (null != _traceMgrVariable5)
			{
				_traceMgrVariable5.LineStyle = (VisualElem.EPenStyle)sLineStyle;
			}
		}

		public void SetLineWidth(short sLineWidth)
		{
			if (null != _traceMgrVariable5)
			{
				// In an unchecked context the byte cast keeps only the low 8 bits, so 300 becomes
				// 44 and -1 becomes 255.
				_traceMgrVariable5.LineWidth = (byte)sLineWidth;
			}
		}

				#endregion
	}
}
