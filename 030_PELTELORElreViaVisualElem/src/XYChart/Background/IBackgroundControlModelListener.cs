/*
 * Declares how the XY chart background model fills its view. EBgControlPosition picks the target
 * control for variable names, errors, line styles and simple colors, so one call serves the
 * cursor, grid and zero line fields. Choice lists for cursor types, grid types, line styles, line
 * widths and style colors come as collections, and single calls select the current values. The
 * background itself is shown as a type plus color, alpha color, gradient, image style and
 * transparency flag.
 */
using System;
using System.Collections.Generic;

using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Background
{
	internal interface IBackgroundControlModelListener 
	{
        void InitializeISVariableSelection(EBgControlPosition varType, IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);
		void ShowVariableName (string variableName, EBgControlPosition variable);
		void ShowError(EBgControlPosition editPosition, string stErrorMsg);
		void ShowUpdateType(EXYUpdateType type);
		void ShowBackgroundType(EXYBackgroundType type);
		void ShowBackgroundColor(INamedStyleColor styleColor, int iColor);
		void ShowBackgroundAlphaColor(int iColor);
		void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors);
		void ShowCursorTypes(ICollection<ECursorTypes> cursorTypes);
		void ShowGridTypes(ICollection<EGridTypes> gridTypes);
		void ShowLineStyles(ICollection<EPenStyle> lineStyles);
		void ShowLineWidths(ICollection<Byte> lineWidths);
		void ShowBackgroundGradient(GradientView gradient);
		void ShowBackgroundImageStyle(EXYBackgroundImageStyle imageStyle);
		void ShowUseTransp(bool status);
		void ShowCursorType(ECursorTypes cursorType);
		void ShowLineStyle(EPenStyle lineStyle, EBgControlPosition control);
		void ShowSimpleColor(INamedStyleColor styleColor, int iColor, EBgControlPosition control);
		void ShowGridType(EGridTypes gridType);
		void ShowZeroType(EZeroLineTypes zeroType);
		void ShowZeroLineWidth(Byte zeroWidth);
		}
	}
