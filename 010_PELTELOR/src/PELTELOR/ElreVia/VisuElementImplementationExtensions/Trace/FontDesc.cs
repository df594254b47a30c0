/*
 * Three adapters expose different VisualElem font descriptions through the common IFontDesc
 * interface, giving name, size and flags. The two based on IFontDescription compute flags from the
 * Style value through TraceComplexElementCall2.GetFontFlags. The IFontDesc2 adapter returns its
 * Flags unchanged. Each size goes through Convert.ToSByte, which throws OverflowException when the
 * value falls outside -128 to 127.
 */
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace
{
	internal sealed class FontDescBasedOnNamedFontDescription : IFontDesc
	{
		private VisualElem.INamedFontDescription _namedFontDescription;
		internal FontDescBasedOnNamedFontDescription(VisualElem.INamedFontDescription namedFontDescription)
		{
			_namedFontDescription = namedFontDescription;
		}
		#region IFontDesc Members

		public string GetName(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// The explicit interface cast throws InvalidCastException if the named description
			// does not also implement IFontDescription.
			return ((VisualElem.IFontDescription)_namedFontDescription).Name;
		}

		public sbyte GetSize(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// A size of 200, for example, throws OverflowException instead of being clamped.
			return System.Convert.ToSByte(((VisualElem.IFontDescription)_namedFontDescription).Size);
		}

		public long GetFlags(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return TraceComplexElementCall2.GetFontFlags(((VisualElem.IFontDescription)_namedFontDescription).Style);
		}

		#endregion
	}
	
	
	internal sealed class FontDescBasedOnFontDesc2 : IFontDesc
	{
		private VisualElem.IFontDesc2 _fontDesc;
		internal FontDescBasedOnFontDesc2(VisualElem.IFontDesc2 fontDesc)
		{
			_fontDesc = fontDesc;
		}
		#region IFontDesc Members

		public string GetName(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return ((VisualElem.IFontDesc)_fontDesc).Name;
		}

		public sbyte GetSize(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return System.Convert.ToSByte(((VisualElem.IFontDesc)_fontDesc).Size);
		}

		public long GetFlags(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Flags are already in the target form and are returned without GetFontFlags.
			return _fontDesc.Flags;
		}

		#endregion
	}
	
	
	internal sealed class FontDescBasedOnFontDescription : IFontDesc
	{
		private VisualElem.IFontDescription _fontDescription;
		internal FontDescBasedOnFontDescription(VisualElem.IFontDescription fontDescription)
		{
			_fontDescription = fontDescription;
		}
		#region IFontDesc Members

		public string GetName(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return _fontDescription.Name;
		}

		public sbyte GetSize(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			return System.Convert.ToSByte(_fontDescription.Size);
		}

		public long GetFlags(PELTELOR.ElreVia.ConvertedIECCode.IGlobalContext globalContext)
		{
			// Style is translated into the flag bits by the shared GetFontFlags helper.
			return TraceComplexElementCall2.GetFontFlags(_fontDescription.Style);
		}

		#endregion
	}
}
