/*
 * Holds the trend variable table model and tells whether its dialog tab is visible; Initialize
 * binds it to a working copy of the diagram settings.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.Controls.Views;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.VisualElem.Trace.TableModel;

namespace PELTELOR.ElreVia.VisualElem.Trend.Appearance.Variable_settings
{
	internal interface ITrendVariableSettingsManager
	{
		TrendVariableTableModel TableModel{ get;}
		Boolean DialogTabIsVisible{ get;}
		void Initialize(IDiagramSettings DiagramSettingsWorkingCopy);
	}
}
