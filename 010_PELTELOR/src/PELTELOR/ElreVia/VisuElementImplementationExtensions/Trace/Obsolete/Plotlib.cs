/*
 * Adapts a PlotLib plot control, built from a hashtable, to the IPlotLib interface. Initialize
 * must run first; every other member reads through the plot it creates. GetAxis and GetGraph wrap
 * each axis system and graph in a private adapter. Those adapters wrap each config object in turn,
 * and the config adapters hand back its fields as they are.
 */
using System;
using PELTELOR.ElreVia.VisuInterfaceExtensions.Trace;
using PELTELOR.ElreVia._PlotLib;
using PELTELOR.ElreVia.Core.Components;

namespace PELTELOR.ElreVia.VisuElementImplementationExtensions.Trace.Obsolete
{
	[TypeGuid("{E18B8A7C-A226-4818-8776-C974A197E1D0}")]
	internal class Plotlib : IPlotLib
	{
		/// <summary>
		/// Set only by Initialize; until then every getter here throws a NullReferenceException.
		/// </summary>
		private _PlotLib.PlotLib _plPlotLib;

		/// <summary>
		/// Each call builds a new PlotLib, replacing the earlier one, so wrappers from earlier
		/// GetAxis or GetGraph calls keep reading the old plot.
		/// </summary>
		public void Initialize(System.Collections.Hashtable htPlotLib)
		{
			_plPlotLib = new _PlotLib.PlotLib(htPlotLib, 0);
		}

		public bool GetBindAllXAxis()
		{
			return _plPlotLib.BindAllXAxis;
		}

		/// <summary>
		/// Reads the BackColor that the plot has as a Windows Forms Control, unlike the selection
		/// color below, which is a PlotLib property.
		/// </summary>
		public System.Drawing.Color GetBackColor()
		{
			return ((System.Windows.Forms.Control)_plPlotLib).BackColor;
		}
		public System.Drawing.Color GetBackColorOnSelection()
		{
			return _plPlotLib.BackColorOnSelection;
		}

		public bool GetVisibleEx()
		{
			return _plPlotLib.VisibleEx;
		}

		public string GetAppearanceName()
		{
			return _plPlotLib.AppearanceName;
		}

		/// <summary>
		/// Builds a new array of new wrappers on each call, with the same length and order as the
		/// plot's axis array; an empty axis array gives an empty result.
		/// </summary>
		public IAxisSystemInterface[] GetAxis()
		{
			AxisSystemInterface[] axisinterface = _plPlotLib.GetAxis();
			AxisSystemInterfaceImpl[] ret = new AxisSystemInterfaceImpl[axisinterface.Length];
			for (int i=0;i<axisinterface.Length;i++)
			{
				ret[i]=new AxisSystemInterfaceImpl(axisinterface[i]);
			}
			return ret;
		}

		/// <summary>
		/// Works like GetAxis: one new GraphInterfaceImpl per graph, in the plot's order.
		/// </summary>
		public IGraphInterface[] GetGraph()
		{
			GraphInterface[] graphinterface = _plPlotLib.GetGraph();
			GraphInterfaceImpl[] ret = new GraphInterfaceImpl[graphinterface.Length];
			for (int i=0;i<graphinterface.Length;i++)
			{
				ret[i]=new GraphInterfaceImpl(graphinterface[i]);
			}
			return ret;
		}

		private class GraphInterfaceImpl : IGraphInterface
		{
			private GraphInterface _gi;
			internal GraphInterfaceImpl(GraphInterface gi)
			{
				_gi=gi;
			}

			/// <summary>
			/// Each call asks the graph again and wraps whatever config object it returns now.
			/// </summary>
			public IGraphTypeConfigClass GetProperties()
			{
				return new GraphTypeConfigClassImpl(_gi.GetProperties());
			}
		}


		private class AxisSystemInterfaceImpl : IAxisSystemInterface
		{
			private AxisSystemInterface _axis;
			internal AxisSystemInterfaceImpl(AxisSystemInterface axis)
			{
				_axis=axis;
			}

			public IAxisSystemConfigClass GetProperties()
			{
				return new AxisSystemConfigClassImpl(_axis.GetProperties());
			}
		}


		private class AxisSystemConfigClassImpl : IAxisSystemConfigClass
		{
			private AxisSystemConfigClass _ascc;
			internal AxisSystemConfigClassImpl(AxisSystemConfigClass ascc)
			{
				_ascc=ascc;
			}

			/// <summary>
			/// Wraps element by element, so index i of the result reads sdcc[i]; a null array
			/// throws at its Length.
			/// </summary>
			private SubDivisionConfigClassImpl[] CreateWrapperArray(SubDivisionConfigClass[] sdcc)
			{
				SubDivisionConfigClassImpl[] ret = new SubDivisionConfigClassImpl[sdcc.Length];
				for (int i=0;i<sdcc.Length;i++)
				{
					ret[i] = new SubDivisionConfigClassImpl(sdcc[i]);
				}
				return ret;
			}
			/// <summary>
			/// Wraps the psubX array read at the time of this call, so later changes to that array
			/// are not seen.
			/// </summary>
			public ISubDivisionConfigClass[] GetPsubX()
			{
				return CreateWrapperArray(_ascc.psubX);
			}

			public ISubDivisionConfigClass[] GetPsubY()
			{
				return CreateWrapperArray(_ascc.psubY);
			}

            public string GetDescriptionXText()
			{
				return _ascc.stDescriptionXText;
			}

			/// <summary>
			/// Returns the config's own Pen reference, so disposing or changing it affects the
			/// config too.
			/// </summary>
			public System.Drawing.Pen GetPen()
			{
				return _ascc.pPen;
			}

			public System.Drawing.Point GetDirection()
			{
				return _ascc.pDirection;
			}

			public System.Drawing.Point GetPosition()
			{
				return _ascc.pPosition;
			}

			/// <summary>
			/// Hands out the config's own frontier array, so writing into it changes the config.
			/// </summary>
			public object[] GetXFrontiers()
			{
				return _ascc.XFrontiers;
			}

			public object[] GetYFrontiers()
			{
				return _ascc.YFrontiers;
			}

			public int GetPaintArrow()
			{
				return _ascc.nPaintArrow;
			}

			public int GetArrowSize()
			{
				return _ascc.nArrowSize;
			}

			public int GetDescriptionXStyle()
			{
				return _ascc.nDescriptionXStyle;
			}

			public int GetDescriptionYStyle()
			{
				return _ascc.nDescriptionYStyle;
			}

			public int GetForceFrontiers()
			{
				return _ascc.nForceFrontiers;
			}
		}

		private class GraphTypeConfigClassImpl : IGraphTypeConfigClass
		{
			private GraphTypeConfigClass _gtcc;

			internal GraphTypeConfigClassImpl(GraphTypeConfigClass gtcc)
			{
				_gtcc=gtcc;
			}

			/// <summary>
			/// As with the axis adapter, the Pen instances returned here are the ones the graph
			/// config holds.
			/// </summary>
			public System.Drawing.Pen GetPen()
			{
				return _gtcc.pPen;
			}

			public System.Drawing.Pen GetMaximumWarningPen()
			{
				return _gtcc.pMaximumWarningPen;
			}

			public object GetMaximumWarning()
			{
				return _gtcc.oMaximumWarning;
			}

			public object GetMinimumWarning()
			{
				return _gtcc.oMinimumWarning;
			}

			public string GetTypeName()
			{
				return _gtcc.stTypeName;
			}

			public int GetLabeled()
			{
				return _gtcc.nLabeled;
			}

			public int GetNType()
			{
				return _gtcc.nType;
			}

		}

		private class SubDivisionConfigClassImpl : ISubDivisionConfigClass
		{
			private SubDivisionConfigClass _sdcc;

			/// <summary>
			/// The fields are read on each getter call, so later changes to the config object show
			/// through this wrapper.
			/// </summary>
			internal SubDivisionConfigClassImpl(SubDivisionConfigClass sdcc)
			{
				_sdcc=sdcc;
			}

			public float GetDistance()
			{
				return _sdcc.fDistance;
			}

			public float GetDivision()
			{
				return _sdcc.fDivision;
			}

			public int GetSize()
			{
				return _sdcc.nSize;
			}

			public int GetLabelAlignmentType()
			{
				return _sdcc.nLabelAlignmentType;
			}

			public int GetTypeOfLabel()
			{
				return _sdcc.nTypeOfLabel;
			}

			public bool GetGrid()
			{
				return _sdcc.bGrid;
			}

			/// <summary>
			/// Point is a struct, so callers get a copy and cannot change the config through it,
			/// unlike the Pen, Font and brush getters below.
			/// </summary>
			public System.Drawing.Point GetDirection()
			{
				return _sdcc.pDirection;
			}

			public System.Drawing.Pen GetGridPen()
			{
				return _sdcc.pGridPen;
			}

			public System.Drawing.Pen GetPen()
			{
				return _sdcc.pPen;
			}

			public System.Drawing.Font GetLabelFont()
			{
				return _sdcc.fLabelFont;
			}

			public System.Drawing.SolidBrush GetLabelColor()
			{
				return _sdcc.bLabelColor;
			}

		}
	}
}
