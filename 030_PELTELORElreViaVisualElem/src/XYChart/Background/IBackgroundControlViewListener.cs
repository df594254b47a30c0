/*
 * Declares what the XY chart background view reports to its model: the edited tree node through
 * the TreeNode setter, then one call per user change, covering update type, variables, background
 * kind and fill, main cursor, grid and zero line. Line styles and simple colors carry an
 * EBgControlPosition to say which cursor, grid or zero control changed.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.VisualElem.XYChart.TreeView;
using PELTELOR.ElreVia.VisualElem.XYChart.Utils;
using PELTELOR.ElreVia.VisualElem;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Background
{
	internal interface IBackgroundControlViewListener 
	{
		void Initialize();
		
		void LauchInputAssistant(IWin32Window owner, EBgControlPosition variable);
		void UpdateChanged(EXYUpdateType type);
		void VariableChanged (string variableName, EBgControlPosition variable);
		void BackgroundChanged(EXYBackgroundType backgroundType);
		void BackgroundStyleColorChanged(INamedStyleColor backgroundStyle);
		void BackgroundAlphaColorChanged(int color);
		void BackgroundGradientChanged(GradientView gradient);
		void BgImageStyleChanged(EXYBackgroundImageStyle imageStyle);
		void UseTransp(bool status);
		void MainCursorChanged(ECursorTypes cursorType);
		void LineStyleChanged(EPenStyle lineStyle, EBgControlPosition control);
		void SimpleStyleColorChanged(INamedStyleColor colorStyle, EBgControlPosition control);
		void GridChanged(EGridTypes gridType);
		void ZeroChanged(EZeroLineTypes zeroType);
		void ZeroLineWidthChanged(Byte zeroWidth);

		AbstractTreeTableNode TreeNode { set; }
		}
	}
