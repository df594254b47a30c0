/*
 * Declares the calls a trace variable settings view makes into its model. Initialize hands over
 * the appearance settings, and each later call reports one edit: the signal, the variable and
 * visibility variable, graph color, line and point style, warning limits with their colors,
 * description and attached Y axis. Limits arrive as strings, and LauchInputAssistant uses
 * EditorPosition to say which field it serves.
 */
using System;
using System.Windows.Forms;

using PELTELOR.ElreVia.VisualElem.Trace.Common;

namespace PELTELOR.ElreVia.VisualElem.Trace.Variable
{
	internal interface IVariableSettingsControlViewListener
	{
		void Initialize(IAppearanceSettings appearanceSettings);

		void SignalChanged(ESignal eSignal);

		void VariableChanged(string stVariable);
		void VisibilityVariableChanged(string stVariable);
		void LauchInputAssistant(IWin32Window owner, EditorPosition eForWhichVariable);
		
		void GraphColorChanged(INamedStyleColor color);
		void LineTypeChanged(ELineType eLineType);
		void LineWidthChanged(Byte byLineWidth);
		void LineStyleChanged(EPenStyle eLineStyle);
		void PointTypeChanged(EPointType ePointType);

		void ActivateMinWarningOptionChanged(bool bActiveWarning);
		void LowerLimitChanged(string stValue);
		void MinWarningColorChanged(INamedStyleColor color);

		void ActivateMaxWarningOptionChanged(bool bActiveWarning);
		void UpperLimitChanged(string stValue);
		void MaxWarningColorChanged(INamedStyleColor color);

		void DisplayVariableNameChanged(bool bDisplayVariableName);
		void DescriptionChanged(string stDescription, bool bApplyChanges);
		void AttacedYAxisChanged(string stYAxisDescription);
   }
}
