/*
 * Extends the trace advanced settings contract for trends. The view interface inherits the trace
 * one and adds the runtime buffer length in milliseconds as a string. The model listener shows the
 * cycle step choices and the selected step, the buffer, the time between samples, and errors at
 * either EditorPosition.
 */
using System.Diagnostics;

using PELTELOR.ElreVia.VisualElem.Trace.Advanced;

namespace PELTELOR.ElreVia.VisualElem.Trend.Advanced
{
	public enum EditorPosition
	{
		Undefined,
		AdditionalRuntimeBufferForNMilliseconds,
		EveryNCycles
	}

	internal interface IAdvancedSettingsDialogModelListener
	{
		void ShowCycleSteps(uint[] uiCycleSteps);
		void ShowCycleStep(uint uiCycleStep);

		void ShowAdditionalRuntimeBufferForNMilliseconds(uint uiMilliseconds);
		void ShowTimeBetweenSamples(string stTime);

		void ShowError(EditorPosition editorPosition, string stErrorMsg);
	}

	internal interface IAdvancedSettingsDialogViewListener : PELTELOR.ElreVia.VisualElem.Trace.Advanced.IAdvancedSettingsDialogViewListener
	{
		void AdditionalRuntimeBufferForNMillisecondsChanged(string stMilliseconds);
	}
}
