/*
 * Declares what the XY chart axis view reports to its model. The TreeNode setter hands over the
 * tree-table node being edited, and Initialize sets up the model. Each other call carries one user
 * edit, mostly tagged with an EAxControlPosition so that one method covers several fields of the
 * same kind, such as the color of the axis, the label or the level line. Range and level line
 * values arrive as strings.
 */
using System.Windows.Forms;

using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;
using PELTELOR.ElreVia.VisualElem.XYChart.Utils;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Axis
{
	internal interface IAxisControlViewListener 
	{
		void Initialize();
		
		void LauchInputAssistant(IWin32Window owner, EAxControlPosition variable);
		void VariableChanged (string variableName,  EAxControlPosition variable);
		void SimpleStyleColorChanged(INamedStyleColor colorStyle, EAxControlPosition control);

		void SimpleStyleFontChanged(INamedFontDescription fontStyle, EAxControlPosition control);
		void AxisPositionChanged(EXYAxisPosition axisPosition);
		void RangeChanged(string value, EAxControlPosition control);
		void AutoscaleChanged(bool status);
		void BackgroundChanged(EXYAxisBackgroundType backgroundType);
		void BackgroundStyleColorChanged(INamedStyleColor backgroundStyle);
		void BackgroundAlphaColorChanged(int color);
		void BackgroundGradientChanged(GradientView gradient);
		void OptionChanged(bool status, EAxControlPosition control);
		void BgImageStyleChanged(EXYBackgroundImageStyle imageStyle);
		void UseColor(bool status, EAxControlPosition control);
	    void LabelRotationChanged (int value, EAxControlPosition control);
		void LvLineChanged(int value);
		void LvLineValueChanged(string value);
		void LineStyleChanged(EPenStyle lineStyle, EAxControlPosition control);
        void LvLineWidthChanged(byte width);
        void LvLineLabelPosChanged(EXYLvLLabelPosition position);

		AbstractTreeTableNode TreeNode { set; }
		}
	}
