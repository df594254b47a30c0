/*
 * Declares what the XY chart configuration dialog view calls on its model: node selection and the
 * node commands matching EnumActivities, OK handling with a bool result, and GetModifiedPackage to
 * fetch the edited properties packet. It also reports axis and curve changes. IAxisAvailable and
 * ICurveAvailable each carry a single name and are used in the axis and curve lists.
 */
using System.Windows.Forms;
using System.Collections.Generic;

using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;


namespace PELTELOR.ElreVia.VisualElem.XYChart
{
    public interface IAxisAvailable
    {
        string AxisName { get; set; }
    }

    public interface ICurveAvailable
    {
        string CurveName { get; set; }
    }

    internal interface IXYChartConfigDialogViewListener 
	{
		void Initialize();
		void NodeSelected(AbstractTreeTableNode node);

		void AddNode();
		void DeleteNode();
		void DuplicateNode();
		void MoveUpNode();
		void MoveDwNode();
		void CutNode();
		void CopyNode();
		void PasteNode();

		IXYChartPropertiesPacket GetModifiedPackage();
        bool OkBtn();

		void AxisPositionChanged();
		void AxisColorChanged();
		void CurveColorChanged();
		void AxisOptNoAxesOverlapOnOrigin(bool status);
		void ErrorHasBeenShown();

		ICollection<IAxisAvailable> GetAxesAvailable();
		ICollection<ICurveAvailable> GetCurvesAvailable();

        AbstractTreeTableNode GetCurveNodeByIndex(int index);
        bool IsCursPresent();

        void TreatErrorsAsWarnings(bool enable);
    }
}
