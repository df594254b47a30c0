/*
 * Wraps a VisualElem axis-settings object behind the IAxisSettings4 interface and answers its
 * getters and setters. The minimum and maximum are copied into double fields at construction and
 * read back from there, so the OnlyRange override applied in the constructor is what callers see.
 * Tick-mark values and the three-argument font and colour lookups probe newer interface versions
 * of the wrapped object and fall back to fixed defaults or to direct values. Grid colour and font
 * prefer a style value resolved through TraceComplexElementCall2 and use the plain property only
 * when no style is set or it resolves to null.
 */
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	internal sealed class AxisSettings: IAxisSettings4
	{
		/// <summary>
		/// Source object for every value that has no local cache; all setters write through to it.
		/// </summary>
		private VisualElem.IAxisSettings _axisSettings;
		/// <summary>
		/// Null when the source does not implement IAxisSettings3; GetGridColor and GetFont then
		/// skip the style lookup entirely.
		/// </summary>
		private VisualElem.IAxisSettings3 _axisSettings3;
		
		/// <summary>
		/// Cached bounds that the Get methods return instead of the wrapped MinVal/MaxVal, so the
		/// constructor's OnlyRange adjustment stays in effect until a setter overwrites it.
		/// </summary>
		private double _dMinVal;
		private double _dMaxVal;
		private TraceComplexElementCall2 _traceComplexElementCall2;
		
		internal AxisSettings(VisualElem.IAxisSettings axisSettings, TraceComplexElementCall2 traceComplexElementCall2)
		{
			_axisSettings = axisSettings;
			_axisSettings3 = axisSettings as VisualElem.IAxisSettings3;
			
			_dMinVal = _axisSettings.MinVal;
			_dMaxVal = _axisSettings.MaxVal;
			_traceComplexElementCall2 = traceComplexElementCall2;
			//Falls automatische Skalierung gewählt wird, müssen die Werte neu berechnet werden
			if (VisualElem.EAxisScaleMode.OnlyRange == axisSettings.Mode)
			{
				// Example: Mode OnlyRange with Range 100 gives min 0 and max 100, whatever MinVal
				// and MaxVal the wrapped object holds.
				_dMinVal = 0;
				_dMaxVal = _axisSettings.Range;
			}
		}
		#region IAxisSettings4 Members

		/// <summary>
		/// Returns false when the wrapped object does not implement IAxisSettings2.
		/// </summary>
		public bool IsTickMarkFixedSpacing(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			bool bIsTickMarkFixedSpacing = false;
			
			VisualElem.IAxisSettings2 axisSettings2 = _axisSettings as VisualElem.IAxisSettings2;
			if (null != axisSettings2)
			{	
				bIsTickMarkFixedSpacing = axisSettings2.TickMarkFixedSpacing;
			}
			return bIsTickMarkFixedSpacing;
		}

		/// <summary>
		/// The double cache is narrowed to float here, so very large or finely fractional bounds
		/// lose precision.
		/// </summary>
		public float GetMinVal(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (float)_dMinVal;
		}

		/// <summary>
		/// Updates both the wrapped object and the cache, so the next GetMinVal returns rVal even
		/// if the constructor had forced the minimum to 0.
		/// </summary>
		public void SetMinVal(float rVal, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.MinVal = rVal;
			_dMinVal = rVal;		    
		}

		/// <summary>
		/// Falls back to a spacing of 1 when IAxisSettings2 is not available.
		/// </summary>
		public float GetTickMarkFixedDistance(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			const float RDEFAULT = 1;
			float rFixedDistance = RDEFAULT;
			
			VisualElem.IAxisSettings2 axisSettings2 = _axisSettings as VisualElem.IAxisSettings2;
			if (null != axisSettings2)
			{
				rFixedDistance = (float)axisSettings2.TickMarkFixedDistance;
			}		    
			return rFixedDistance;
		}

		/// <summary>
		/// The description passes through ToIecString before being turned into a character array.
		/// </summary>
		public char[] GetDescription(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return TraceComplexElementCall2.ToIecString(_axisSettings.Description).ToCharArray();
		}

		/// <summary>
		/// Resolution order: the grid style colour, if present and it resolves to a value, then
		/// GridColor as ARGB, with the int widened to long.
		/// </summary>
		public long GetGridColor(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			if (null != _axisSettings3 && null != _axisSettings3.GridStyleColor)
			{
				int? color = _traceComplexElementCall2.RetrieveStyleColorValue(_axisSettings3.GridStyleColor, globalContext);
				if (color != null)
				{
					return (long)color;
				}
			}
			return _axisSettings.GridColor.ToArgb();
		}

		public float GetMaxVal(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (float)_dMaxVal;
		}

		public void SetMaxVal(float rVal, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.MaxVal = rVal;
			_dMaxVal = rVal;
		}

		/// <summary>
		/// Reads Range from the wrapped object, not from the cached bounds.
		/// </summary>
		public float GetRange(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (float)_axisSettings.Range;
		}

		/// <summary>
		/// Only the wrapped Range changes; the cached minimum and maximum keep the values they had.
		/// </summary>
		public void SetRange(float rRange, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.Range = rRange;
		}

		public short GetMode(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (short)_axisSettings.Mode;
		}

		/// <summary>
		/// The fallback casts Font with "as", so a font that is not IFontDesc2 is passed to the
		/// adapter as null.
		/// </summary>
		public IFontDesc GetFont(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			if (null != _axisSettings3 && null != _axisSettings3.StyleFont)
			{
				IFontDesc font = _traceComplexElementCall2.RetrieveStyleFont(_axisSettings3.StyleFont, globalContext);
				if (null != font)
				{
					return font;
				}
			}
			return new FontDescBasedOnFontDesc2(_axisSettings.Font as VisualElem.IFontDesc2);
		}

		/// <summary>
		/// Falls back to one subdivision when IAxisSettings2 is not available.
		/// </summary>
		public long GetTickMarkFixedSubdivisions(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			const long LNDEFAULT = 1;
			long lNSubdivisions = LNDEFAULT;
			
			VisualElem.IAxisSettings2 axisSettings2 = _axisSettings as VisualElem.IAxisSettings2;
			if (null != axisSettings2)
			{
				lNSubdivisions = axisSettings2.TickMarkFixedSubdivisions;
			}
			
			return lNSubdivisions;
		}

		#endregion
		#region IAxisSettings3 Members

		/// <summary>
		/// Unlike the grid colour, the axis colour has no style lookup and always comes from Color.
		/// </summary>
		public long GetColor(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _axisSettings.Color.ToArgb();
		}

		public bool IsDrawGrid(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _axisSettings.DrawGrid;
		}

		public bool IsDrawDescription(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _axisSettings.DrawDescription;
		}

		#endregion

		#region IAxisSettings2 Members


		/// <summary>
		/// Same result as GetDescription.
		/// </summary>
		public char[] GetDescription2(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return GetDescription(globalContext);
		}

		public void SetRange2(long liRange, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.Range = liRange;
		}

		public void SetMinVal2(long liVal, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.MinVal = liVal;
			_dMinVal = liVal;
			
		}

		/// <summary>
		/// The cast truncates toward zero, so a cached 2.9 returns 2 and -2.9 returns -2.
		/// </summary>
		public long GetMinVal2(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (long)_dMinVal;
		}

		public void SetMaxVal2(long liVal, PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			_axisSettings.MaxVal = liVal;
			_dMaxVal = liVal;
		}

		public long GetMaxVal2(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (long)_dMaxVal;
		}

		/// <summary>
		/// Truncates the wrapped Range toward zero in the same way as GetMinVal2.
		/// </summary>
		public long GetRange2(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return (long)_axisSettings.Range;
		}

		#endregion

	}
}
