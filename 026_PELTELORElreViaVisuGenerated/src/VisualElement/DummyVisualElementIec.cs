/*
 * Stands in for an IEC visual element whose drawing instructions could not be generated, so
 * callers still have an object to hold and call. The constructor turns a System.Drawing rectangle
 * into a two-corner rectangle through the object factory. SetClientData stores client data, and
 * Paint passes that data and the rectangle to the global context proxy to draw a not-available
 * marker. Every other interface member does nothing and returns false, null or zero.
 */
using System.Drawing;

using PELTELOR.ElreVia.Core.Application;
using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.Core.Portability;

using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.VisuGenerated.IEC;
using PELTELOR.ElreVia.VisuGenerated.PluginAccess;

namespace PELTELOR.ElreVia.VisuGenerated.VisualElement
{
	/// <summary>
	/// DummyVisualElementIec is a replacement of VisualElemIec,when drawing instruction for this element
	/// can't be generated.
	/// </summary>
	internal sealed class DummyVisualElementIec : IVisualElementIECGenericAccess
	{
		#region Instance of dummy object ----------------------------------------------------------

		/// <summary>
		/// This region representates the fake instance data of this dummy object.
		/// </summary>

		private IVisuStructSimpleRectangle _surroundingRect = null;
		/// <summary>
		/// Null until SetClientData is called; while it stays null, Paint draws nothing.
		/// </summary>
		private IVisuStructClientData _pClientData = null;

		#endregion

		#region Ctor

		/// <summary>
		/// Creating a new instance of DummyVisualElementIec
		/// </summary>
		/// <param name="surroundingRect">The surrounding rect, where the drawing should happen</param>
		internal DummyVisualElementIec( Rectangle surroundingRect, IVisuGeneratedAssemblyObjectFactory objectFactory, ConvertedIECCode.IGlobalContext globalContext )
		{
			// In the default unchecked context, the casts to short keep only the low 16 bits, so
			// coordinates outside -32768..32767 wrap around.
			short x = ( short ) surroundingRect.X;
			short y = ( short ) surroundingRect.Y;
			IVisuStructPoint visuPoint = objectFactory.CreateIVisuStructPoint( x, y, globalContext );

			// The second corner is X+Width, Y+Height: for X=10, Y=20, Width=100, Height=50 the
			// corners are (10,20) and (110,70).
			x = ( short ) ( surroundingRect.X + surroundingRect.Width );
			y = ( short ) ( surroundingRect.Y + surroundingRect.Height );
			IVisuStructPoint visuPoint2 = objectFactory.CreateIVisuStructPoint( x, y, globalContext );

			_surroundingRect = objectFactory.CreateIVisuStructSimpleRectangle( visuPoint, visuPoint2, globalContext );
		}

		#endregion

		#region IVisualElementIECGenericAccess Members-------------------------------------------------

		public IVisuStructClientData GetClientData( ConvertedIECCode.IGlobalContext globalContext )
		{
			return _pClientData;
		}

		/// <summary>
		/// The data is stored even though the result is false. Paint reads it later, so this call
		/// must come before Paint for the marker to appear, and passing null turns the marker off.
		/// </summary>
		public bool SetClientData( IVisuStructClientData pClientData, ConvertedIECCode.IGlobalContext globalContext )
		{
			_pClientData = pClientData;
			return false;
		}

		public bool ContainsPoint( IVisuStructPoint pt, ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		/// <summary>
		/// Draws only when the context is an IVisuGlobalContextProxy and client data is set; with
		/// any other context nothing happens, and the result is false either way.
		/// </summary>
		public bool Paint( long dwFlags, ConvertedIECCode.IGlobalContext globalContext )
		{
			//dwFlags should inform about variables in error state.
			if (globalContext is IVisuGlobalContextProxy && null != _pClientData)
			{
				((IVisuGlobalContextProxy)globalContext).VisuFctDrawElementNotAvailable( _pClientData, _surroundingRect, globalContext );
			}
			return false;
		}

		public bool GetTextProperties( IVisuStructFont font, ConvertedIECCode.LongWrapper dwOptAlignment, ConvertedIECCode.LongWrapper dwFlags, ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		/// <summary>
		/// Returns null rather than the rectangle built in the constructor, which only Paint passes
		/// on.
		/// </summary>
		public IVisuStructSimpleRectangle GetSurroundingRect( ConvertedIECCode.IGlobalContext globalContext )
		{
			return null;
		}

		public short ElementInfo( IVisu_StructElementInfo pData, ConvertedIECCode.IGlobalContext globalContext )
		{
			return 0;
		}

		public bool Destruct( ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		public bool Update( ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		public bool Initialize( IVisualisationIEC parentVisu, ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		public char[] GetText( ConvertedIECCode.IGlobalContext globalContext )
		{
			return null;
		}

		public bool SetStaticState( ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		public bool GetUpdateRects( short elemIndex, ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		public char[] GetTooltip( ConvertedIECCode.IGlobalContext globalContext )
		{
			return null;
		}

		public bool HandleInput( IVisuStructEvent pEvent, ConvertedIECCode.IGlobalContext globalContext )
		{
			return false;
		}

		/// <summary>
		/// The passed tables are neither read nor changed, and no instances are created.
		/// </summary>
		public void CreateAnimationInstances(System.Collections.Hashtable values, ConvertedIECCode.IGlobalContext globalContext )
		{
		}
		public void CreateMultipleUsageInstances(System.Collections.Hashtable values, ConvertedIECCode.IGlobalContext globalContext )
		{
		}

		public void SetErrorState( long dwErrorCode )
		{
		}

		public void SetValuesGeneric( System.Collections.Hashtable values )
		{
		}

		public void SetErrorText( string stError )
		{
		}

		#endregion
	}
}
