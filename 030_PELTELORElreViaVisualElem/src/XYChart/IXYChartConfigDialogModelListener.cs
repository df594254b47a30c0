/*
 * Declares what the XY chart configuration dialog model tells its view: the tree table model, the
 * node to select, and whether each EnumActivities node command is enabled. It also says when to
 * refresh the selection page or react to axis and curve changes, and it answers queries for
 * available axes, curves and cursor presence.
 */
using System.Collections.Generic;

using PELTELOR.ElreVia.Controls.Controls;
using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;

namespace PELTELOR.ElreVia.VisualElem.XYChart
{
    public enum EnumActivities {
        AddNode,
        DeleteNode,
        DuplicateNode,
        MoveUpNode,
        MoveDwNode,
        CutNode,
        CopyNode,
        PasteNode,
	}

	internal interface IXYChartConfigDialogModelListener
	{
		void SetTableModel(AbstractTreeTableModel tableModel);
		void SelecNode(AbstractTreeTableNode selectedNode);
		void SetActivity(EnumActivities activity, bool status);
		void UpdateSelectionPage();
		void AxisPositionChanged();
		void AxisColorChanged();
		void CurveColorChanged();
		void AxisOptNoAxesOverlapOnOrigin(bool status);

		void ErrorHasBeenShown();

		ICollection<IAxisAvailable> GetAxesAvailable();
		ICollection<ICurveAvailable> GetCurvesAvailable();

		bool IsCursPresent();

    }
}
