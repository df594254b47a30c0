/*
 * Defines the controls of the trace variable settings editor and what the model sends to its view.
 * EditorPosition names the controls the model can enable, hide or mark with an error, including
 * the two input assistant launch buttons. InitializeVariableSelection provides input assistant
 * categories and a completion callback. Show methods then fill the fields: for line types, widths,
 * styles and point types, and for style colors and Y axis descriptions, a collection call lists
 * the choices and a single-value call selects the current one.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

using PELTELOR.ElreVia.Core.Objects;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.VisualElem.Trace.Common;
using PELTELOR.ElreVia.VisualElem.Trace.Objects;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElem.Trace.Variable
{
	public enum EditorPosition
	{
		Undefined,
		Variable,
		VisibilityVariable,
		MinWarningArea,
		MinColor,
		MaxWarningArea,
		MaxColor,
		LauchInputAssistantVariable,
		LauchInputAssistantVisibilityVariable,
		DisplayVariableName,
		Description,
		LineStyle,
		LineWidth
	}

	internal interface IVariableSettingsControlModelListener
	{
		void SetEnabled(EditorPosition editorPosition, bool bEnable);
		void SetVisible(EditorPosition editorPosition, bool bVisible);
		void ShowError(EditorPosition editorPosition, string stErrorMsg);

		void InitializeVariableSelection(IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);

		void ShowVariable(string stVariable);
		void ShowVisibilityVariable(string stVariable);
		void ShowSignal(ESignal eSignal);
		/// <summary>
		/// Each color is passed both as a named style color and as an int color value.
		/// </summary>
		void ShowGraphColor(INamedStyleColor styleColor, int iColor);
		void ShowLineTypes(ICollection<ELineType> lineTypes);
		void ShowLineType(ELineType eLineType);

		void ShowLineWidths(ICollection<Byte> lineWidths);
		void ShowLineWidth(Byte byLineWidth);

		void ShowLineStyles(ICollection<EPenStyle> lineStyles);
		void ShowLineStyle(EPenStyle ePenStyle);

		void ShowPointTypes(ICollection<EPointType> pointTypes);
		void ShowPointType(EPointType ePointType);

		void ShowActivateMinWarningOption(bool bActiveWarning);
		void ShowLowerLimit(string stLimit);
		void ShowMinWarningColor(INamedStyleColor styleColor, int iColor);

		void ShowActivateMaxWarningOption(bool bActiveWarning);
		void ShowUpperLimit(string stLimit);
		void ShowMaxWarningColor(INamedStyleColor styleColor, int iColor);

		void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors);

		void ShowDisplayVariableName(bool bDisplayVariableName);
		void ShowDescription(string stDescription);
		void ShowYAxesDescriptions(ICollection<string> descriptions);
		void ShowAttacedYAxis(string stYAxisDescription);
	}
}
