/*
 * Declares how the XY chart curve model fills its view. ShowAvailAxes and ShowAvailCurves list
 * what a curve can refer to, and ShowAxisToUse and ShowRefCurveToUse select from those lists.
 * ShowVariableName passes, along with the name, an ArrayList of elements and the selected one for
 * the given position. Line widths, styles, point types and line types are listed once and then set
 * per ECvControlPosition, as are colors. TreatErrorsAsWarnings passes a flag on how errors are to
 * be treated.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using PELTELOR.ElreVia.InputAssistant;
using PELTELOR.ElreVia.IECTextEditor;
using PELTELOR.ElreVia.VisualStyles;

namespace PELTELOR.ElreVia.VisualElem.XYChart.Curve
{
	internal interface ICurveControlModelListener 
	{
        void InitializeISVariableSelection(ECvControlPosition varType, IInputAssistantCategory[] inputAssistantCategories, IntelliSenseItemsCallback callback);
		void ShowAvailAxes (ICollection<IAxisAvailable> availAxes);
		void ShowAvailCurves (ICollection<ICurveAvailable> availCurves);
		void ShowVariableName (string variableName, ArrayList elements, string elementSelected, ECvControlPosition position);
		void ShowAxisToUse (string axisToUse);
        void ShowError(ECvControlPosition controlPosition, string stErrorMsg);
		void ShowStyleColors(ICollection<IVisualizationStyleEntry> styleColors);
		void ShowUseColor(bool status, ECvControlPosition control);
		void ShowLineTypes(ICollection<EXYCurveLineType> lineTypes);
		void ShowChartType(EXYCurveChartType chartType);
		void ShowSimpleColor(INamedStyleColor styleColor, int iColor, ECvControlPosition control);
		void ShowLineType(EXYCurveLineType lineType, ECvControlPosition control);

		void ShowLineWidths(ICollection<Byte> lineWidths);
		void ShowLineStyles(ICollection<EPenStyle> lineStyles);
		void ShowPointTypes(ICollection<EXYPointType> pointTypes);

		void ShowLineWidth(Byte lineWidth, ECvControlPosition control);
		void ShowLineStyle(EPenStyle lineStyle, ECvControlPosition control);
		void ShowPointType(EXYPointType pointType, ECvControlPosition control);
		void ShowChartBarType(EXYChartBarType barType);
		void ShowRefCurveToUse (string curveToUse);
		void TreatErrorsAsWarnings(bool enable);

	}
}
