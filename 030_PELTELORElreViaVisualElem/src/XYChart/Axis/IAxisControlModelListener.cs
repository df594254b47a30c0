/*
 * Declares how the XY chart axis model fills its view. Most calls take an EAxControlPosition that
 * picks the target control, so one method such as ShowSimpleColor, ShowOption or ShowLineStyle
 * serves several fields. Choice lists for line styles, widths, style colors and fonts come as
 * collections. The background is shown as a type plus a color, alpha color, gradient or image
 * style, and the level line has its own calls for number, width, label position and value.
 * ShowError attaches a message to one control.
 */
using System;
using System.Collections.Generic;

using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.VisualStyles;
using PELTELOR.ElreVia.PropertyView;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Axis
{
	internal interface IAxisControlModelListener 
	{
		void InitializeISVariableSelection(EAxControlPosition controlPosition, IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);
		void ShowLineStyles(ICollection<EPenStyle> lineStyles);
		void ShowLineWidths(ICollection<Byte> lineWidths);
		void ShowVariableName (string variableName,  EAxControlPosition variable);
        void ShowError(EAxControlPosition controlPosition, string stErrorMsg);
		void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors);
		void ShowStyleFonts(ICollection<IVisualizationStyleEntry> styleFonts);

		void ShowAxisPosition(EXYAxisPosition axisPosition);
		void ShowRange(string value, EAxControlPosition control);
		void ShowAutoscale(bool status);
		void ShowSimpleColor(INamedStyleColor styleColor, int iColor, EAxControlPosition control);
		
		void ShowBackgroundType(EXYAxisBackgroundType type);
		void ShowBackgroundColor(INamedStyleColor styleColor, int iColor);
		void ShowBackgroundAlphaColor(int iColor);
		void ShowBackgroundGradient(GradientView gradient);
		void ShowOption(bool status, EAxControlPosition control);
		/// <summary>
		/// SetOptionVisible shows or hides the option control at the given position, while
		/// ShowOption sets its status.
		/// </summary>
		void SetOptionVisible(bool status, EAxControlPosition control);
		void ShowBackgroundImageStyle(EXYBackgroundImageStyle imageStyle);
		void ShowUseColor(bool status, EAxControlPosition control);
		void ShowLabelRotation (int value, EAxControlPosition control);
		void ShowSimpleFont(INamedFontDescription fontStyle, EAxControlPosition control);
		void ShowLevelLineNumber(int value);
		void ShowLineStyle(EPenStyle lineStyle, EAxControlPosition control);
		void ShowLevelLineWidth(byte width);
		void ShowLevelLabelPos(EXYLvLLabelPosition position);
		void ShowLevelLineValue(string value);
		}
	}
